/*
 * Shared setup for the guild tests, plus territory-bidding and territory-screen tests. Start
 * clears event fields and cached guild data on the guild and world-map singletons and nulls the
 * daily-goal singleton. It then boots with a master-info push carrying the gang ID, role GUID and
 * two currency counts, and waits until the master player shows that gang ID and a non-zero role DB
 * ID. Dispose nulls the daily-goal singleton again, so it does not carry over between tests.
 */
using System.Linq;
using System.Reflection;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.DailyGoalModule;
using Assets.GameLogic.GameModules.Worldmap;
using CProto;
using Xunit;
using Host = UnityPlayer.Player;

public partial class GuildTests : GameTest
{
    /// <summary>
    /// Prefix for UI paths under the default layer, used by both halves of this partial class.
    /// </summary>
    private const string Path = "UI Root/Default/";

    /// <summary>
    /// Two guilds with IDs 5 and 9; this message is pushed on connect in the bidding test, and
    /// GangList wraps it as the reply to a guild-list request.
    /// </summary>
    private const string Gangs = "{ 'class': 'CMD_GANG_LISTSC', 'fields': { 'm_stGangs': [ "
        + "{ 'm_dwGangId': 5, 'm_szGangName': 'Lions', 'm_dwLvl': 3, 'm_szLeaderName': 'Arthur', 'm_dwRoleCnt': 2 }, "
        + "{ 'm_dwGangId': 9, 'm_szGangName': 'Wolves', 'm_dwLvl': 1, 'm_szLeaderName': 'Mordred', 'm_dwRoleCnt': 8 } ] } }";

    private const string GangList = "'CMD_GANG_LISTCS': [ " + Gangs + " ]";

    /// <summary>
    /// Looked up once and used in Start and Dispose to null the daily-goal singleton.
    /// </summary>
    private static readonly FieldInfo DailyGoals = typeof(Assets.Core.Module<DailyGoalManager>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);

    private void Start(uint gangId, string replies, string pushes = "")
    {
        ArmyGroupManager manager = ArmyGroupManager.Instance;
        foreach (string name in new[] { "RefreshAGListEvent", "RefreshAGInfoEvent" })
        {
            // Setting an event's backing field to null drops every subscriber, so handlers added
            // by views in an earlier test are not called in this one.
            typeof(ArmyGroupManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, null);
        }
        manager.new_AGInfos.Clear();
        manager.CurrentAGInfo = null;
        manager.OpenAGList = false;
        typeof(WorldmapModule).GetField("refreshPVPMapInfoEvent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(WorldmapModule.Instance, null);
        DailyGoals.SetValue(null, null);
        // The onConnect list is the master info followed by any extra pushes, so a non-empty
        // pushes string must start with a comma, as the callers' strings do.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_GANG_ID, gangId), (CONSTANT.LIFEATT_GUID, 7), (CONSTANT.LIFEATT_DADI, 1200),
            (CONSTANT.LIFEATT_FEATS, 340)) + pushes + " ], " + replies + " }");
        // Waits until the gang ID matches and the role DB ID is non-zero, the signs that the
        // master info has been applied.
        Until(() => CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_GANG_ID) == gangId
            && CharacterManager.Instance.MasterPlayer().GetRoleDBID() != 0);
    }

    public override void Dispose()
    {
        base.Dispose();
        DailyGoals.SetValue(null, null);
    }

    [Fact]
    public void J13_TerritoryBidding()
    {
        // Replies cover the guild list, guild info, a daily-quest query and the PvP map query; the
        // last argument pushes the guild list and a world-map info on connect. The map reply has
        // one map owned by guild 5 and challenged by 9, one challenged by 5 with no owner, and bid
        // results 1 and 0.
        Start(5, GangList + ", " + GangInfo + ", 'CMD_ENLIVEN_QUEST_QUERYCS': [ { 'class': 'CMD_ENLIVEN_QUEST_QUERYSC', 'fields': { "
            + "'m_stQuest': [ { 'm_uiID': 4, 'm_uiCompNums': 1 } ] } } ], 'CMD_QUERY_PVP_MAP_INFOCS': [ { 'class': 'CMD_QUERY_PVP_MAP_INFOSC', 'fields': { "
            + "'m_stGangMaps': { 'm_dwMapStat': 1, 'm_stMaps': [ { 'm_dwMapID': 30104, 'm_dwOwnerGangID': 5, 'm_dwChallengeGangID': 9, 'm_dwBid': 1800 }, "
            + "{ 'm_dwMapID': 30110, 'm_dwChallengeGangID': 5, 'm_dwBid': 2500, 'm_bCanDrop': 1 } ] }, 'm_abyBidResult': [ 1, 0 ] } } ] ",
            ", " + Gangs + ", { 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 20001, 'm_adwOpenMapIDs': [ 20004 ] } }");
        Host.Execute("open ArmyGroupUI");
        // Waits for the current guild info before starting the daily-goal flow; the later map
        // query is checked to carry gang ID 5.
        Until(() => ArmyGroupManager.Instance.CurrentAGInfo != null);
        Host.Execute("open DailyGoalUI");
        Until(() => Host.Find(Path + "DailyGoalUI/Pages/GoalItem(Clone)") != null);
        // Clicking the goal item leads to the world map in PvP mode with PvP state 1.
        Host.Execute("click " + Path + "DailyGoalUI/Pages/GoalItem(Clone)");
        Until(() => WorldMapView.Instance != null && WorldMapView.Instance.IsPVP && WorldmapModule.Instance.CurrentPVPState == 1);
        Assert.Equal(5u, Request<CMD_QUERY_PVP_MAP_INFOCS>().m_dwGangID);
        WorldMapTile tile = Host.Find(Path + "WorldMap/MapTiles1").GetComponent<WorldMapTile>();
        // Steps one frame before checking that both map tiles show their bar.
        Host.Execute("wait 1");
        Assert.True(tile.Bar.gameObject.activeSelf && Host.Find(Path + "WorldMap/MapTiles2").GetComponent<WorldMapTile>().Bar.gameObject.activeSelf);
        Host.Execute("click " + Path + "WorldMap/MapTiles1");
        // Clicking the first tile sends a warp request for map 30104 with activity ID 100.
        CMD_WORLDMAP_WARPCS warp = Request<CMD_WORLDMAP_WARPCS>();
        Assert.Equal((30104u, 100), (warp.m_dwMapID, (int)warp.m_dwActivityID));

        Host.Execute("open BiddingUI");
        BiddingView view = MainUI.Instance.GetUIBlock("BiddingUI").GetComponent<BiddingView>();
        // Waits until the view has set up its tabs, seen by the second check sprite being
        // highlighted; clicking the first one then switches the list to the bid rows.
        Until(() => view.CheckBg2.spriteName == "autobattle_timehl");
        Assert.StartsWith("armygroup_bidding_rule1\narmygroup_bidding_rule2", view.RuleLabel.text);
        Host.Execute("click " + Path + "BiddingUI/CheckBg1");

        BiddingItem[] rows = view.List.GetComponentsInChildren<BiddingItem>();
        Assert.Equal(new[] { "Red Valley", "Stone Keep" }, rows.Select(r => r.MapName.text));
        // Attacker and defender names match the challenger and owner guild IDs from the map reply
        // (9 and 5 for the first map); the map with no owner shows '-'.
        Assert.Equal(new[] { "Wolves", "Lions" }, rows.Select(r => r.Attack.text));
        Assert.Equal(new[] { "Lions", "-" }, rows.Select(r => r.Defend.text));
        Assert.Equal(new[] { "1800", "2500" }, rows.Select(r => r.TotalMoney.text));
        // Battle results follow m_abyBidResult order, 1 then 0.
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
        // A second open command closes the same block, so the command toggles the screen.
        Host.Execute("open AGManorUI");
        Assert.False(block.Opened);
    }
}
