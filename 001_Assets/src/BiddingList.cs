/*
 * Resizes the child rows to the list length and passes each non-null map entry to the next row in
 * order; null entries use no row.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.Core;

public class BiddingList : MonoBehaviour
{
    public GameObject BiddingItem;

    public void InitialList(List<PVPMapInfo> list)
    {
        ResetGiftCount(list.Count);

        int index = 0;

        foreach (PVPMapInfo mapInfo in list)
        {
            if (mapInfo != null)
            {
                BiddingItem item = transform.GetChild(index).GetComponent<BiddingItem>();
                item.ResetItem(mapInfo);
                index++;
            }
        }
    }

    private void ResetGiftCount(int count)
    {
        while (transform.childCount < count)
        {
            GameObject goGiftItem = NGUITools.AddChild(gameObject, BiddingItem);

            // Rows stack downward 45 units apart: the first added sits at y 259, the second at
            // 214, the third at 169.
            goGiftItem.transform.localPosition = new Vector3(0, 259 - 45 * (transform.childCount - 1), -2);
            
        }
        while (count < transform.childCount)
        {
            GameObject goDel = transform.GetChild(transform.childCount - 1).gameObject;
            // DestroyImmediate lowers childCount at once; with a deferred destroy this loop would
            // not end.
            DestroyImmediate(goDel);
        }
    }
}
