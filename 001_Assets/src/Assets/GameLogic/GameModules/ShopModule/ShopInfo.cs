namespace Assets.GameLogic.GameModules.ShopModule
{
    /// <summary>
    /// The shop a shop view shows.
    /// </summary>
    public class ShopInfo
    {
    }
}
