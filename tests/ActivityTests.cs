/*
 * Drives the activity screens end to end. Each test boots the client against a scripted server,
 * given as a JSON-like text whose keys are request classes (or 'onConnect') and whose values are
 * the replies to send. It then opens screens and taps objects through Player commands, waits with
 * Until for the scene to change, and checks labels, sprites and the requests the client sent. Some
 * tests use _server.Push to send messages the client did not ask for. The reply scripts are built
 * from shared strings and helpers, and the Rooms script serves all three multiplayer tests.
 */
using System;
using System.Linq;
using Assets.Core;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class ActivityTests : GameTest
{
    /// <summary>
    /// Reads the UILabel text of the object at a scene path. It would throw on a path that does not
    /// exist, so most callers first wait until the object is there.
    /// </summary>
    private static string Text(string path)
    {
        return Player.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Opens the activity list, waits until its first row shows the given name, then taps that row
    /// by its object name. The childCount test comes first, so GetChild(0) is never asked of an
    /// empty list.
    /// </summary>
    private static void EnterFirstActivity(string name)
    {
        Player.Execute("open Activity");
        Transform list = Player.Find("UI Root/Default/Activity/ActList").transform;
        Until(() => list.childCount > 0 && list.GetChild(0).GetComponent<ActItem>().name.text == name);
        Player.Execute("click UI Root/Default/Activity/ActList/" + list.GetChild(0).name);
    }

    /// <summary>
    /// Activity 1 is open and started. Activity 2 has m_cOpen 0 and is expected to show as closed.
    /// </summary>
    private const string ActivityList = @"{ 'class': 'CMD_QUERY_ACTIVITYSC', 'fields': { 'm_activityInfo': [
            { 'm_BaseID': 1, 'm_dwStartTime': 51012, 'm_dwEndTime': 51014, 'm_cOpen': 1, 'm_cStart': 1 },
            { 'm_BaseID': 2, 'm_dwStartTime': 51012, 'm_dwEndTime': 51014, 'm_cOpen': 0 } ] } }";

    /// <summary>
    /// Boot-script entry that answers the activity list query with the list above.
    /// </summary>
    private const string Activities = "'CMD_QUERY_ACTIVITYCS': [ " + ActivityList + " ]";

    [Fact]
    public void J14_ActivityList()
    {
        // Here the list comes with the rest-time reply rather than as an answer to a list query,
        // and activity 1 gets 4000 seconds left. The warp that entering an activity sends is
        // answered with a successful enter.
        Boot("{ 'CMD_SYNC_ACTIVITY_REST_TIMECS': [ " + ActivityList + @", { 'class': 'CMD_SYNC_ACTIVITY_REST_TIMESC', 'fields': {
                      'm_astActIdList': [ { 'm_ActID': 1, 'm_dwRestTime': 4000 } ] } } ],
                  'CMD_WORLDMAP_WARPCS': [ { 'class': 'CMD_ENTER_ACTIVITYSC', 'fields': { 'm_ActivityID': 1, 'm_Result': 0 } } ] }");
        Player.Execute("open Activity");
        Transform list = Player.Find("UI Root/Default/Activity/ActList").transform;
        // Waits for both rows and for the single rest-time entry before anything is read.
        Until(() => list.childCount == 2 && ActivityView.AvtivityTimeInfo.Count == 1);
        Player.Execute("wait 2");
        // Even after the extra wait, the client has sent exactly one list query.
        Assert.Single(_server.Requests.OfType<CMD_QUERY_ACTIVITYCS>());

        ActItem boss = list.GetChild(0).GetComponent<ActItem>();
        ActItem tower = list.GetChild(1).GetComponent<ActItem>();
        // Activity 1 is expected as World Boss with the open key and the act_boss icon, and
        // activity 2 as Tower with the close key; their status texts are white and red.
        Assert.Equal(new[] { "World Boss", "activity_open", "act_boss" }, new[] { boss.name.text, boss.opened.text, boss.icon.spriteName });
        Assert.Equal(new[] { "Tower", "activity_close" }, new[] { tower.name.text, tower.opened.text });
        Assert.Equal(Color.white, boss.opened.color);
        Assert.Equal(Color.red, tower.opened.color);
        // 4000 s is 1 h 6 min 40 s, so shortly after arrival the label on row child "1" still
        // begins with 01:06; StartsWith leaves the seconds open.
        Assert.StartsWith("Time_Color_1- 01:06:", boss.transform.Find("1").GetComponent<UILabel>().text);
        // A change push for activity 1 replaces that countdown text with the server-time-update
        // key.
        _server.Push("[ { 'class': 'CMD_CHANGE_ACTIVITYSC', 'fields': { 'm_activityInfo': { 'm_BaseID': 1, 'm_dwStartTime': 51012, 'm_dwEndTime': 51014, 'm_cOpen': 1, 'm_cStart': 1 } } } ]");
        Until(() => Text("UI Root/Default/Activity/ActList/" + boss.gameObject.name + "/1") == "Time_Color_1activity_servertime_update");
        // The main screen's Activity button takes the name and icon of the open activity.
        Assert.Equal(("World Boss", "act_boss"), (Text("UI Root/MainButtons/Activity/_lable"), Player.Find("UI Root/MainButtons/Activity/Background").GetComponent<UISprite>().spriteName));

        // Tapping the row sends a warp carrying activity id 1. The scripted enter reply closes the
        // list and records 1 as the current activity.
        UICamera.Click(boss.gameObject);
        Assert.Equal(1, Request<CMD_WORLDMAP_WARPCS>().m_dwActivityID);
        Until(() => !MainUI.Instance.GetUIBlock("Activity").Opened);
        Assert.Equal(1, ActivityManager.Instance.GetActivityId());
    }

    [Fact]
    public void J16_MissedRewards()
    {
        // Activity 1 is unclaimed, with times 1930 and 2030. Activity 4 is already claimed
        // (m_cHasGot 1). The claim reply marks both as claimed and carries 5000 gold.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_GOLD, 100)) + @" ], 'CMD_QUERY_ACTIVITY_REWARD_RECOVERYCS': [ { 'class': 'CMD_QUERY_ACTIVITY_REWARD_RECOVERYSC', 'fields': {
                      'm_activityRewardRecoveryInfo': [ { 'm_BaseID': 1, 'm_cState': 2, 'm_dwStartTime': 1930, 'm_dwEndTime': 2030 },
                                                        { 'm_BaseID': 4, 'm_cState': 2, 'm_cHasGot': 1 } ] } } ],
                  'CMD_QUERY_GET_ACTIVITY_REWARDCS': [ { 'class': 'CMD_QUERY_GET_ACTIVITY_REWARDSC', 'fields': { 'm_cType': 1, 'm_nGold': 5000,
                      'm_activityRewardRecoveryInfo': [ { 'm_BaseID': 1, 'm_cState': 2, 'm_cHasGot': 1 }, { 'm_BaseID': 4, 'm_cState': 2, 'm_cHasGot': 1 } ] } } ] }");
        // Waiting for gold 100 confirms that the master info from onConnect is applied before the
        // screen opens.
        Until(() => Assets.GameLogic.GameModules.CharacterModule.CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_GOLD) == 100);
        Player.Execute("open ActivityDelayedReward");
        string path = "UI Root/Default/ActivityDelayedReward/";
        Transform list = Player.Find(path + "DelayedRewardList").transform;
        // Waiting on row 1's status label, and not only on the row count, makes sure the rows are
        // filled and not just created.
        Until(() => list.childCount == 2 && list.GetChild(1).GetComponent<DelayedRewardActivityItem>().RewardStatus.enabled);

        DelayedRewardActivityItem boss = list.GetChild(0).GetComponent<DelayedRewardActivityItem>();
        // The times 1930 and 2030 show as 19:30 and 20:30 after the activity name.
        Assert.Equal("World Boss(19:30 - 20:30)", boss.Title.text);
        // There are five reward labels, and the last two stay empty.
        Assert.Equal(new[] { "activity_delayedreward_coin*5000", "activity_delayedreward_exp*300", "Iron Sword*1", "", "" }, boss.Rewards.Select(r => r.text));
        Assert.Equal("20", boss.CostCrystalCnt.text);
        Assert.True(boss.PerfectBtn.Enabled);
        // The already-claimed activity 4 shows the gotten key, and the free button starts enabled.
        Assert.Equal("activity_delayedreward_gotten", list.GetChild(1).GetComponent<DelayedRewardActivityItem>().RewardStatus.text);
        Assert.True(Player.Find(path + "FreeBtn").GetComponent<UIDisableButton>().Enabled);

        // The perfect claim sends activity 1 with type 1. Once the reply marks every row as
        // claimed, both the perfect and the free buttons turn off and a notice bubble appears.
        Player.Execute("click " + path + "DelayedRewardList/" + boss.name + "/PerfectBtn");
        CMD_QUERY_GET_ACTIVITY_REWARDCS claim = Request<CMD_QUERY_GET_ACTIVITY_REWARDCS>();
        Assert.Equal(new[] { 1, 1 }, new[] { claim.m_nActID, (int)claim.m_cType });
        Until(() => !list.GetChild(0).GetComponent<DelayedRewardActivityItem>().PerfectBtn.Enabled);
        Assert.True(UIMsgCenter.IsTextInBubble("activity_delayedreward_notify_perfectreward"));
        Assert.False(Player.Find(path + "FreeBtn").GetComponent<UIDisableButton>().Enabled);
    }

    /// <summary>
    /// Places the master in the main city: the main city and the current map are both 20001.
    /// </summary>
    private static readonly string InMainCity = "{ 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 20001 } }";

    /// <summary>
    /// Builds the two replies to one warp: entering the activity, then arriving on the map.
    /// </summary>
    private static string Enter(int activity, int map)
    {
        return "{ 'class': 'CMD_ENTER_ACTIVITYSC', 'fields': { 'm_ActivityID': " + activity + " } }, { 'class': 'CMD_WORLDMAP_WARPSC', 'fields': { 'm_dwMapID': " + map + " } }";
    }

    private static UIBlock Block(string name)
    {
        return MainUI.Instance.GetUIBlock(name);
    }

    [Fact]
    public void J19_BossHUDs()
    {
        // The two inner warp lists answer the first and the second warp in turn. The first enters
        // activity 1 on map 20020, and the second returns to map 20001.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_GUID, 7)) + ", " + InMainCity + " ], " + Activities + @",
                  'CMD_WORLDMAP_WARPCS': [ [ " + Enter(1, 20020) + " ], [ { 'class': 'CMD_WORLDMAP_WARPSC', 'fields': { 'm_dwMapID': 20001 } } ] ] }");
        // Waits for the World Boss name on the Activity button and for the main city, so that the
        // activity is not opened before that data arrives.
        Until(() => Text("UI Root/MainButtons/Activity/_lable") == "World Boss" && Assets.GameLogic.GameModules.Worldmap.WorldmapModule.Instance.MainCity != null);
        Player.Execute("open Activity");
        // Only the world-boss HUD is created; the lord-boss block must not exist.
        Until(() => Block("PVPWorldBossUI") != null && Block("PVPWorldBossUI").Opened);
        Assert.Null(Block("PVPLordBossUI"));
        Player.Execute("wait 1");
        // The ratios 6250 and 3750 are expected on screen as 62.5% and 37.5%. The own damage of
        // 123456 is expected as 12 followed by the ten-thousand key, since 123456 / 10000 gives
        // 12.
        _server.Push(@"[ { 'class': 'CMD_DUNGEON_WORLDBOSS_INFOSC', 'fields': { 'm_wMyRank': 1, 'm_dwMyDamage': 123456, 'm_wMyRatio': 6250, 'm_players': [
                          { 'm_szName': 'Arthur', 'm_dwDamage': 123456, 'm_wRatio': 6250 }, { 'm_szName': 'Bob', 'm_dwDamage': 74000, 'm_wRatio': 3750 } ] } } ]");
        PVPWorldBossUIView world = Block("PVPWorldBossUI").GetComponent<PVPWorldBossUIView>();
        // Three labels: the first one is skipped below, and the other two are the two players'
        // rows.
        Until(() => world.List.GetComponentsInChildren<UILabel>(true).Length == 3);

        Assert.Equal(new[] { "1 Arthur 123456 62.5%", "2 Bob 74000 37.5%" }, world.List.GetComponentsInChildren<UILabel>(true).Skip(1).Select(l => l.text));
        Assert.Equal(new[] { "Arthur", "1", "12pvpwb_tenthousand", "62.5%", "act_boss" }, new[] { world.SelfNameLabel.text, world.SelfRankLabel.text, world.SelfDamageLabel.text, world.SelfRatioLabel.text, world.Icon.spriteName });
        // The BibleUI button sends the warp back to map 20001. The predicate picks that request
        // out of the warps sent, and its reply closes the HUD.
        Player.Execute("click UI Root/MainButtons/BibleUI");
        Assert.Equal(20001u, Request<CMD_WORLDMAP_WARPCS>(r => r.m_dwMapID == 20001).m_dwMapID);
        Until(() => !Block("PVPWorldBossUI").Opened);
    }

    [Fact]
    public void J19_LordBossHUD()
    {
        // Activity 99 is open and started with no times, and entering it warps to map 20021.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_GUID, 7)) + ", " + InMainCity + @" ],
                  'CMD_QUERY_ACTIVITYCS': [ { 'class': 'CMD_QUERY_ACTIVITYSC', 'fields': { 'm_activityInfo': [ { 'm_BaseID': 99, 'm_cOpen': 1, 'm_cStart': 1 } ] } } ],
                  'CMD_WORLDMAP_WARPCS': [ " + Enter(99, 20021) + " ] }");
        // Also waits for role id 7, the same id as the owner in the refresh pushed below.
        Until(() => Text("UI Root/MainButtons/Activity/_lable") == "Lord Boss" && Assets.GameLogic.GameModules.CharacterModule.CharacterManager.Instance.MasterPlayer().GetRoleDBID() == 7);
        Player.Execute("open Activity");
        Until(() => Block("PVPLordBossUI") != null && Block("PVPLordBossUI").Opened);
        Assert.Null(Block("PVPWorldBossUI"));
        PVPLordBossUIView lord = Block("PVPLordBossUI").GetComponent<PVPLordBossUIView>();
        // The help button starts out hidden.
        Until(() => !lord.SeekHelpBtn.activeSelf);
        // A countdown of 90 and a refresh of type 50 owned by 7, the master's id, fill the timer
        // and show the help button.
        _server.Push("[ { 'class': 'CMD_DUNGEON_LORDBOSS_INFOSC', 'fields': { 'm_dwCountdown': 90 } }, { 'class': 'CMD_DUNGEON_REFRESHSC', 'fields': { 'm_bType': 50, 'm_dwOwner': 7 } } ]");
        Until(() => lord.TimeLabel.text != "" && lord.SeekHelpBtn.activeSelf);

        // 90 s is 1 min 30 s, so the label begins with 00:01; the seconds are left open.
        Assert.StartsWith("00:01:", lord.TimeLabel.text);
        Assert.Equal("act_lordboss", lord.Icon.spriteName);
        // Asking for help sends an invitation of type 0.
        Player.Execute("click UI Root/Default/PVPLordBossUI/SeekHelpBtn");
        Assert.Equal(0, Request<CMD_RELATION_INVITATIONCS>().m_bType);
    }

    [Fact]
    public void J15_ActivityBoard()
    {
        // SelectActivityBoard is static and keeps its value between tests in one process, so it is
        // cleared before booting.
        ActivityBoardUIView.SelectActivityBoard = null;
        // The onConnect list names activity 7, which puts the flash effect on the board button.
        // The board then lists 7 and 8, asks for details of the first, and takes its title and
        // text from the text reply.
        Boot(@"{ 'onConnect': [ { 'class': 'CMD_ACTIVITYBOARD_LISTSC', 'fields': { 'm_list': [ { 'm_dwActivityID': 7 } ] } } ],
                  'CMD_ACTIVITYBOARD_LISTCS': [ { 'class': 'CMD_ACTIVITYBOARD_LISTSC', 'fields': { 'm_list': [
                      { 'm_dwActivityID': 7, 'm_szName': 'Double drop' }, { 'm_dwActivityID': 8, 'm_szName': 'Boss week' } ] } } ],
                  'CMD_ACTIVITYBOARD_DETAILCS': [ { 'class': 'CMD_ACTIVITYBOARD_DETAILSC', 'fields': { 'm_blocks': [
                      { 'm_szDesc': 'Kill bosses', 'm_szGoal': 'Win 3 times', 'm_rewards': [ 101 ], 'm_rewardsCount': [ 2 ] } ] } } ],
                  'CMD_ACTIVITYBOARD_TEXTCS': [ { 'class': 'CMD_ACTIVITYBOARD_TEXTSC', 'fields': { 'm_Title': 'News', 'm_szDesc': 'Festival' } } ] }");
        string flash = "UI Root/MainButtons/TransitionActivityBoardUI/huodong(Clone)";
        Until(() => Player.Find(flash) != null);
        Player.Execute("open TransitionActivityBoardUI");
        string path = "UI Root/Default/TransitionActivityBoardUI/";
        Transform list = Player.Find(path + "ActivityBoardList").transform;
        Until(() => list.childCount == 2 && Player.Find(path + "ContentList").transform.childCount == 1);
        // The flash is removed once the board is opened.
        Assert.Null(Player.Find(flash));

        Assert.Equal(new[] { "Double drop", "Boss week" }, Enumerable.Range(0, 2).Select(i => list.GetChild(i).GetComponent<ActivityBoardItem>().DesLabel.text));
        Assert.Equal(7u, Request<CMD_ACTIVITYBOARD_DETAILCS>().m_dwActivityID);
        Transform row = Player.Find(path + "ContentList").transform.GetChild(0);
        // The row label joins the description and the goal with a newline.
        Assert.Equal("Kill bosses\nWin 3 times", row.GetComponent<UILabel>().text);
        ContentCell cell = row.GetComponentInChildren<ContentCell>();
        // The count label shows the 2 from m_rewardsCount for item 101.
        Assert.Equal("2", cell.CountLabel.text);
        Assert.True(cell.IconSprite.enabled);
        Assert.Equal("News", Text(path + "lbl_title"));
        Assert.Equal("Festival", Text(path + "lbl_content"));

        // Tapping the second row asks for details of 8 and moves the highlight sprite from row 0
        // to row 1.
        UICamera.Click(list.GetChild(1).gameObject);
        Assert.Equal(8u, Request<CMD_ACTIVITYBOARD_DETAILCS>(r => r.m_dwActivityID == 8).m_dwActivityID);
        Assert.Equal("tactics_itemHL", list.GetChild(1).GetComponent<ActivityBoardItem>().Bg.spriteName);
        Assert.Equal("tactics_itemdisable", list.GetChild(0).GetComponent<ActivityBoardItem>().Bg.spriteName);
    }

    [Fact]
    public void J20_GuildBattle()
    {
        // The master is in gang 5 (Lions) with role id 7, gang 9 is Tigers, and map 30124 is owned
        // by gang 5. The one warp reply brings the battlefield buffs, the gang scores and a result
        // that names gang 9 as the winner.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_GANG_ID, 5), (CONSTANT.LIFEATT_GUID, 7)) + @",
                      { 'class': 'CMD_GANG_INFOSC', 'fields': { 'm_stGang': { 'm_dwGangId': 5, 'm_szGangName': 'Lions', 'm_dwLvl': 1 }, 'm_stRoles': [ { 'm_dwRoleId': 7 } ] } },
                      { 'class': 'CMD_GANG_LISTSC', 'fields': { 'm_stGangs': [ { 'm_dwGangId': 9, 'm_szGangName': 'Tigers' } ] } },
                      { 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 20001 } } ],
                  'CMD_QUERY_ACTIVITYCS': [ { 'class': 'CMD_QUERY_ACTIVITYSC', 'fields': { 'm_activityInfo': [ { 'm_BaseID': 101, 'm_cOpen': 1, 'm_cStart': 1 } ] } } ],
                  'CMD_QUERY_PVP_IMPERIAL_MAP_INFOCS': [ { 'class': 'CMD_QUERY_PVP_IMPERIAL_MAP_INFOSC', 'fields': { 'm_stGangMaps': { 'm_stMaps': [ { 'm_dwMapID': 30124, 'm_dwOwnerGangID': 5 } ] } } } ],
                  'CMD_WORLDMAP_WARPCS': [
                      { 'class': 'CMD_DUNGEON_BATTLEFIELD_INFOSC', 'fields': { 'm_bType': 2, 'm_fightBuff': [ 1, 0, 0, 2, 0 ] } },
                      { 'class': 'CMD_DUNGEON_GANG_BATTLE_INFOSC', 'fields': { 'm_dwMyscore': 30, 'm_gangs': [
                          { 'm_szName': 'Tigers', 'm_dwScore': 120 }, { 'm_szName': 'Lions', 'm_dwScore': 80 } ] } },
                      { 'class': 'CMD_DUNGEON_GANG_BATTLE_RESULTSC', 'fields': { 'm_dwWinGangId': 9 } } ] }");
        // Waits for gang 5's data and for the main city, then for the activity name, before
        // opening.
        Until(() => Assets.GameLogic.GameModules.ArmyGroupModule.ArmyGroupManager.Instance.GetAGInfo(5) != null && Assets.GameLogic.GameModules.Worldmap.WorldmapModule.Instance.MainCity != null);
        Until(() => Text("UI Root/MainButtons/Activity/_lable") == "Imperial Battle");
        Player.Execute("open Activity");
        // Opening activity 101 shows the world map in imperial mode.
        Until(() => MainUI.Instance.GetUIBlock("WorldMap") != null && WorldMapView.Instance.IsPVPImperial);
        Player.Execute("wait 1");
        WorldMapBarImperial bar = Player.Find("UI Root/Default/WorldMap/MapTiles1").GetComponent<WorldMapTile>().BarImperial;
        // Owner gang 5 shows as Lions on the tile.
        Assert.Equal(("Misty Outpost", "Lions"), (bar.nameLabel.text, bar.ownerLabel.text));
        Player.Execute("click UI Root/Default/WorldMap/MapTiles1");
        Player.Execute("click UI Root/Default/WorldMap/EnterBtn");
        CMD_WORLDMAP_WARPCS warp = Request<CMD_WORLDMAP_WARPCS>();
        // Entering sends a warp to map 30124 that carries activity 101.
        Assert.Equal((30124u, 101), (warp.m_dwMapID, (int)warp.m_dwActivityID));
        PVPImperialAGBattleUIView hud = PVPImperialAGBattleUIView.Instance;
        Until(() => MainUI.Instance.GetUIBlock("PVPImperialRankUI") != null && MainUI.Instance.GetUIBlock("PVPImperialRankUI").Opened);
        // Runs one more frame before the HUD labels are read.
        EngineLoop.Frame();

        // Tigers (120) rank above Lions (80). The third row stays blank because only two gangs
        // were sent.
        Assert.Equal(new[] { "Tigers", "1", "120", "Lions", "2", "80", "" },
            new[] { hud.rankList[0].name.text, hud.rankList[0].rank.text, hud.rankList[0].score.text,
                    hud.rankList[1].name.text, hud.rankList[1].rank.text, hud.rankList[1].score.text, hud.rankList[2].name.text });
        // The own row shows Lions at rank 2 with score 30, taken from m_dwMyscore and not from the
        // gang's 80.
        Assert.Equal(new[] { "Lions", "2", "30" }, new[] { hud.selfRank.name.text, hud.selfRank.rank.text, hud.selfRank.score.text });
        Assert.True(hud.gameObject.activeInHierarchy);
        // Only the two non-zero m_fightBuff entries make buff icons: 1 in first place gives food
        // level 1, and 2 in fourth place gives defend level 2. Inactive buffs are counted too.
        PVPBuff[] buffs = hud.BuffCtl.GetComponentsInChildren<PVPBuff>(true);
        Assert.Equal(new[] { "buff_food:1", "buff_defend:2" }, buffs.Select(b => b.Icon.spriteName + ":" + b.Level.text));
        // The food buff also puts up a notice bubble.
        Assert.True(UIMsgCenter.IsTextInBubble("dungeon_fightbuff_lessfood"));
        Player.Execute("click UI Root/Default/PVPImperialAGBattleUI/BuffCtl");
        // Tapping the buff bar shows one coloured line per buff in the tip, each ending in a
        // newline.
        Assert.Equal("[ffff00]Short of food:Attack -10%\n[ffff00]Fortified:Defence +20%\n", UITextTip.Instance.Text.text);

        PVPImperialRankUIView rank = MainUI.Instance.GetUIBlock("PVPImperialRankUI").GetComponent<PVPImperialRankUIView>();
        // The third Top5 row has an empty rank, name and score, so joining them gives two spaces.
        Assert.Equal(new[] { "1 Tigers 120", "2 Lions 80", "  " }, rank.Top5.Take(3).Select(r => r.Ranking.text + " " + r.Name.text + " " + r.Score.text));
        // Winner id 9 resolves to Tigers through the gang list sent on connect.
        Assert.Equal("Tigers", PVPImperialRankUIView.PVPImperial_Winer);
        Assert.Equal("2 Lions 30", rank.SelfItem.Ranking.text + " " + rank.SelfItem.Name.text + " " + rank.SelfItem.Score.text);
    }

    [Fact]
    public void J18_CountDown()
    {
        // The player is on map 102, and a countdown of type 3 with time 30 arrives on connect.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_GOLD, 100)) + ", { 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 102, 'm_adwOpenMapIDs': [ ] } }, "
            + "{ 'class': 'CMD_DUNGEON_COUNTDOWNSC', 'fields': { 'm_dwTime': 30, 'm_bType': 3 } } ] }");
        Until(() => Assets.GameLogic.GameModules.CharacterModule.CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_GOLD) == 100);
        Until(() => MainUI.Instance.GetUIBlock("CountDownUI") != null);
        // The countdown starts at 30 and is expected to read 00:00:24 after this wait, with the
        // revive reason and the quick-revive button shown.
        Player.Execute("wait 165");
        string path = "UI Root/Default/CountDownUI/";
        CountDownView view = Player.Find(path).GetComponent<CountDownView>();
        Assert.Equal(("00:00:24", "countdown_revive", true), (view.label_time.text, view.spt_reason.spriteName, view.funcQuickRevive.activeSelf));

        // Quick revive asks in a message box first. Saying yes sends a revive for the current map
        // 102 with m_bCurr 1.
        Player.Execute("click " + path + "funcQuickRevive");
        UIMsgBox box = UIMsgCenter.Instance.MessageBox;
        Assert.True(box.gameObject.activeInHierarchy);
        UICamera.Click(box.YesButton);
        CMD_DUNGEON_QUICK_REVIVECS revive = Request<CMD_DUNGEON_QUICK_REVIVECS>();
        Assert.Equal((102u, (byte)1), (revive.m_dwMapID, revive.m_bCurr));
    }

    /// <summary>
    /// Builds a room record. Each player has base id 1 and army rank 2, which the list shows as
    /// Sergeant.
    /// </summary>
    private static string Room(uint id, params string[] players)
    {
        return "{ 'm_RoomID': " + id + ", 'm_PlayerList': [ " + string.Join(", ", players.Select(p => "{ 'm_dwBaseID': 1, 'm_szName': '" + p + "', 'm_cArmyRank': 2 }")) + " ] }";
    }

    /// <summary>
    /// Wraps a room record in an update push for the same id.
    /// </summary>
    private static string Update(uint id, params string[] players)
    {
        return "{ 'class': 'CMD_ACTIVITY_UPDATE_ROOMSC', 'fields': { 'm_RoomID': " + id + ", 'm_RoomInfo': " + Room(id, players) + " } }";
    }

    /// <summary>
    /// This is static readonly rather than const because it calls MasterInfo, Room and Update.
    /// Activity 3 runs all day. Joining 11 adds Arthur and leaving drops him. Creating gives room
    /// 12 with Arthur, then Cid. Kicking leaves Arthur alone, and starting answers for 12.
    /// </summary>
    private static readonly string Rooms = "{ 'onConnect': [ " + MasterInfo((CONSTANT.Version, 40)) + @", { 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': 1, 'm_bCapacity': 10 } } ],
                  'CMD_QUERY_ACTIVITYCS': [ { 'class': 'CMD_QUERY_ACTIVITYSC', 'fields': { 'm_activityInfo': [ { 'm_BaseID': 3, 'm_dwStartTime': 51012, 'm_dwEndTime': 51014, 'm_cOpen': 1, 'm_cAllDay': 1 } ] } } ],
                  'CMD_QUERY_GET_DAILYMULTIDUNGEON_INFOCS': [ { 'class': 'CMD_QUERY_GET_DAILYMULTIDUNGEON_INFOSC', 'fields': { 'm_DungeonList': [ 20004 ], 'm_DailyCount': 196609 } } ],
                  'CMD_QUERY_GET_MULTYDUNGEON_ROOMLISTCS': [ { 'class': 'CMD_QUERY_GET_MULTYDUNGEON_ROOMLISTSC', 'fields': { 'm_RoomList': [ " + Room(11, "Bob") + @" ] } } ],
                  'CMD_ACTIVITY_JOIN_ROOMCS': [ { 'class': 'CMD_ACTIVITY_JOIN_ROOMSC', 'fields': { 'm_RoomID': 11 } }, " + Update(11, "Bob", "Arthur") + @" ],
                  'CMD_ACTIVITY_LEAVE_ROOMCS': [ { 'class': 'CMD_ACTIVITY_LEAVE_ROOMSC' }, " + Update(11, "Bob") + @" ],
                  'CMD_ACTIVITY_CREATE_ROOMCS': [ { 'class': 'CMD_ACTIVITY_CREATE_ROOMSC', 'fields': { 'm_RoomID': 12 } },
                      { 'class': 'CMD_ACTIVITY_ADD_ROOMSC', 'fields': { 'm_RoomInfo': " + Room(12, "Arthur") + " } }, " + Update(12, "Arthur", "Cid") + @" ],
                  'CMD_ACTIVITY_KICK_PLAYERCS': [ " + Update(12, "Arthur") + @" ],
                  'CMD_ACTIVITY_START_DUNGEONCS': [ { 'class': 'CMD_ACTIVITY_START_DUNGEONSC', 'fields': { 'm_RoomID': 12 } } ] }";

    /// <summary>
    /// The refusal reply for room 11, used by the paid-join test.
    /// </summary>
    private const string Refused = "{ 'class': 'CMD_ACTIVITY_JOIN_ROOMSC', 'fields': { 'm_JoinResult': 3, 'm_RoomID': 11 } }";

    [Fact]
    public void J17_MultiplayerRooms()
    {
        Boot(Rooms);
        // Activity 3's row is expected to be named Trial.
        EnterFirstActivity("Trial");
        Assert.Equal(3u, Request<CMD_QUERY_GET_DAILYMULTIDUNGEON_INFOCS>().m_ActivityID);
        string ui = "UI Root/Default/MultiplayerUIScene/", rooms = ui + "itemRoot/tGrid/";
        Until(() => Player.Find(ui + "choiseRoot/uiGrid/0") != null);
        Assert.Equal("Goblin Chief  mainui_Multiplayer_Level32", Text(ui + "choiseRoot/uiGrid/0/Name"));
        Assert.StartsWith("mainui_Multiplayer_freeNumber：[5c9920]1/3", Text(ui + "warNumber"));

        Player.Execute("click " + ui + "choiseRoot/uiGrid/0");
        // Picking the first dungeon asks for its rooms with index 0 and hides the dungeon choice.
        Assert.Equal(0u, Request<CMD_QUERY_GET_MULTYDUNGEON_ROOMLISTCS>().m_nDungeonIdx);
        Assert.False(Player.Find(ui + "choiseRoot/uiGrid/0").activeInHierarchy);
        Until(() => Player.Find(rooms + "11") != null);
        // Room 11's slot 0 holds Bob, shown as Sergeant; the empty slot 1 shows the join key.
        Assert.Equal(new[] { "Bob", "Sergeant", "mainui_Multiplayer_PointJoin" }, new[] { Text(rooms + "11/0/Info/Name"), Text(rooms + "11/0/Info/Rank"), Text(rooms + "11/1/Info/Name") });

        // Tapping the empty slot joins room 11, and the update from the script then fills the slot
        // with Arthur.
        Player.Execute("click " + rooms + "11/1");
        Assert.Equal(11u, Request<CMD_ACTIVITY_JOIN_ROOMCS>().m_RoomID);
        Until(() => Text(rooms + "11/1/Info/Name") == "Arthur");
        Player.Execute("click " + ui + "itemRoot/BtnLeave");
        Assert.Equal(11u, Request<CMD_ACTIVITY_LEAVE_ROOMCS>().m_RoomID);
        Until(() => Text(rooms + "11/1/Info/Name") == "mainui_Multiplayer_PointJoin");

        // Create sends activity 3 and dungeon index 0.
        Player.Execute("click " + ui + "itemRoot/BtnCreate");
        CMD_ACTIVITY_CREATE_ROOMCS create = Request<CMD_ACTIVITY_CREATE_ROOMCS>();
        Assert.Equal(new uint[] { 3, 0 }, new[] { create.m_ActivityID, create.m_nDungeonIdx });
        Until(() => Player.Find(rooms + "12") != null && Text(rooms + "12/1/Info/Name") == "Cid");
        // Tapping occupied slot 1 of the player's own room asks to kick; confirming sends room 12
        // and player index 1.
        Player.Execute("click " + rooms + "12/1");
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        CMD_ACTIVITY_KICK_PLAYERCS kick = Request<CMD_ACTIVITY_KICK_PLAYERCS>();
        Assert.Equal(new uint[] { 12, 1 }, new[] { kick.m_RoomID, kick.m_PlayerIndex });
        Until(() => Text(rooms + "12/1/Info/Name") == "mainui_Multiplayer_PointJoin");
        // Room 11 disappears; id 99 was never listed.
        _server.Push("[ { 'class': 'CMD_ACTIVITY_DELETE_TIMEOUT_ROOMSC', 'fields': { 'm_RoomID': [ 11, 99 ] } } ]");
        Until(() => Player.Find(rooms + "11") == null);

        // Start sends room 12. After the start reply the client asks to enter activity 3 with room
        // 12, and the screen closes.
        Player.Execute("click " + ui + "itemRoot/BtnStart");
        Assert.Equal(12u, Request<CMD_ACTIVITY_START_DUNGEONCS>().m_RoomID);
        CMD_ENTER_ACTIVITYCS enter = Request<CMD_ENTER_ACTIVITYCS>();
        Assert.Equal(new uint[] { 3, 12 }, new uint[] { enter.m_ActivityID, enter.m_RoomID });
        Until(() => Player.Find(ui) == null);
    }

    [Fact]
    public void J17_MultiplayerPaidJoinQuickJoinAndEmptiedRoom()
    {
        // Rewrites Rooms. The joins now get, in turn, a refusal, no reply, and a refusal followed
        // by an update that puts Cid and Dan in room 13. The master also gets 500 gold, the daily
        // count changes, room 13 is listed, and leaving returns m_LeaveResult 4. string.Replace
        // leaves the text as it is when nothing matches, so each search string must match Rooms
        // exactly.
        Boot(Rooms.Replace("'CMD_ACTIVITY_JOIN_ROOMCS': [ { 'class': 'CMD_ACTIVITY_JOIN_ROOMSC', 'fields': { 'm_RoomID': 11 } }, " + Update(11, "Bob", "Arthur") + " ]",
                           "'CMD_ACTIVITY_JOIN_ROOMCS': [ [ " + Refused + " ], [ ], [ " + Refused + ", " + Update(13, "Cid", "Dan") + " ] ]")
            .Replace(MasterInfo((CONSTANT.Version, 40)), MasterInfo((CONSTANT.Version, 40), (CONSTANT.LIFEATT_GOLD, 500))).Replace("196609", "196611")
            .Replace(Room(11, "Bob") + " ]", Room(11, "Bob") + ", " + Room(13, "Cid") + " ]")
            .Replace("'CMD_ACTIVITY_LEAVE_ROOMCS': [ { 'class': 'CMD_ACTIVITY_LEAVE_ROOMSC' }", "'CMD_ACTIVITY_LEAVE_ROOMCS': [ { 'class': 'CMD_ACTIVITY_LEAVE_ROOMSC', 'fields': { 'm_LeaveResult': 4 } }"));
        EnterFirstActivity("Trial");
        string ui = "UI Root/Default/MultiplayerUIScene/", rooms = ui + "itemRoot/tGrid/";
        Until(() => Player.Find(ui + "choiseRoot/uiGrid/0") != null);
        Player.Execute("click " + ui + "choiseRoot/uiGrid/0");
        Until(() => Player.Find(rooms + "13") != null);

        // Here joining first asks for confirmation. Accepting sends a join for room 11, which is
        // refused.
        Player.Execute("click " + rooms + "11/1");
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        Assert.Equal(11u, Request<CMD_ACTIVITY_JOIN_ROOMCS>().m_RoomID);
        Player.Execute("click " + ui + "itemRoot/BtnCreate");
        Until(() => Player.Find(rooms + "12/0") != null && Text(rooms + "12/1/Info/Name") == "Cid");
        // Leaving the player's own room 12, with result 4, removes the room from the list.
        Player.Execute("click " + ui + "itemRoot/BtnLeave");
        Assert.Equal(12u, Request<CMD_ACTIVITY_LEAVE_ROOMCS>().m_RoomID);
        Until(() => Player.Find(rooms + "12") == null);

        // The first quick join sends the second join, which gets no reply. Waiting on the request
        // count makes sure it went out before the next tap.
        Player.Execute("click " + ui + "itemRoot/BtnQuickJoin");
        Until(() => _server.Requests.OfType<CMD_ACTIVITY_JOIN_ROOMCS>().Count() == 2);
        // The second quick join gets the refusal plus the room 13 update, which puts Dan in slot
        // 1.
        Player.Execute("click " + ui + "itemRoot/BtnQuickJoin");
        Until(() => Text(rooms + "13/1/Info/Name") == "Dan");
        Player.Execute("click " + ui + "itemRoot/BtnClose");
        EnterFirstActivity("Trial");
        // Reopening asks for daily info again; in all there were three joins and one leave.
        Until(() => _server.Requests.OfType<CMD_QUERY_GET_DAILYMULTIDUNGEON_INFOCS>().Count() == 2);
        Assert.Equal(3, _server.Requests.OfType<CMD_ACTIVITY_JOIN_ROOMCS>().Count());
        Assert.Single(_server.Requests.OfType<CMD_ACTIVITY_LEAVE_ROOMCS>());
    }

    [Fact]
    public void J17_MultiplayerMinimiseAndClose()
    {
        Boot(Rooms);
        EnterFirstActivity("Trial");
        string ui = "UI Root/Default/MultiplayerUIScene/", rooms = ui + "itemRoot/tGrid/";
        Until(() => Player.Find(ui + "choiseRoot/uiGrid/0") != null);
        // Closing from the dungeon choice removes the whole screen.
        Player.Execute("click " + ui + "choiseRoot/BtnClose");
        Assert.Null(Player.Find(ui));

        EnterFirstActivity("Trial");
        Until(() => Player.Find(ui + "choiseRoot/uiGrid/0") != null);
        // Entering again queries the daily info anew.
        Assert.Equal(2, _server.Requests.OfType<CMD_QUERY_GET_DAILYMULTIDUNGEON_INFOCS>().Count());
        Player.Execute("click " + ui + "choiseRoot/uiGrid/0");
        Until(() => Player.Find(rooms + "11") != null);
        Player.Execute("click " + rooms + "11/1");
        Until(() => Text(rooms + "11/1/Info/Name") == "Arthur");

        // Minimising while in a room removes the screen and shows the flashing revert button.
        Player.Execute("click " + ui + "itemRoot/MiniBtn");
        Assert.Null(Player.Find(ui));
        Assert.True(MainUI.Instance.revert.activeSelf && MainUI.Instance.revert.GetComponent<RevertFlash>()._flash);
        // Reopening shows room 11 again without a new join, and the dungeon choice stays hidden.
        Player.Execute("open MultiplayerUIScene");
        Player.Execute("wait 1");
        Assert.Equal(new[] { "Bob", "Arthur" }, new[] { Text(rooms + "11/0/Info/Name"), Text(rooms + "11/1/Info/Name") });
        Assert.False(Player.Find(ui + "choiseRoot").activeSelf);
        // Closing now leaves room 11 and hides the revert button.
        Player.Execute("click " + ui + "itemRoot/BtnClose");
        Assert.Equal(11u, Request<CMD_ACTIVITY_LEAVE_ROOMCS>().m_RoomID);
        Assert.False(Player.Find(ui) != null || MainUI.Instance.revert.activeSelf);
    }
}
