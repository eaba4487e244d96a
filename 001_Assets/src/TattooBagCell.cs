/*
 * Shows one slot of the tattoo bag: empty, holding a tattoo (icon, quality-coloured name, level)
 * or locked. Clicking a locked cell asks TattooBagView to unlock it. Clicking a filled cell shows
 * a tip with a wear action, and double-clicking equips the tattoo on the current role. Equipping
 * is refused if that role already wears a tattoo with the same Attribute.
 */
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.TattooModule;
using static Assets.GameLogic.GameDefines;
using UnityEngine;

public class TattooBagCell : IconCell
{
    public UISprite bgHL;
    public UILabel level;

    public PackObject CellObject { set; get; }

    /// <summary>
    /// A locked cell can still be selected, so clicks reach the unlock path even though it holds
    /// nothing and can't be dragged.
    /// </summary>
    public bool Locked { set; get; }

    void Awake()
    {
        bgHL.enabled = false;

        level.enabled = false;
    }

    public void Reset(PackObject obj)
    {
        CellObject = obj;
        Locked = false;

        if (obj == null) {
            IconSprite.enabled = false;
            NameLabel.enabled = false;
            level.enabled = false;
        }
        else {
            // A position mismatch is only logged, and the cell is filled anyway.
            if (obj.Pos != Index)
            {
                Debug.LogError("Error Item Pos.");
            }
			
            IconSprite.enabled = true;
            IconSprite.spriteName = PackObjManager.GetItemIcon(obj.Data.iconID);
			TattooObj to = obj as TattooObj;
            NameLabel.enabled = true;
			NameLabel.text = to.ExData.desc;
			NameLabel.color = QualityTextColor(to.Data.quality);
			
            level.enabled = true;
            // For example, a level of 3 shows "Lv.3".
            level.text = string.Format("Lv.{0}",(int)to.Level);
        }
    }

    public override bool IsSelectable()
    {
        return CellObject != null || Locked;
    }

    public override bool IsDragable()
    {
        return CellObject != null;
    }

    public void LockCell() {
        Locked = true;
        IconSprite.enabled = true;
        IconSprite.spriteName = "icon_lock";
		NameLabel.enabled = false;
        level.enabled = false;
    }

    protected override void OnCellClick()
    {
        if (Locked) {
            TattooBagView.Instance.UnlockCell(Index);
        }
        else if (CellObject != null) {
            string tip = CellObject.GetTipText();
            // Passes this object and the name of its double-click handler, along with the wear
            // label, to the tip.
            UITextTip.Instance.ShowText(tip, Localization.GetString("role_tattooon"), gameObject, "OnCellDoubleClick");
            // Tip
            Transform tf = UITextTip.Instance.gameObject.transform;
            tf.localPosition = new Vector3(tf.localPosition.x,tf.localPosition.y,-201);
        }
    }

    protected override void OnCellDoubleClick()
    {
        if (Locked) {
            TattooBagView.Instance.UnlockCell(Index);
        } else {
            Player player = TattooBagView.Instance.GetCurrentRole();
            // Needs a current role with at least one free tattoo slot. Otherwise the double-click
            // does nothing.
            if (player != null && player.TattooContainer.GetEmptyCount() != 0)
            {
                PackObject[] oldTattoo = player.TattooContainer.Objects;
                TattooObj toAdd = CellObject as TattooObj;
                string error = null;
                // Stops at the first worn tattoo whose Attribute matches the one being equipped.
                foreach (PackObject obj in oldTattoo) {
                    TattooObj oldTo = obj as TattooObj;
                    if (oldTo != null && toAdd != null && oldTo.Attribute == toAdd.Attribute) {
                        error = Localization.GetString("tattoo_tattoo_duplicated_attrib");
                        break;
                    }
                }
                if (error != null) {
                    UIMsgCenter.Warning(error);
                }
                else {
                    // Equips from this bag index into the role's first empty slot, then clears the
                    // upgrade cell so it doesn't show a moved item.
                    TattooModule.Instance.TattooBag.TattooOn(Index, player.TattooContainer.GetEmptyPos(),
                    player.RoleDynamicInfo.m_dwRoleID);
                    TattooUpdateCell cell = TattooBagView.Instance.UpdateCell;
                    cell.Reset(null);
                }
            }
        }
    }
}
