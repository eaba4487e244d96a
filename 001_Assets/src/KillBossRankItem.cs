using UnityEngine;
using Assets.Core.Helper;
using CProto;

/// <summary>
/// One row of the boss kill ranking: rank, name, damage and its share, and the gold and mine coins won.
/// </summary>
public class KillBossRankItem : MonoBehaviour
{
    public UILabel RankLabel;
    public UILabel NameLabel;
    public UILabel DamageLabel;
    public UILabel RatioLabel;
    public UILabel GoldLabel;
    public UILabel MineLabel;

    public void ResetItem(int rank, HurtRankInfo player, GangBossSettlement settlement)
    {
        RankLabel.text = rank.ToString();
        NameLabel.text = DRAVEVANHelper.ConvertToString(player.m_szName);
        DamageLabel.text = player.m_dwDamage.ToString();
        RatioLabel.text = player.m_wRatio / 100.0f + "%";
        GoldLabel.text = settlement.m_dwGoldCoin.ToString();
        MineLabel.text = settlement.m_dwMineCoin.ToString();
    }
}
