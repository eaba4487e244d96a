/*
 * Shows one item slot. Reset stores an item and either hides the icon and uses the quality-0
 * background color, or shows the item's icon with its quality color. The cell can be selected and
 * dragged only while it holds an item.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.Core;
using Assets.GameLogic.GameModules.Worldmap;

public class MallCell : IconCell
{
    public UISprite QualityBG;

    public PackObject CellObject
    {
        get;
        set;
    }

    /// <summary>
    /// Passing null empties the cell, and the background drops back to the quality-0 color instead
    /// of keeping the last item's tint.
    /// </summary>
    public void Reset(PackObject obj)
    {
        CellObject = obj;

        if (obj == null)
        {
            IconSprite.enabled = false;
            QualityBG.color = GameDefines.QualityBGColor(0);
        }
        else
        {
            IconSprite.enabled = true;
            IconSprite.spriteName = PackObjManager.GetItemIcon(obj.Data.iconID);
            QualityBG.color = GameDefines.QualityBGColor((int)(obj.Data.quality));
        }
    }

    public override bool IsSelectable()
    {
        return CellObject != null;
    }

    public override bool IsDragable()
    {
        return CellObject != null;
    }

    protected override void OnCellClick()
    {
        
    }

    protected override void OnCellDoubleClick()
    {
        
    }
}
