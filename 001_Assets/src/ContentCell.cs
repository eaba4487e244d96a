/*
 * Icon cell for one content entry. Reset shows an item's icon, quality colour and count, or a
 * hidden lock icon with normal quality when no item is given. Clicking a filled cell shows its tip
 * text.
 */
using UnityEngine;
using CProto;
using Assets.GameLogic;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.ActivityBoardModule;

public class ContentCell : IconCell
{
    public UISprite QualityBG;
    public UILabel CountLabel;

    public PackObject CellObject { get; set; }

    public void Reset(PackObject obj, int count)
    {
        CellObject = obj;
        // With no item, the count label keeps whatever text it had before.
        if (obj == null)
        {
            IconSprite.enabled = false;
            IconSprite.spriteName = "icon_lock";
            QualityBG.color = GameDefines.QualityBGColor(PackObject.itemQuality.normal);
        }
        else
        {
            IconSprite.enabled = true;
            IconSprite.spriteName = PackObjManager.GetItemIcon(obj.Data.iconID);
            QualityBG.color = GameDefines.QualityBGColor(obj.Data.quality);
            CountLabel.text = count.ToString();
        }
    }

    #region implement
    public override bool IsSelectable()
    {
        // Only a cell holding an item can be selected, and no cell can be dragged.
        return CellObject != null;
    }
    public override bool IsDragable()
    {
        return false;
    }

    protected override void OnCellClick()
    {
        if (CellObject != null)
        {
            string text = CellObject.GetTipText();
            UITextTip.Instance.ShowText(text);
        }

        // The tip's z is set to -201 on every click, even when no text was shown.
        Transform TipPosition = UITextTip.Instance.gameObject.transform;
        TipPosition.localPosition = new Vector3(TipPosition.localPosition.x, TipPosition.localPosition.y, -201);
    }

    protected override void OnCellDoubleClick()
    {
    }
    #endregion
}
