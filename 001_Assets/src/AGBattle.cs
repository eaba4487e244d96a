using Assets.GameLogic.GameModules.Worldmap;

/// <summary>
/// The army group battle entry: once the PVP map information arrives, shows the world map where
/// the battle is fought.
/// </summary>
public class AGBattle
{
    public void RefreshData()
    {
        WorldmapModule.Instance.InPVP = true;
        MainUI.Instance.ShowUIBlock("WorldMap", true);
    }
}
