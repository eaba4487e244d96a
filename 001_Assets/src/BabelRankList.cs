/*
 * Fills the ranking list. ResetListCount keeps one BabelRankTheme child per entry, and InitialList
 * gives each non-null TowerRank its row and a 1-based rank. It then resets the clip range, local
 * position and spring target so the list is shown from the top.
 */
using UnityEngine;

public class BabelRankList : MonoBehaviour
{

    public GameObject BabelRankTheme;
    public UIPanel uipanel;
    public SpringPanel sp_panel;

    public void InitialList(CProto.TowerRank[] ranks)
    {
        ResetListCount(ranks.Length);

        int index = 0;

        foreach (CProto.TowerRank rank in ranks)
        {
            if (rank != null)
            {
                // index counts only non-null entries, so ranks skip nulls and any trailing rows
                // keep their earlier content.
                BabelRankTheme theme = transform.GetChild(index).GetComponent<BabelRankTheme>();
                theme.ResetItem(rank, index + 1);
                index ++;
            }
            
        }

        uipanel.clipRange = new Vector4(0, 0, 690, 255);
        gameObject.transform.localPosition = new Vector3(0, 0, 0);              // 坐标一定要归零
        sp_panel.target = new Vector3(0, 0, 0);
    }

    void ResetListCount(int count)
    {
        while (transform.childCount < count)
        {
            GameObject obj = NGUITools.AddChild(gameObject, BabelRankTheme);
            // Rows are spaced 70 units apart downward from y = 100; the second row sits at y = 30.
            obj.transform.localPosition = new Vector3(60, 100 - 70 * (transform.childCount - 1), 0);
        }
        while (count < transform.childCount)
        {
            GameObject obj = transform.GetChild(transform.childCount - 1).gameObject;
            DestroyImmediate(obj);
        }
    }
}
