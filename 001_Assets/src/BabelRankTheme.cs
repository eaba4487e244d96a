/*
 * Fills one ranking row from a TowerRank: the name from m_szName, the record from m_dwTower
 * through a localized format, the given rank number, and an "armyrank_" sprite chosen by
 * m_RoleArmyRank. A null rank leaves the row unchanged.
 */
using UnityEngine;
using Assets.Core.Helper;

public class BabelRankTheme : MonoBehaviour
{
    public UISprite ArmyRankIcon;   // 军阶图片
    public UILabel RankLabel;       // 排名标签
    public UILabel NameLabel;       // 名字标签
    public UILabel RecordLabel;     // 记录标签
    public void ResetItem(CProto.TowerRank info, int index)
    {
        if (info == null)
        {
            return;
        }
        NameLabel.text = DRAVEVANHelper.ConvertToString(info.m_szName);
        RecordLabel.text = string.Format(Localization.GetString("babel_rankrecord"), info.m_dwTower);
        RankLabel.text = index.ToString();
        ArmyRankIcon.spriteName = "armyrank_" + info.m_RoleArmyRank.ToString();
    }

    void Update()
    {
    }
}
