/*
 * Reset stores the slot's object and its panel flag, and writes the role's occupation to the
 * static Job. Because Job is static, the last cell reset sets it for every cell. A slot can be
 * selected or tapped for a tip whenever it holds an object, but it can be dragged only on the
 * master panel.
 */
using Assets.GameLogic;
using Assets.GameLogic.GameModules.PackModule;
using UnityEngine;

/// <summary>
/// A worn-equipment slot of a character panel. Job holds the occupation of the role last shown,
/// for the equipment tips.
/// </summary>
public class WearEquipCell : IconCell
{
    public static int Job;

    public UISprite QualityBG;

    private bool _isMasterPanel;

    public PackObject CellObject { get; private set; }

    public void Reset(PackObject obj, int ocupation, int panelIndex, bool isMasterPanel)
    {
        CellObject = obj;
        Job = ocupation;
        _isMasterPanel = isMasterPanel;
        IconSprite.enabled = obj != null;
        // An empty slot gets the colour for quality 0. A filled slot needs non-null Data, or this
        // line throws.
        QualityBG.color = GameDefines.QualityBGColor(obj != null ? obj.Data.quality : 0);
        if (obj != null)
        {
            // An empty slot keeps its old sprite name, but the icon is hidden.
            IconSprite.spriteName = PackObjManager.GetItemIcon(obj.Data.iconID);
        }
    }

    public void FlashCell(bool flash)
    {
        ShowDropBG(flash);
    }

    public override bool IsSelectable()
    {
        return CellObject != null;
    }

    public override bool IsDragable()
    {
        return CellObject != null && _isMasterPanel;
    }

    protected override void OnCellClick()
    {
        if (CellObject != null)
        {
            UITextTip.Instance.ShowText(CellObject.GetTipText());
        }
    }
}
