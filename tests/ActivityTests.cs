using System;
using System.Linq;
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using GameServerStandIn;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class ActivityTests : IDisposable
{
    private StandInServer _server;

    private void Start(string replies)
    {
        EngineLoop.Reset();
        _server = new StandInServer(0, replies, null);
        _server.Start();
        Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Port = _server.Port;
        Player.Boot();
    }

    public void Dispose()
    {
        GameOnlineManager.MainConnection.Close();
        EngineLoop.Reset();
        _server.Dispose();
    }

    private static string MasterInfo(CONSTANT att, uint value)
    {
        uint[] attr = new uint[(int)CONSTANT.LIFEATT_COUNT];
        attr[(int)att] = value;
        return "{ 'class': 'CMD_MASTER_INFOSC', 'fields': { 'm_stRole': { 'm_dwRoleID': 7, 'm_dwBaseID': 1, 'm_szName': 'Arthur', 'm_adwAttr': ["
            + string.Join(",", attr) + "] } } }";
    }

    private static void Until(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            System.Threading.Thread.Sleep(10);
            EngineLoop.Frame();
        }
        Assert.True(done());
    }

    private T Request<T>(Func<T, bool> match = null) where T : ProtocolHead
    {
        Until(() => _server.Requests.OfType<T>().Any(r => match == null || match(r)));
        return _server.Requests.OfType<T>().Last(r => match == null || match(r));
    }

    private static string Text(string path)
    {
        return Player.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void J15_ActivityBoard()
    {
        ActivityBoardUIView.SelectActivityBoard = null;
        Start(@"{ 'CMD_ACTIVITYBOARD_LISTCS': [ { 'class': 'CMD_ACTIVITYBOARD_LISTSC', 'fields': { 'm_list': [
                      { 'm_dwActivityID': 7, 'm_szName': 'Double drop' }, { 'm_dwActivityID': 8, 'm_szName': 'Boss week' } ] } } ],
                  'CMD_ACTIVITYBOARD_DETAILCS': [ { 'class': 'CMD_ACTIVITYBOARD_DETAILSC', 'fields': { 'm_blocks': [
                      { 'm_szDesc': 'Kill bosses', 'm_szGoal': 'Win 3 times', 'm_rewards': [ 101 ], 'm_rewardsCount': [ 2 ] } ] } } ],
                  'CMD_ACTIVITYBOARD_TEXTCS': [ { 'class': 'CMD_ACTIVITYBOARD_TEXTSC', 'fields': { 'm_Title': 'News', 'm_szDesc': 'Festival' } } ] }");
        Player.Execute("open TransitionActivityBoardUI");
        string path = "UI Root/Default/TransitionActivityBoardUI/";
        Transform list = Player.Find(path + "ActivityBoardList").transform;
        Until(() => list.childCount == 2 && Player.Find(path + "ContentList").transform.childCount == 1);

        Assert.Equal(new[] { "Double drop", "Boss week" }, Enumerable.Range(0, 2).Select(i => list.GetChild(i).GetComponent<ActivityBoardItem>().DesLabel.text));
        Assert.Equal(7u, Request<CMD_ACTIVITYBOARD_DETAILCS>().m_dwActivityID);
        Transform row = Player.Find(path + "ContentList").transform.GetChild(0);
        Assert.Equal("Kill bosses\nWin 3 times", row.GetComponent<UILabel>().text);
        ContentCell cell = row.GetComponentInChildren<ContentCell>();
        Assert.Equal("2", cell.CountLabel.text);
        Assert.True(cell.IconSprite.enabled);
        Assert.Equal("News", Text(path + "lbl_title"));
        Assert.Equal("Festival", Text(path + "lbl_content"));

        UICamera.Click(list.GetChild(1).gameObject);
        Assert.Equal(8u, Request<CMD_ACTIVITYBOARD_DETAILCS>(r => r.m_dwActivityID == 8).m_dwActivityID);
        Assert.Equal("tactics_itemHL", list.GetChild(1).GetComponent<ActivityBoardItem>().Bg.spriteName);
        Assert.Equal("tactics_itemdisable", list.GetChild(0).GetComponent<ActivityBoardItem>().Bg.spriteName);
    }

    [Fact]
    public void J20_GuildBattle()
    {
        _ = Assets.GameLogic.GameModules.ArmyGroupModule.ArmyGroupManager.Instance;
        Start("{ 'onConnect': [ " + MasterInfo(CONSTANT.LIFEATT_GANG_ID, 5) + @",
                      { 'class': 'CMD_GANG_INFOSC', 'fields': { 'm_stGang': { 'm_dwGangId': 5, 'm_szGangName': 'Lions' } } } ],
                  'CMD_WORLDMAP_WARPCS': [
                      { 'class': 'CMD_DUNGEON_BATTLEFIELD_INFOSC', 'fields': { 'm_bType': 2, 'm_fightBuff': [ 1, 0, 0, 2, 0 ] } },
                      { 'class': 'CMD_DUNGEON_GANG_BATTLE_INFOSC', 'fields': { 'm_dwMyscore': 30, 'm_gangs': [
                          { 'm_szName': 'Tigers', 'm_dwScore': 120 }, { 'm_szName': 'Lions', 'm_dwScore': 80 } ] } },
                      { 'class': 'CMD_DUNGEON_GANG_BATTLE_RESULTSC', 'fields': { 'm_dwWinGangId': 5 } } ] }");
        Until(() => Assets.GameLogic.GameModules.ArmyGroupModule.ArmyGroupManager.Instance.GetAGInfo(5) != null);
        Player.Execute("open PVPImperialAGBattleUI");
        PVPImperialAGBattleUIView hud = PVPImperialAGBattleUIView.Instance;
        GameOnlineManager.MainConnection.SendMsg(new CMD_WORLDMAP_WARPCS { m_dwActivityID = 10, Cmd = (int)CmdID.NTF_WORLDMAP_WARP });
        Until(() => MainUI.Instance.GetUIBlock("PVPImperialRankUI") != null && MainUI.Instance.GetUIBlock("PVPImperialRankUI").Opened);

        Assert.Equal(new[] { "Tigers", "1", "120", "Lions", "2", "80", "" },
            new[] { hud.rankList[0].name.text, hud.rankList[0].rank.text, hud.rankList[0].score.text,
                    hud.rankList[1].name.text, hud.rankList[1].rank.text, hud.rankList[1].score.text, hud.rankList[2].name.text });
        Assert.Equal(new[] { "Lions", "2", "30" }, new[] { hud.selfRank.name.text, hud.selfRank.rank.text, hud.selfRank.score.text });
        PVPBuff[] buffs = hud.BuffCtl.GetComponentsInChildren<PVPBuff>(true);
        Assert.Equal(new[] { "buff_food:1", "buff_defend:2" }, buffs.Select(b => b.Icon.spriteName + ":" + b.Level.text));
        Assert.True(UIMsgCenter.IsTextInBubble("dungeon_fightbuff_lessfood"));

        PVPImperialRankUIView rank = MainUI.Instance.GetUIBlock("PVPImperialRankUI").GetComponent<PVPImperialRankUIView>();
        Assert.Equal(new[] { "1 Tigers 120", "2 Lions 80", "  " }, rank.Top5.Take(3).Select(r => r.Ranking.text + " " + r.Name.text + " " + r.Score.text));
        Assert.Equal("Lions", PVPImperialRankUIView.PVPImperial_Winer);
        Assert.Equal("2 Lions 30", rank.SelfItem.Ranking.text + " " + rank.SelfItem.Name.text + " " + rank.SelfItem.Score.text);
    }
}
