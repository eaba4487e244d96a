namespace Assets.GameLogic.GameModules.MainCityModule
{
    public class MainCityModule
    {
        public static MainCityModule Instance
        {
            get { return Assets.Core.Module<MainCityModule>.Instance; }
        }

        public CityPlayerManager PlayerMgr = new CityPlayerManager();
        public InteractiveUnitManager InteractiveUnitMgr = new InteractiveUnitManager();
    }

    /// <summary>
    /// The other players of the main city; at most MaxShowPlayerCount of them are shown.
    /// </summary>
    public class CityPlayerManager
    {
        public int MaxShowPlayerCount { get; set; }
    }
}
