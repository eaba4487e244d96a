/*
 * Fills the boss kill ranking when its block opens. The old rows under RankList are destroyed, one
 * KillBossRankItem row is added per ranked player, and the player's own rank and coin rewards go
 * to the three labels. If SettleInfo is still null when the block opens, nothing changes.
 */
using UnityEngine;

/// <summary>
/// The boss kill ranking screen; SettleInfo is the settlement it shows, set before it opens.
/// </summary>
public class KillBossRankUIView : MonoBehaviour
{
    public static CProto.WorldBossDungeonRefresh SettleInfo;

    public GameObject RankList;
    public GameObject KillBossRankItem;
    public UILabel MyRankLabel;
    public UILabel MyGoldLabel;
    public UILabel MyMineLabel;

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened && SettleInfo != null)
        {
            // DestroyImmediate removes the child at once, so childCount drops on each pass; a
            // deferred Destroy would leave the count unchanged and the loop would not end.
            while (RankList.transform.childCount > 0)
            {
                DestroyImmediate(RankList.transform.GetChild(0).gameObject);
            }
            // m_players and m_settlement are read pairwise by index, so each must hold at least
            // m_players_arraylen entries. Row i gets rank i + 1 at y = -40 * i, so the third row
            // is rank 3 at -80.
            for (int i = 0; i < SettleInfo.m_players_arraylen; i++)
            {
                GameObject row = NGUITools.AddChild(RankList, KillBossRankItem);
                row.transform.localPosition = new Vector3(0, -40 * i, 0);
                row.GetComponent<KillBossRankItem>().ResetItem(i + 1, SettleInfo.m_players[i], SettleInfo.m_settlement[i]);
            }
            MyRankLabel.text = SettleInfo.m_wMyRank.ToString();
            MyGoldLabel.text = SettleInfo.m_mySettlement.m_dwGoldCoin.ToString();
            MyMineLabel.text = SettleInfo.m_mySettlement.m_dwMineCoin.ToString();
        }
    }

    void OnClose()
    {
        MainUI.Instance.ShowUIBlock("KillBossRankUI", false);
    }
}
