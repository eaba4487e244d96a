/*
 * Rebuilds the shop list on every call. All rows are destroyed, then rows are made from one of two
 * prefabs chosen by the shop module's current type. Each non-null commodity is shown in the next
 * row, with its index written into the row's cell.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.ShopModule;
using Assets.Core;
using System;
using CProto;

public class AGShopList : MonoBehaviour
{
	public GameObject ShopItem;
    public GameObject AGShopItem;

    public void InitialList(Commodity[] comms)
    {
        // For a one-dimensional array, GetLength(0) is its length.
        ResetCommCount(comms.GetLength(0));

        int index = 0;
        foreach (Commodity comm in comms)
        {
            // Nulls use up no row, so later commodities move up.
            if (comm == null)
                continue;
			// Both prefabs are read through a ShopItem component.
			ShopItem item = transform.GetChild(index).GetComponent<ShopItem>();
            item.ShowItem(comm);
            item.ShopCell.Index = index;
            index++;
        }
    }

    private void ResetCommCount(int count)
    {
        // Every row is cleared first, so no state survives from the previous list.
        while (0 < transform.childCount)
        {
            GameObject itemGo = transform.GetChild(transform.childCount - 1).gameObject;
            DestroyImmediate(itemGo);
        }
        // Type 4, set by AGShopView.SwitchShop, uses AGShopItem; type 6, set by SwitchRepurchase,
        // uses ShopItem. Other types add no rows.
        if (Module<ShopModule>.Instance.CurrentShopType == 4)
        {
            while (transform.childCount < count)
            {
                GameObject itemGo = NGUITools.AddChild(this.gameObject, AGShopItem);
                // Rows are 85 units apart: 0, -85, -170.
                itemGo.transform.localPosition = new Vector3(0, -85 * (transform.childCount - 1), 0);
            }

            UIDraggablePanel panel = GetComponent<UIDraggablePanel>();
            // The draggable panel is reset after rebuilding, since the row set has changed.
            panel.ResetPosition();
        }
        else if (Module<ShopModule>.Instance.CurrentShopType == 6)
        {
            while (transform.childCount < count)
            {
                GameObject itemGo = NGUITools.AddChild(this.gameObject, this.ShopItem);
                itemGo.transform.localPosition = new Vector3(0,-85 * (transform.childCount - 1), 0);
            }

            UIDraggablePanel panel = GetComponent<UIDraggablePanel>();
            panel.ResetPosition();
        }
    }
}
