/*
 * Drop target on a tattoo bag slot. A drop from another unlocked bag cell moves the item between
 * slots. A drop from a worn-tattoo cell takes that tattoo off into this slot; if the slot already
 * holds a tattoo, it is put on in exchange, so its Attribute must not clash with another worn
 * tattoo. After either change the upgrade cell is cleared.
 */
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.TattooModule;
using System;
using UnityEngine;

public class TattooBagDropSlot : IconDropSlot {
    private TattooBagCell _cell;

    void Start() {
        // Stays null when this object has no TattooBagCell.
        _cell = GetComponent<TattooBagCell>();
    }

    protected override bool CanDropIn(IconCell cell)
    {
        bool ret = false;
        if (_cell) {
            // TattooBagCell
            if (cell is TattooBagCell) {
                // Different cell && Unlocked cell
                ret = cell != _cell && !_cell.Locked;
            } else if (cell is WearTattooCell) {
                // Unlocked cell
                ret = !_cell.Locked;
            }
        }
        else if (cell is WearTattooCell) {
            // Empty Cell
            ret = true;
        }
        return ret;
	}
	
	protected override void OnDropedIn(IconCell cell) 
	{
        if (_cell) {
            TattooBagModule mod = TattooModule.Instance.TattooBag;
            if (cell is TattooBagCell) {
                if (cell != _cell && !_cell.Locked) {
                    // Indices are cast to byte for MoveItem.
                    mod.MoveItem((byte)cell.Index, (byte)_cell.Index);
                    TattooUpdateCell utCell = TattooBagView.Instance.UpdateCell;
                    utCell.Reset(null);
                }
            }
            else if (cell is WearTattooCell) {
                Player player = TattooBagView.Instance.GetCurrentRole();
                if (player != null) {
                    //identify same attrib
                    PackObject[] oldTattoo = player.TattooContainer.Objects;
                    TattooObj toOld = _cell.CellObject as TattooObj;
                    TattooObj toNew = (cell as WearTattooCell).CellObject as TattooObj;
                    string error = null;
                    // The check applies only when this slot holds a tattoo. It stops at the first
                    // worn tattoo with the same Attribute and allows the swap only if that one is
                    // the tattoo being taken off. Example: the role wears A (attack) and B
                    // (defense) and B is dropped onto a slot holding C. If C is defense, the match
                    // is B itself and the swap goes ahead. If C is attack, the match is A and the
                    // swap is refused.
                    if (toOld != null) {
                        foreach (PackObject obj in oldTattoo) {
                            TattooObj oldTo = obj as TattooObj;
                            if (oldTo != null && oldTo.Attribute == toOld.Attribute) {
                                if (oldTo != toNew) {
                                    error = Localization.GetString("tattoo_tattoo_duplicated_attrib");
                                }
                                break;
                            }
                        }
                    }

                    if (error != null) {
                        UIMsgCenter.Warning(error);
                    }
                    else {
                        // Passes -1 as the bag position when this cell is locked, and its own
                        // index otherwise.
                        mod.TattooOff(_cell.Locked?-1:_cell.Index, cell.Index, player.RoleDynamicInfo.m_dwRoleID);
                        TattooUpdateCell utCell = TattooBagView.Instance.UpdateCell;
                        utCell.Reset(null);
                    }
                }
			}
		}
	}
}
