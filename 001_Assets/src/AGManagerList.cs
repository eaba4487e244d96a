/*
 * Fills a vertical list of member rows from GangRole records. It grows or shrinks its children to
 * the list count, then hands each non-null record in order to the next row's ResetItem.
 */
using UnityEngine;
using Assets.GameLogic;
using CProto;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.MailModule;

public class AGManagerList : MonoBehaviour
{
    public GameObject AGManagerItem;
    public GameObject occupy;

    void Start()
    {
        occupy.GetComponent<UILocalize>().key = "armygroup_bidding_Lasttime";
    }

    public void InitialList(List<GangRole> list)
    {
        ResetListCount(list.Count);

        int index = 0;
        foreach (GangRole data in list)
        {
            // Skipped nulls use up no row, so with nulls in the list the trailing rows keep their
            // earlier data.
            if (data == null)
                continue;
            AGManagerItem item = transform.GetChild(index).GetComponent<AGManagerItem>();
            item.ResetItem(data);
            index++;
        }
    }

    private void ResetListCount(int count)
    {
        while (transform.childCount < count)
        {
            GameObject itemGo = NGUITools.AddChild(this.gameObject, this.AGManagerItem);
            // childCount already includes the new row, so row n sits at y = 260 - 46(n-1): 260,
            // 214, 168.
            itemGo.transform.localPosition = new Vector3(0, 260 - 46 * (transform.childCount - 1), -10);
        }

        while (count < transform.childCount)
        {
            GameObject itemGo = transform.GetChild(transform.childCount - 1).gameObject;
            // DestroyImmediate lowers childCount at once, which is what lets this loop end.
            DestroyImmediate(itemGo);
        }
    }
}
