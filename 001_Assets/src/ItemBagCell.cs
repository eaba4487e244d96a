/*
 * Drives one slot of the item bag. Reset binds a pack object, or nothing, to the slot and redraws
 * its icon, quality tint and count, while LockCell turns the slot into a lock icon. A single click
 * shows a tip whose action button matches the operation GetFitOperation picks from which views are
 * open. The double-click handler carries out that same operation, so the two must agree on the
 * chosen OperationType. Drag cursor feedback flashes the matching equip slot or the shop
 * background, and the static _notifySale flag is shared by every bag cell.
 */
using UnityEngine;

public class ItemBagCell : IconCell {
    public UISprite QualityBG;
    public UILabel CountLabel;

    /// <summary>
    /// Static, so ticking the checkbox in the sale confirmation once turns the prompt off for every
    /// bag cell; no code here sets it back to true.
    /// </summary>
    private static bool _notifySale = true;

    /// <summary>
    /// Set in Reset when CheckItemTime accepts the object; only the non-null branch of Reset clears
    /// it.
    /// </summary>
    private bool _isPast = false;

    public Assets.GameLogic.GameModules.PackModule.PackObject CellObject
    {
        get;
        set;
    }

    public bool Locked
    {
        get;
        set;
    }

    /// <summary>
    /// Rebinds the slot and always clears Locked, so calling Reset after LockCell turns a locked
    /// slot back into a normal one. A null object hides the icon and count and uses quality tint 0.
    /// </summary>
    public void Reset(Assets.GameLogic.GameModules.PackModule.PackObject obj)
    {
        CellObject = obj;
        Locked = false;
        if (obj == null)
        {
            IconSprite.enabled = false;
            QualityBG.color = Assets.GameLogic.GameDefines.QualityBGColor(0);
            CountLabel.enabled = false;
        }
        else
        {
            // A mismatch is only logged; the object is still drawn in this slot.
            if (obj.Pos != Index)
            {
                Debug.LogError("Error Item Pos.");
            }

            IconSprite.enabled = true;
            IconSprite.spriteName = Assets.GameLogic.GameModules.PackModule.PackObjManager.GetItemIcon(obj.Data.iconID);
            QualityBG.color = Assets.GameLogic.GameDefines.QualityBGColor(obj.Data.quality);

            Assets.GameLogic.GameModules.PackModule.ItemObj item = obj as Assets.GameLogic.GameModules.PackModule.ItemObj;
            _isPast = false;
            // The count takes priority over the expiry text. A stack of 3 shows "3" and
            // CheckItemTime is never asked, while a single item that CheckItemTime accepts shows
            // the localized overtime text and sets _isPast.
            if (item != null && item.Count > 1)
            {
                CountLabel.enabled = true;
                CountLabel.text = item.Count.ToString();
                CountLabel.enabled = true;
            }
            else if (Assets.Core.Module<Assets.GameLogic.GameModules.ItemBagModule.ItemBag>.Instance.CheckItemTime(obj))
            {
                CountLabel.enabled = true;
                CountLabel.text = Localization.GetString("item_overtime_false");
                _isPast = true;
            }
            else
            {
                CountLabel.enabled = false;
            }
        }
    }

    /// <summary>
    /// Leaves CellObject as it is; only the lock icon is shown and the count is hidden.
    /// </summary>
    public void LockCell()
    {
        Locked = true;

        IconSprite.enabled = true;
        IconSprite.spriteName = "icon_lock";

        CountLabel.enabled = false;
    }

    /// <summary>
    /// A locked slot stays selectable even when empty, so clicking it can ask to unlock. IsDragable
    /// below requires an object, so a locked empty slot cannot be dragged.
    /// </summary>
    public override bool IsSelectable()
    {
        return CellObject != null || Locked;
    }

    public override bool IsDragable()
    {
        return !(CellObject == null);
    }

    protected override void OnCellClick()
    {
        // Locked slots ask the bag view to unlock this Index instead of showing a tip.
        if (Locked)
        {
            ItemBagView.Instance.UnlockCell(Index);
        }
        else if (CellObject != null)
        {
            // The tip follows the same decision order as OnCellDoubleClick: destroy when isDestroy
            // is 1, otherwise the GetFitOperation result. Each tip is handed this GameObject and
            // the name OnCellDoubleClick.
            if (CellObject.Data.isDestroy == 1)
            {
                string tipText = CellObject.GetTipText();
                UITextTip.Instance.ShowText(tipText, Localization.GetString("item_destroy"), gameObject, "OnCellDoubleClick");
            }
            else
            {
                OperationType opType = GetFitOperation();
                if (opType == OperationType.Use)
                {
                    string tipText = CellObject.GetTipText();
                    Assets.GameLogic.GameModules.PackModule.ItemObj itemObj = CellObject as Assets.GameLogic.GameModules.PackModule.ItemObj;
                    // Only the values 1 and 0 open a tip here. With 1, the tip also receives that
                    // flag and the stack count.
                    if (itemObj.Data.useTenItems == 1)
                    {
                        UITextTip.Instance.ShowText(tipText, Localization.GetString("bag_touse"), gameObject, "OnCellDoubleClick", null, false, false, false, CellObject.Data.useTenItems, itemObj.Count);

                    }
                    else if (itemObj.Data.useTenItems == 0)
                    {
                        UITextTip.Instance.ShowText(tipText, Localization.GetString("bag_touse"), gameObject, "OnCellDoubleClick");
                    }
                }
                else if (opType == OperationType.Equip)
                {
                    string tipText = string.Empty;
                    Assets.GameLogic.GameModules.PackModule.EquipObj equip = CellObject as Assets.GameLogic.GameModules.PackModule.EquipObj;
                    // The equip tip text is only built while the character view is open; otherwise
                    // the tip opens with empty text and just the equip button. p is the current
                    // role's occupation, passed to GetEquipTips except for the two listed IDs,
                    // which always get 0.
                    if (CharactorView.Instance && CharactorView.Instance.Opened() && equip != null)
                    {
                        int p = CharactorView.Instance.GetCurrentRole().RoleBaseInfo.ocupation;
                        if (equip.Data.ID == 360)
                        {
                            tipText = equip.GetEquipTips(0);
                        }
                        else if (equip.Data.ID == 353)
                        {
                            tipText = equip.GetEquipTips(0);
                        }
                        else
                        {
                            tipText = equip.GetEquipTips(p);
                        }
                    }
                    UITextTip.Instance.ShowText(tipText, Localization.GetString("bag_toequip"), gameObject, "OnCellDoubleClick", equip);
                }
                else if (opType == OperationType.Sell)
                {
                    string tipText = CellObject.GetTipText();
                    UITextTip.Instance.ShowText(tipText, Localization.GetString("bag_tosell"), gameObject, "OnCellDoubleClick");
                }
                else if (ShopView.Instance != null && ShopView.Instance.Opened() && opType == OperationType.NoOperation)
                {
                    string tipText = CellObject.GetTipText();
                    if (CellObject != null)
                    {
                        tipText += "\n\n[7D7D7D]" + Localization.GetString("bag_nosell");
                    }
                    UITextTip.Instance.ShowText(tipText);
                }
                else
                {
                    string tipText = CellObject.GetTipText();
                    UITextTip.Instance.ShowText(tipText);
                }

                // Runs after every tip in this branch, keeping x and y and only setting the tip's
                // local z to -201.
                Transform _trans = UITextTip.Instance.gameObject.transform;
                _trans.localPosition = new Vector3(_trans.localPosition.x, _trans.localPosition.y, -201);
            }
        }
    }
    /// <summary>
    /// Lets other code run the same operation a double-click would, without a click.
    /// </summary>
    public void UseFitOperation()
    {
        OnCellDoubleClick();
    }

    private void DestroyItem()
    {
        Assets.Core.Module<Assets.GameLogic.GameModules.ItemBagModule.ItemBag>.Instance.DestroyItem(CellObject.BaseID, CellObject.Pos);
    }

    /// <summary>
    /// Mirrors OnCellClick's decision order, so the tip button and the double-click do the same
    /// thing. A destroyable item goes through a YES/NO box and EnsureDestroy. An empty, unlocked
    /// slot gets NoOperation from GetFitOperation and only reaches the teaching check below.
    /// </summary>
    protected override void OnCellDoubleClick()
    {
        if (Locked)
        {
            ItemBagView.Instance.UnlockCell(Index);
        }
        else
        {
            if (CellObject != null && CellObject.Data.isDestroy == 1)
            {
                UIMsgCenter.MsgBox(Localization.GetString("item_destroy_tips"), UIMsgBox.ButtonType.YESNO, EnsureDestroy);
            }
            else
            {
                OperationType opType = GetFitOperation();
                if (opType == OperationType.Use)
                {
                    Assets.GameLogic.GameModules.PackModule.ItemObj item = CellObject as Assets.GameLogic.GameModules.PackModule.ItemObj;
                    if (item != null)
                    {
                        item.Use();
                    }
                }
                else if (opType == OperationType.Equip)
                {
                    Assets.GameLogic.GameModules.PackModule.EquipObj equip = CellObject as Assets.GameLogic.GameModules.PackModule.EquipObj;
                    if (equip != null)
                    {
                        // Equips only if CanEquip accepts the current role's occupation; the bag
                        // slot Index and the item's equipPos are sent with that role's ID.
                        int p = CharactorView.Instance.GetCurrentRole().RoleBaseInfo.ocupation;
                        if (equip.CanEquip(p, true))
                        {
                            Assets.Core.Module<Assets.GameLogic.GameModules.ItemBagModule.ItemBag>.Instance.EquipOn(Index, equip.EquipBaseData.equipPos, CharactorView.Instance.GetCurrentRole().RoleDynamicInfo.m_dwRoleID);
                        }
                    }
                }
                else if (opType == OperationType.Sell)
                {
                    // With a sellCurrency of 0, the player is only notified that the item cannot
                    // be sold. Type 1 items ask for confirmation through SaleCheck until the
                    // player ticks the box; other types sell at once.
                    if (CellObject.Data.sellCurrency != 0)
                    {
                        if (CellObject.Data.type == 1)
                        {
                            if (_notifySale)
                            {
                                UIMsgCenter.MsgBox(Localization.GetString("bag_check"), UIMsgBox.ButtonType.YESNO_CHECK, SaleCheck);
                            }
                            else
							{
                                Assets.Core.Module<Assets.GameLogic.GameModules.ShopModule.ShopModule>.Instance.SellOperation(CellObject);
							}
                        }
                        else
                        {
                            Assets.Core.Module<Assets.GameLogic.GameModules.ShopModule.ShopModule>.Instance.SellOperation(CellObject);
                        }
                    }
                    else
                    {
                        UIMsgCenter.Notify(Localization.GetString("bag_nosell"), false);
                    }
                }
				// After any non-destroy operation, if the tutorial is at the bag prompt, this
				// points a horizontal prompt at the bag view's btn_Close child. It then shows the
				// close text and sets isLearned on the bag view.
				if(Assets.Core.Module<Assets.GameLogic.GameModules.TeachingModule.TeachingManager>.Instance.Prompt == Assets.GameLogic.GameModules.TeachingModule.PromptType._bag)
				{
					GameObject g = ItemBagView.Instance.gameObject;
					if(g != null)
					{
						Transform btnClose = Assets.Core.Helper.DRAVEVANHelper.GetChildRecursively(g, "btn_Close");
						Assets.Core.Module<Assets.GameLogic.GameModules.TeachingModule.TeachingManager>.Instance.showHorizonPrompt(btnClose.gameObject,130,Assets.GameLogic.GameModules.TeachingModule.showMode._left);
						Assets.Core.Module<Assets.GameLogic.GameModules.TeachingModule.TeachingManager>.Instance.setHorizonText(Localization.GetString("teach_close"));
						ItemBagView.Instance.isLearned = true;
					}
				}
            }
        }
    }

    /// <summary>
    /// Sells only on YES. A ticked box together with YES also clears the shared _notifySale, so
    /// later type 1 sales skip the box; a ticked box with NO changes nothing.
    /// </summary>
    private void SaleCheck(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            if (result.Checked)
            {
                _notifySale = false;
            }
            Assets.Core.Module<Assets.GameLogic.GameModules.ShopModule.ShopModule>.Instance.SellOperation(CellObject);
        }
    }

    private enum OperationType
    {
        NoOperation = 0,
        Use = 1,
        Sell = 2,
        Equip = 3,
        Judge = 4,
    }

    /// <summary>
    /// The order of checks decides ties. If any of the three shop views is open, every item is Sell
    /// before the equip check runs: equipment with both the shop and the character master view open
    /// becomes Sell. Otherwise equipment in the master view is Equip, the four listed detail types
    /// are Use, and everything else, including an empty slot, is NoOperation.
    /// </summary>
    private OperationType GetFitOperation()
    {
        if (CellObject != null)
        {
            if ((ShopView.Instance != null && ShopView.Instance.Opened()) ||
                (CrystalShopView.Instance != null && CrystalShopView.Instance.Opened()) ||
                (AGShopView.Instance != null && AGShopView.Instance.Opened()))
            {
                return OperationType.Sell;
            }

            if (CharactorView.Instance != null && CharactorView.Instance.Opened() && CharactorView.Instance.IsMasterView)
            {
                Assets.GameLogic.GameModules.PackModule.EquipObj equip = CellObject as Assets.GameLogic.GameModules.PackModule.EquipObj;
                if (equip != null)
                {
                    return OperationType.Equip;
                }
            }

            switch ((Assets.GameLogic.GameModules.PackModule.PackObject.DetailType)CellObject.Data.type)
            {
                case Assets.GameLogic.GameModules.PackModule.PackObject.DetailType.UseableItem:
                case Assets.GameLogic.GameModules.PackModule.PackObject.DetailType.Package:
                case Assets.GameLogic.GameModules.PackModule.PackObject.DetailType.Drawing:
                case Assets.GameLogic.GameModules.PackModule.PackObject.DetailType.Blood:
                    return OperationType.Use;
            }
        }
        return OperationType.NoOperation;
    }



    /// <summary>
    /// The base call sets or clears the cursor first. Showing flashes the target equip slot only
    /// when the character view is in master view, while hiding clears that flash whenever the
    /// character view is open, without testing IsMasterView. The shop background flashes while the
    /// drag cursor is shown.
    /// </summary>
    public override void ShowDragCursor(bool show)
    {
        base.ShowDragCursor(show);

        if (show)
        {
            if (CharactorView.Instance && CharactorView.Instance.Opened() && CharactorView.Instance.IsMasterView)
            {
                Assets.GameLogic.GameModules.PackModule.EquipObj equip = CellObject as Assets.GameLogic.GameModules.PackModule.EquipObj;
                if (equip != null)
                {
                    int equippos = equip.EquipBaseData.equipPos;
                    CharactorView.Instance.GetCurrentPanel().FlashEquipCell(equippos, true);
                }
            }
        }
        else
        {
            if (CharactorView.Instance && CharactorView.Instance.Opened())
            {
                Assets.GameLogic.GameModules.PackModule.EquipObj equip = CellObject as Assets.GameLogic.GameModules.PackModule.EquipObj;
                if (equip != null)
                {
                    int equippos = equip.EquipBaseData.equipPos;
                    CharactorView.Instance.GetCurrentPanel().FlashEquipCell(equippos, false);
                }
            }
        }

        if (show)
        {
            if (ShopView.Instance && ShopView.Instance.Opened())
            {
                ShopView.Instance.FlashBG(true);
            }
        }
        else
        {
            if (ShopView.Instance && ShopView.Instance.Opened())
            {
                ShopView.Instance.FlashBG(false);
            }
        }
    }

    /// <summary>
    /// Only YES destroys the item, sending its BaseID and Pos to the bag module.
    /// </summary>
    private void EnsureDestroy(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            DestroyItem();
        }
    }
}
