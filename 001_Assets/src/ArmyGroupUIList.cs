/*
 * Matches the number of child rows to the list by adding or destroying ArmyGroupItem copies, then
 * fills row i from list[i].
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.GameLogic.GameModules.ArmyGroupModule;

/// <summary>
/// The guild list: one ArmyGroupItem row per guild, stacked downward.
/// </summary>
public class ArmyGroupUIList : MonoBehaviour
{
    public GameObject ArmyGroupItem;

    public void InitialList(List<ArmyGroupInfo> list)
    {
        while (transform.childCount < list.Count)
        {
            GameObject itemGo = NGUITools.AddChild(gameObject, ArmyGroupItem);
            // Rows are placed 46 units apart by index, so the third row sits at y = -92.
            itemGo.transform.localPosition = new Vector3(0, -46 * (transform.childCount - 1), -10);
        }

        while (list.Count < transform.childCount)
        {
            // DestroyImmediate lowers childCount at once; with Destroy the count would not drop
            // until frame end and this loop would not end.
            DestroyImmediate(transform.GetChild(transform.childCount - 1).gameObject);
        }

        for (int i = 0; i < list.Count; i++)
        {
            transform.GetChild(i).GetComponent<ArmyGroupItem>().ResetItem(list[i]);
        }
    }
}
