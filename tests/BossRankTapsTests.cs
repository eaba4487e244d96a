/*
 * Checks the boss-kill ranking screen end to end. The scripted server answers the activity query
 * with one activity and the settle query with two players and their rewards. The test opens the
 * activity list, clicks its one entry, then checks the request, the rendered rows, the master's
 * own row and closing the panel.
 */
using System.Linq;
using CProto;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class BossRankTapsTests : GameTest
{
    [Fact]
    public void J57_BossKillRanking()
    {
        // The ratios 6250 and 3750 come back as 62.5% and 37.5% at the row check, so m_wRatio is
        // displayed as hundredths of a percent (6250 / 100 = 62.5).
        Boot("{ 'onConnect': [ " + MasterInfo() + @" ],
                  'CMD_QUERY_ACTIVITYCS': [ { 'class': 'CMD_QUERY_ACTIVITYSC', 'fields': { 'm_activityInfo': [ { 'm_BaseID': 1, 'm_cOpen': 0 } ] } } ],
                  'CMD_ACTIVITY_QUERYSETTLECS': [ { 'class': 'CMD_ACTIVITY_QUERYSETTLESC', 'fields': { 'm_cResult': 1, 'm_stGangBossSettle': {
                      'm_players': [ { 'm_szName': 'Bob', 'm_dwDamage': 74000, 'm_wRatio': 6250 }, { 'm_szName': 'Arthur', 'm_dwDamage': 44400, 'm_wRatio': 3750 } ],
                      'm_settlement': [ { 'm_dwGoldCoin': 500, 'm_dwMineCoin': 30 }, { 'm_dwGoldCoin': 200, 'm_dwMineCoin': 10 } ] } } } ] }");
        // Waiting for the master's name means the pushed master info has been applied before any
        // UI is opened.
        Until(() => Assets.GameLogic.GameModules.CharacterModule.CharacterManager.Instance.MasterPlayer().name == "Arthur");
        Player.Execute("open Activity");
        Transform list = Player.Find("UI Root/Default/Activity/ActList").transform;
        Until(() => list.childCount == 1);
        // The entry's name is read from the list at run time, so the click path holds whatever
        // name the single child has.
        Player.Execute("click UI Root/Default/Activity/ActList/" + list.GetChild(0).name);
        Assert.Equal(1, Request<CMD_ACTIVITY_QUERYSETTLECS>().m_ActivityID);
        Until(() => MainUI.Instance.GetUIBlock("KillBossRankUI") != null && MainUI.Instance.GetUIBlock("KillBossRankUI").Opened);
        Player.Execute("wait 1");

        KillBossRankUIView view = MainUI.Instance.GetUIBlock("KillBossRankUI").GetComponent<KillBossRankUIView>();
        Assert.Equal(new[] { "1 Bob 74000 62.5% 500 30", "2 Arthur 44400 37.5% 200 10" }, view.RankList.GetComponentsInChildren<KillBossRankItem>().Select(r =>
            string.Join(" ", r.RankLabel.text, r.NameLabel.text, r.DamageLabel.text, r.RatioLabel.text, r.GoldLabel.text, r.MineLabel.text)));
        // Arthur, the master, is second among the players, and his own row shows rank 2 with the
        // second settlement entry (200 gold, 10 mine coin), so settlements pair with players by
        // index.
        Assert.Equal(("2", "200", "10"), (view.MyRankLabel.text, view.MyGoldLabel.text, view.MyMineLabel.text));
        Player.Execute("click UI Root/Default/KillBossRankUI/BtnClose");
        Assert.False(MainUI.Instance.GetUIBlock("KillBossRankUI").Opened);
    }
}
