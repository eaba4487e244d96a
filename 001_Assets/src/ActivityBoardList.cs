/*
 * Keeps one child item per activity-board entry, adding or destroying children to match the list
 * length, then fills child j from entry j.
 */
using UnityEngine;
using System.Collections.Generic;
using CProto;

public class ActivityBoardList : MonoBehaviour
{
    public GameObject ActivityBoardItem;

    public void InitialList(List<ActivityBoardInfo> list)
    {
        // Children must exist before GetChild(j) is called below.
        ResetListCount(list.Count);
        for (int j = 0; j < list.Count; j++)
        {
            if (list[j] != null)
            {
                ActivityBoardItem item = transform.GetChild(j).GetComponent<ActivityBoardItem>();
                item.ResetItem(list[j]);
            }
        }
    }

    void ResetListCount(int count)
    {
        while (transform.childCount < count)
        {
            GameObject obj = NGUITools.AddChild(gameObject, this.ActivityBoardItem);
            // Items stack downward 60 units apart: the first added child sits at y 190, the second
            // at 130, the third at 70.
            obj.transform.localPosition = new Vector3(0, 190 - 60 * (transform.childCount - 1), 0);
        }
        while (count < transform.childCount)
        {
            GameObject obj = transform.GetChild(transform.childCount - 1).gameObject;
            // DestroyImmediate lowers childCount at once, which the loop condition needs in order
            // to end.
            DestroyImmediate(obj);
        }
    }
}
