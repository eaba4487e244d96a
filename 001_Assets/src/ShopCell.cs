using Assets.GameLogic.GameModules.PackModule;

/// <summary>
/// A shop cell holding the item on offer; it can be dragged into the bag to buy it.
/// </summary>
public class ShopCell : IconCell
{
    public PackObject CellObject { get; set; }

    public override bool IsDragable()
    {
        return CellObject != null;
    }
}
