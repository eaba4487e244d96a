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
}
