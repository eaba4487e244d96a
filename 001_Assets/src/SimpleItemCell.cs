using Assets.GameLogic.GameModules.PackModule;

/// <summary>
/// An item cell that only shows one pack object's icon and name, or nothing for an empty slot.
/// </summary>
public class SimpleItemCell : IconCell
{
    public void Reset(PackObject obj)
    {
        IconSprite.enabled = obj != null && obj.Data != null;
        IconSprite.spriteName = IconSprite.enabled ? PackObjManager.GetItemIcon(obj.Data.iconID) : "";
        NameLabel.text = IconSprite.enabled ? obj.Data.name : "";
    }
}
