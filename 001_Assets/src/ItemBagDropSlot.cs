/*
 * Handles drops onto a bag slot. CanDropIn decides whether a dragged cell may land here, and
 * OnDropedIn turns an accepted drop into a bag move, an unequip into the bag, or a shop purchase.
 * Both methods branch on whether this object also carries an ItemBagCell, which Start caches.
 */
using System;
using UnityEngine;
using Assets.Core;
using Assets.Core.Module;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.ShopModule;
using CProto;

public class ItemBagDropSlot : IconDropSlot {
    private ItemBagCell _cell;

    // Use this for initialization
    void Start()
    {
        _cell = GetComponent<ItemBagCell>();
    }

    /// <summary>
    /// With a bag cell here, another bag cell or a worn equip cell needs an unlocked target, while
    /// a shop cell is always allowed. Without a bag cell, only worn equip cells and shop cells are
    /// accepted.
    /// </summary>
    protected override bool CanDropIn(IconCell cell)
    {
        bool canDrop = false;
        if (_cell)
        {
            if (cell is ItemBagCell)
            {
                canDrop = (cell != _cell && !_cell.Locked);
            }
            else if (cell is WearEquipCell)
            {
                canDrop = !_cell.Locked;
            }
            else if (cell is ShopCell)
            {
                canDrop = true;
            }
        }
        else if (cell is WearEquipCell || cell is ShopCell)
		{
            canDrop = true;
		}

        return canDrop;
    }

    protected override void OnDropedIn(IconCell cell)
    {
        if (_cell)
        {
            if (cell is ItemBagCell)
            {
                if (cell != _cell && !_cell.Locked)
                {
                    // Both cell indices are cast to byte for the move request.
                    Assets.Core.Module<ItemBag>.Instance.MoveItem((byte)cell.Index, (byte)_cell.Index);
                }
            }
            else if (cell is WearEquipCell)
            {
                // A locked target sends -1 as the bag slot instead of its Index.
                Assets.Core.Module<ItemBag>.Instance.EquipOff((_cell.Locked ? -1 : _cell.Index), cell.Index, CharactorView.Instance.GetCurrentRole().RoleDynamicInfo.m_dwRoleID);
            }
            else if (cell is ShopCell)
            {
                ShopCell sCell = cell as ShopCell;
                Commodity com = Assets.Core.Module<ShopModule>.Instance.GetCommodity(sCell.CellObject);
                Assets.Core.Module<ShopModule>.Instance.BuyOperation(com);
            }
        }
        else if (cell is WearEquipCell)
        {
            // With no bag cell on this object there is no target slot, so -1 is sent.
            Assets.Core.Module<ItemBag>.Instance.EquipOff(-1, cell.Index, CharactorView.Instance.GetCurrentRole().RoleDynamicInfo.m_dwRoleID);
        }
        else if (cell is ShopCell)
        {
            ShopCell sCell = cell as ShopCell;
            Commodity com = Assets.Core.Module<ShopModule>.Instance.GetCommodity(sCell.CellObject);
            Assets.Core.Module<ShopModule>.Instance.BuyOperation(com);
        }
    }
}
