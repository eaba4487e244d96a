using System;
using System.Linq;
using Assets.Core;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.DestinyModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using GameServerStandIn;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using Host = UnityPlayer.Player;

public class DestinyTacticsTests : IDisposable
{
    private StandInServer _server;

    private static string MasterInfo(params (CONSTANT att, uint value)[] values)
    {
        uint[] attr = new uint[(int)CONSTANT.LIFEATT_COUNT];
        foreach (var v in values)
        {
            attr[(int)v.att] = v.value;
        }
        return "{ 'class': 'CMD_MASTER_INFOSC', 'fields': { 'm_stRole': { 'm_dwRoleID': 7, 'm_dwBaseID': 1, 'm_szName': 'Arthur', 'm_adwAttr': "
            + JsonConvert.SerializeObject(attr) + " } } }";
    }

    private void Start(string replies)
    {
        EngineLoop.Reset();
        _server = new StandInServer(0, replies, null);
        _server.Start();
        Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Port = _server.Port;
        Host.Boot();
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
        return _server.Requests.OfType<T>().LastOrDefault();
    }

    private static string TacticsObj(int id, int level, int feats, int updateLevel)
    {
        return "{ 'm_wTacticsID': " + id + ", 'm_wLevel': " + level + ", 'm_dwFeats': " + feats + ", 'm_wUpdateLevel': " + updateLevel + " }";
    }

    [Fact]
    public void J26_Tactics()
    {
        Start("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_LEVEL, 30)) + " ],"
            + " 'CMD_TACTICS_INFOCS': [ { 'class': 'CMD_TACTICS_INFOSC', 'fields': { 'm_dwFeats': 5000, 'm_astTactics': [ "
            + TacticsObj(1, 3, 200, 20) + ", " + TacticsObj(2, 0, 100, 40) + " ] } } ],"
            + " 'CMD_TACTICS_UPGRADECS': [ { 'class': 'CMD_TACTICS_UPGRADESC', 'fields': { 'm_dwFeats': 4800, 'm_dwCDTime': 60, 'm_stTactics': "
            + TacticsObj(1, 4, 250, 20) + " } } ] }");
        Frames(() => CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_LEVEL) != 0);

        Host.Execute("open Tactics");
        TacticsView view = TacticsView.Instance;
        Frames(() => view.TacticsGrid.transform.childCount == 2);
        TacticsItem[] items = view.TacticsGrid.GetComponentsInChildren<TacticsItem>();
        Assert.Equal(new[] { "Iron Wall", "Sharp Blade" }, items.Select(i => i.Name.text));
        Assert.Equal(new[] { "+60", "" }, items.Select(i => i.Attribute.text));
        Assert.Equal(("Lv.3", "Defence +60", "200tips_feats"), (view.TacticsInfo.TacticsLevel.text, view.StarManager.AllEffectLabel.text, view.StarManager.Cost.text));

        StarNode next = view.StarManager.CurrentStarNode;
        Assert.Equal((3, 2), (next.NodeIndex, next.State));
        UICamera.Click(next.gameObject);
        Frames(() => view.TacticsInfo.TacticsLevel.text == "Lv.4");
        Assert.Equal(1, Request<CMD_TACTICS_UPGRADECS>().m_wTacticsID);
        Assert.Equal(("4800tips_feats", 4), (view.StarManager.Have.text, view.StarManager.CurrentStarNode.NodeIndex));
    }

    private static string Role(int id, int baseId, string name)
    {
        return "{ 'm_dwRoleID': " + id + ", 'm_dwBaseID': " + baseId + ", 'm_szName': '" + name + "', 'm_adwAttr': [] }";
    }

    [Fact]
    public void J28_BuddyTeam()
    {
        Start("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_LEVEL, 30)) + ", { 'class': 'CMD_BARRACK_TEAM_INFOSC', 'fields': { 'm_astRole': [ "
            + Role(21, 2, "Robin") + ", " + Role(22, 3, "Merlin") + " ] } } ] }");
        Frames(() => BuddyManager.Instance.BuddyTeam.GetBuddys().Count == 2);

        Host.Execute("open FormationUI");
        BuddyTeamView view = MainUI.Instance.GetUIBlock("FormationUI").GetComponent<BuddyTeamView>();
        view.TeamTable.MaxColumns = 4;
        view.TeamTable.MaxRows = 1;
        Host.Execute("open FormationUI");
        Host.Execute("open FormationUI");
        TeamBuddyCell[] cells = view.TeamTable.GetComponentsInChildren<TeamBuddyCell>();
        Assert.Equal(new[] { "role_12", "role_13" }, cells.Select(c => c.IconSprite.spriteName));
        Assert.Equal(new uint[] { 21, 22 }, cells.Select(c => c.RoleID));
    }

    [Fact]
    public void DestinyInfo_RepeatedRoleReplacesItsStones()
    {
        string info = "{ 'class': 'CMD_DESTINY_STONE_INFOSC', 'fields': { 'm_dwRoleID': 7, 'm_stDestinyStonePkg': { 'm_destinyStoneAstrolabe': [ { 'm_items': [ { 'm_dwObjID': OBJ } ] } ] } } }";
        Start("{ 'onConnect': [ " + info.Replace("OBJ", "5001") + ", " + info.Replace("OBJ", "5003") + " ] }");
        Frames(() => Module<DestinyManager>.Instance.CurrentDestinyInfo != null
            && Module<DestinyManager>.Instance.CurrentDestinyInfo.DestinyStoneInfo[7].m_destinyStoneAstrolabe[0].m_items[0].m_dwObjID == 5003);
        DestinyStonePkg stones = Assert.Single(Module<DestinyManager>.Instance.CurrentDestinyInfo.DestinyStoneInfo).Value;
        Assert.Equal(5003u, stones.m_destinyStoneAstrolabe[0].m_items[0].m_dwObjID);
    }
}
