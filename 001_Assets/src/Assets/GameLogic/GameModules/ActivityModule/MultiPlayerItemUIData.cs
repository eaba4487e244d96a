namespace Assets.GameLogic.GameModules.ActivityModule
{
    /// <summary>
    /// The multiplayer lobby's settings, kept while the lobby is minimized and given back when it
    /// is restored.
    /// </summary>
    public class MultiPlayerItemUIData
    {
        public bool _KeepPromptUseMoney = true;
        public bool _notifyCostCrystal = true;
        public bool bcheck_AddRoom = true;
        public bool bool_captain;
        public bool bool_checkusemoney;
        public string checkpaymoney = string.Empty;
        public uint unRoom;
        public uint unTeam;
    }
}
