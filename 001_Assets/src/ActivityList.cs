/*
 * Fills a scrollable two-column grid of activity items. Children are added or destroyed to match
 * the count and placed in alternating columns, and each non-null entry is written into the next
 * child in order.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.Core;

public class ActivityList : MonoBehaviour
{
    public GameObject ActItemObj;

    #region InitialList
    public void InitialList(List<STActivityInfo> list)
    {
        ResetRewardCount(list.Count);
        int i = 0;
        foreach (STActivityInfo info in list)
        {
            if (info != null)
            {
                ActItem item = transform.GetChild(i).GetComponent<ActItem>();
                item.SetInfo(info);
                // Advances only for non-null entries, so null entries take no slot.
                i++;
            }
        }

    }
    #endregion

    #region resetList
    public void ResetRewardCount(int count)
    {
        //增加
        while (transform.childCount < count)
        {
            GameObject obj = NGUITools.AddChild(gameObject, ActItemObj);
            // An odd childCount puts the new item in the left column, an even one in the right.
            // Counts 1 and 2 both land at y 200, counts 3 and 4 at y 0, and counts 5 and 6 at y
            // -200.
            if (transform.childCount % 2 != 0)
            {
                obj.transform.localPosition = new Vector3(-118, -200 * (transform.childCount / 2 - 1), 0);
            }
            else
            {
                obj.transform.localPosition = new Vector3(333, -200 * (transform.childCount / 2 - 2), 0);
            }
        }


        while (count < transform.childCount)
        {
            GameObject obj = transform.GetChild(transform.childCount - 1).gameObject;
            DestroyImmediate(obj);
        }

        UIDraggablePanel panel = GetComponent<UIDraggablePanel>();
        // The scroll position is reset after every resize.
        panel.ResetPosition();

    }
    #endregion
}
