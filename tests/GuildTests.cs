using System;
using System.Linq;
using System.Reflection;
using Assets.Core;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.Worldmap;
using CProto;
using GameServerStandIn;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using Host = UnityPlayer.Player;

public partial class GuildTests : IDisposable
{
    private const string Path = "UI Root/Default/";

    private const string GangList = "'CMD_GANG_LISTCS': [ { 'class': 'CMD_GANG_LISTSC', 'fields': { 'm_stGangs': [ "
        + "{ 'm_dwGangId': 5, 'm_szGangName': 'Lions', 'm_dwLvl': 3, 'm_szLeaderName': 'Arthur', 'm_dwRoleCnt': 2 }, "
        + "{ 'm_dwGangId': 9, 'm_szGangName': 'Wolves', 'm_dwLvl': 1, 'm_szLeaderName': 'Mordred', 'm_dwRoleCnt': 8 } ] } } ]";

    private StandInServer _server;

    private static string MasterInfo(uint gangId)
    {
        uint[] attr = new uint[(int)CONSTANT.LIFEATT_COUNT];
        attr[(int)CONSTANT.LIFEATT_GANG_ID] = gangId;
        attr[(int)CONSTANT.LIFEATT_GUID] = 7;
        attr[(int)CONSTANT.LIFEATT_DADI] = 1200;
        attr[(int)CONSTANT.LIFEATT_FEATS] = 340;
        return "{ 'class': 'CMD_MASTER_INFOSC', 'fields': { 'm_stRole': { 'm_dwRoleID': 7, 'm_dwBaseID': 1, 'm_szName': 'Arthur', 'm_adwAttr': "
            + JsonConvert.SerializeObject(attr) + " } } }";
    }

    private void Start(uint gangId, string replies)
    {
        EngineLoop.Reset();
        _server = new StandInServer(0, "{ 'onConnect': [ " + MasterInfo(gangId) + " ], " + replies + " }", null);
        _server.Start();
        Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Port = _server.Port;
        ArmyGroupManager manager = ArmyGroupManager.Instance;
        foreach (string name in new[] { "RefreshAGListEvent", "RefreshAGInfoEvent" })
        {
            typeof(ArmyGroupManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, null);
        }
        manager.new_AGInfos.Clear();
        manager.CurrentAGInfo = null;
        manager.OpenAGList = false;
        Host.Boot();
        Frames(() => CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_GANG_ID) == gangId
            && CharacterManager.Instance.MasterPlayer().GetRoleDBID() != 0);
    }

    public void Dispose()
    {
        GameOnlineManager.MainConnection.Close();
        EngineLoop.Reset();
        _server.Dispose();
    }

    private static void Frames(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Host.Execute("wait 1");
            System.Threading.Thread.Sleep(5);
        }
    }

    private T Request<T>() where T : ProtocolHead
    {
        Frames(() => _server.Requests.OfType<T>().Any());
        return Assert.Single(_server.Requests.OfType<T>());
    }

    [Fact]
    public void J13_TerritoryBidding()
    {
        Start(5, GangList + ", 'CMD_QUERY_PVP_MAP_INFOCS': [ { 'class': 'CMD_QUERY_PVP_MAP_INFOSC', 'fields': { "
            + "'m_stGangMaps': { 'm_stMaps': [ { 'm_dwMapID': 2, 'm_dwOwnerGangID': 5, 'm_dwChallengeGangID': 9, 'm_dwBid': 1800 }, "
            + "{ 'm_dwMapID': 3, 'm_dwChallengeGangID': 5, 'm_dwBid': 2500 } ] }, 'm_abyBidResult': [ 1, 0 ] } } ] ");
        ArmyGroupManager.Instance.SendListRequest(0);
        WorldmapModule.Instance.RequestPVPMapInfo(5);
        Frames(() => WorldmapModule.Instance.ShowPvpMapInfos.Count == 2 && ArmyGroupManager.Instance.new_AGInfos.Count == 2);

        Host.Execute("open BiddingUI");
        BiddingView view = MainUI.Instance.GetUIBlock("BiddingUI").GetComponent<BiddingView>();
        Assert.StartsWith("armygroup_bidding_rule1\narmygroup_bidding_rule2", view.RuleLabel.text);
        Host.Execute("click " + Path + "BiddingUI/CheckBg1");

        BiddingItem[] rows = view.List.GetComponentsInChildren<BiddingItem>();
        Assert.Equal(new[] { "Red Valley", "Stone Keep" }, rows.Select(r => r.MapName.text));
        Assert.Equal(new[] { "Wolves", "Lions" }, rows.Select(r => r.Attack.text));
        Assert.Equal(new[] { "Lions", "-" }, rows.Select(r => r.Defend.text));
        Assert.Equal(new[] { "1800", "2500" }, rows.Select(r => r.TotalMoney.text));
        Assert.Equal(new[] { "1", "0" }, rows.Select(r => r.BattleResult.text));
        Assert.Equal("autobattle_timehl", view.CheckBg1.spriteName);
    }

    [Fact]
    public void J11_GuildTerritory()
    {
        Start(5, GangList);
        Host.Execute("open AGManorUI");
        UIBlock block = MainUI.Instance.GetUIBlock("AGManorUI");
        Assert.True(block.Opened);
        Assert.NotNull(block.GetComponent<AGManorUIView>());
        Host.Execute("open AGManorUI");
        Assert.False(block.Opened);
    }
}
