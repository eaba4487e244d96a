/*
 * Lays member name rows out in two columns. It resizes its children to the list count and passes
 * each non-null record, with the shared leader flag, to the next row.
 */
using UnityEngine;
using Assets.GameLogic;
using CProto;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using System.Collections.Generic;

public class AGNameList : MonoBehaviour
{
    public GameObject AGNameItem;

    public void InitialList(List<GangRole> list, bool isLeader)
    {
        ResetListCount(list.Count);
        int index = 0;
        foreach (GangRole data in list)
        {
            if (data == null)
                continue;
            AGNameItem item = transform.GetChild(index).GetComponent<AGNameItem>();
            item.ResetItem(data, isLeader);
            index++;
        }
    }

    private void ResetListCount(int count)
    {
        while (transform.childCount < count)
        {
            GameObject itemGo = NGUITools.AddChild(this.gameObject, this.AGNameItem);
            // childCount counts the new row. Odd counts go to the left column (x=-315) and even
            // counts to the right (x=153), giving 1 at (-315,-12), 2 at (153,-12) and 3 at
            // (-315,-84).
            if (transform.childCount % 2 != 0)
            {
                itemGo.transform.localPosition = new Vector3(-315, -12 - 72*(transform.childCount/2), 0);
            }
            else
            {
                itemGo.transform.localPosition = new Vector3(153, -12 - 72 * (transform.childCount/2 - 1), 0);
            }
        }

        while (count < transform.childCount)
        {
            GameObject itemGo = transform.GetChild(transform.childCount - 1).gameObject;
            // Immediate destruction drops childCount right away, so the loop ends.
            DestroyImmediate(itemGo);
        }
    }
}
