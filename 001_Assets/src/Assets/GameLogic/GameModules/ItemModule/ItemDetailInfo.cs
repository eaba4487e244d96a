namespace Assets.GameLogic.GameModules.ItemModule
{
    /// <summary>
    /// The details of an item as its tip shows them.
    /// </summary>
    public class ItemDetailInfo
    {
    }
}
