/*
 * Builds the content board for one activity. Each InitialList call destroys the previous call's
 * rows, then stacks one row per block downwards. Under each row it adds one reward cell per pair
 * of reward id and count.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.PackModule;
using CProto;

/// <summary>
/// The selected board activity's content: a row per block with its text and goal, and under it a
/// ContentCell per reward item with its count.
/// </summary>
public class ContentList : MonoBehaviour
{
    public GameObject ContentItem;
    public GameObject RewardCell;

    private List<GameObject> _rows = new List<GameObject>();

    public void InitialList(List<ActivityBoardBlock> list)
    {
        // The previous rows are destroyed at once, before any new row is added.
        foreach (GameObject old in _rows)
        {
            DestroyImmediate(old);
        }
        _rows.Clear();
        for (int j = 0; j < list.Count; j++)
        {
            ActivityBoardBlock block = list[j];
            GameObject row = NGUITools.AddChild(gameObject, ContentItem);
            _rows.Add(row);
            // Rows sit 140 units apart, so the third block (j = 2) lands at y = -280.
            row.transform.localPosition = new Vector3(0, -140 * j, 0);
            row.GetComponent<UILabel>().text = DRAVEVANHelper.ConvertToString(block.m_szDesc) + "\n" + DRAVEVANHelper.ConvertToString(block.m_szGoal);
            // Only as many rewards are shown as both arrays hold: 3 ids with 2 counts show 2
            // cells.
            int count = Mathf.Min(block.m_rewards.Length, block.m_rewardsCount.Length);
            for (int i = 0; i < count; i++)
            {
                ContentCell cell = NGUITools.AddChild(row, RewardCell).GetComponent<ContentCell>();
                cell.transform.localPosition = new Vector3(60 * i, -60, 0);
                cell.Reset(RewardItem((short)block.m_rewards[i]), (int)block.m_rewardsCount[i]);
            }
        }
    }

    /// <summary>
    /// Returns null when the item table has no row for the id, and that null goes to the cell as it
    /// is.
    /// </summary>
    private static PackObject RewardItem(short itemID)
    {
        ItemData data = Module<PackObjManager>.Instance.GetItemData(itemID);
        if (data == null)
        {
            return null;
        }
        PackObject obj = new PackObject();
        obj.Initialize(data);
        return obj;
    }
}
