namespace Assets.GameLogic.GameModules.ActivityModule
{
    /// <summary>
    /// An activity as the screens show it: its state from the server and its name, icon, levels
    /// and kind (queryString) from the activity table.
    /// </summary>
    public class STActivityInfo
    {
        public uint nBaseId;
        public uint nStartTime;
        public uint nEndTime;
        public bool bOpen;
        public bool bAllDay;
        public int nStartState;
        public int nHPPercent;
        public string strName;
        public string strDesc;
        public string strIcon;
        public int minLevel;
        public int maxLevel;
        public int dontShowInMainUI;
        public string queryString;
    }
}
