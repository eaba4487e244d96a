/*
 * Sizes its children to the GangRole list count, stacking new manor rows 46 units apart from (-75,
 * 225). It then walks the non-null records, fetching each row's AGManorItem in order.
 */
using UnityEngine;
using Assets.GameLogic;
using CProto;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using System.Collections.Generic;

public class AGManorList : MonoBehaviour
{
    public GameObject AGManorItem;

    public void InitialList(List<GangRole> list)
    {
        ResetListCount(list.Count);
        int index = 0;
        foreach (GangRole data in list)
        {
            if (data == null)
                continue;
            AGManorItem item = transform.GetChild(index).GetComponent<AGManorItem>();
            index++;
        }
    }

    private void ResetListCount(int count)
    {
        while (transform.childCount < count)
        {
            GameObject itemGo = NGUITools.AddChild(this.gameObject, this.AGManorItem);
            // childCount includes the new row: the first lands at y=225, the second at 179.
            itemGo.transform.localPosition = new Vector3(-75, 225 - 46 * (transform.childCount - 1), -10);
        }

        while (count < transform.childCount)
        {
            GameObject itemGo = transform.GetChild(transform.childCount - 1).gameObject;
            // Immediate destruction drops childCount right away, so the loop ends.
            DestroyImmediate(itemGo);
        }
    }
}
