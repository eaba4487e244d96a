/*
 * Keeps one PVPBuff child per active buff under this transform. It creates or destroys children
 * until the count matches the list, then resets each child with its buff data and level.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.Data;

public class PVPImperialBuffController : MonoBehaviour
{
    public GameObject PVPBuff;

    /// <summary>
    /// Both lists are read by the same index, so buffLevelList must be at least as long as list.
    /// </summary>
    public void InitialList(List<FightBuffData> list,List<int> buffLevelList)
    {           
        ResetListCount(list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && buffLevelList != null)
            {
                PVPBuff item = transform.GetChild(i).GetComponent<PVPBuff>();
                item.ResetItem(list[i], buffLevelList[i]);
            }
        }
    }

    private void ResetListCount(int count)
    {
        while (transform.childCount < count)
        {
            GameObject go = NGUITools.AddChild(gameObject, PVPBuff);
            // Icons are laid out in a row 40 units apart from x 131, because the new child is at
            // index childCount-1: the first sits at 131 and the second at 171.
            go.transform.localPosition = new Vector3(131 + 40 * (transform.childCount - 1), -112, -10);
        }
        while (count < transform.childCount)
        {
            GameObject go = transform.GetChild(transform.childCount - 1).gameObject;
            // DestroyImmediate removes the last child at once, so childCount drops and the loop
            // can end.
            DestroyImmediate(go);
        }
    }

}
