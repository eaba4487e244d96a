using System.Linq;
using Assets.GameLogic.GameModules.Worldmap;
using CProto;
using UnityEngine;
using Xunit;
using Host = UnityPlayer.Player;

public class WorldMapTests : GameTest
{
    /// <summary>
    /// Prefix of the hierarchy path under which opened UI blocks are found.
    /// </summary>
    private const string Path = "UI Root/Default/";

    [Fact]
    public void J48_EliteChapter()
    {
        // The reply lists two maps, each with its own quality, avail and sweep flag. The second
        // map has avail 0 and sweep 0.
        Boot("{ 'CMD_WORLDMAP_ELITEINFOCS': [ { 'class': 'CMD_WORLDMAP_ELITEINFOSC', 'fields': { 'm_adwMapIDs': [ 20004, 20010 ], "
            + "'m_adwMonGrpIDs': [ 301, 303 ], 'm_adwQualities': [ 2, 4 ], 'm_adwAvail': [ 1, 0 ], 'm_adwSweep': [ 1, 0 ] } } ] }");
        Host.Execute("open EliteDungeonUI");
        EliteChapterView chapter = Host.Find(Path + "EliteDungeonUI").GetComponentInChildren<EliteChapterView>();
        // Waits because the chapter labels are filled only once the elite info reply arrives after
        // the open.
        Until(() => chapter.item1.label.text == "Stone Golem");
        // With only two maps in the reply, the third slot stays with an empty label.
        Assert.Equal(new[] { "Stone Golem", "Shadow Lord", "" }, new[] { chapter.item1, chapter.item2, chapter.item3 }.Select(i => i.label.text));
        Assert.Equal(Assets.GameLogic.GameDefines.QualityTextColor(4), chapter.item2.label.color);
        Assert.True(chapter.item1.bAvail);
        Assert.Equal(20010u, chapter.item2.MapId);
        // The second map has avail 0, and the test expects its texture to use the grayed shader.
        // In the same way, only the first map's sprite is active.
        Assert.Equal("DRAVEVAN/Grayed Texture (SoftClip)", chapter.tex2.material.shader.name);
        Assert.True(chapter.sprite1.gameObject.activeSelf);
        Assert.False(chapter.sprite2.gameObject.activeSelf);
    }

    [Fact]
    public void J49_PracticeModes()
    {
        Boot("{}");
        Host.Execute("open PracticeUI");
        // Waits a frame so that the mode cells exist before they are looked up.
        Host.Execute("wait 1");
        ModeCell knight = Host.Find(Path + "PracticeUI/Normal").GetComponent<ModeCell>();
        ModeCell noble = Host.Find(Path + "PracticeUI/Dream").GetComponent<ModeCell>();
        Assert.Equal(Localization.instance.Get("practice_knightMode"), knight.nameLabel.text);
        Assert.Equal(Assets.GameLogic.GameDefines.CSConfig.practiceGold1.ToString(), knight.consumeLabel.text);
        Assert.Equal(Assets.GameLogic.GameDefines.CSConfig.practiceCoin.ToString(), Host.Find(Path + "PracticeUI/Dan1/consumeLabel").GetComponent<UILabel>().text);

        Host.Execute("click " + Path + "PracticeUI/Normal");
        Practice practice = Host.Find(Path + "PracticeUI").GetComponent<Practice>();
        Assert.Equal(Practice.PracticeMode.Normal, practice.CurrentMode);
        // The selected cell shows "radio2_2". Clicking Dream then swaps the sprites, so the knight
        // cell falls back to "radio2_1".
        Assert.Equal("radio2_2", knight.bg.spriteName);
        Host.Execute("click " + Path + "PracticeUI/Dream");
        Assert.Equal(Practice.PracticeMode.Dream, practice.CurrentMode);
        Assert.Equal(("radio2_1", "radio2_2"), (knight.bg.spriteName, noble.bg.spriteName));
    }

    [Fact]
    public void WarpAndSweepAnswersDriveTheMapState()
    {
        Boot("{ 'onConnect': [ { 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 20001, 'm_adwOpenMapIDs': [ 20004 ] } } ], "
            + "'CMD_WORLDMAP_WARPCS': [ { 'class': 'CMD_WORLDMAP_WARPSC', 'fields': { 'm_dwResult': 3, 'm_dwMapID': 20010 } } ], "
            + "'CMD_WORLDMAP_AUTOBATTLECS': [ { 'class': 'CMD_WORLDMAP_AUTOBATTLESC', 'fields': { 'm_byAction': 0, 'm_byResult': 0, 'm_dwLeftSeconds': 120 } } ] }");
        WorldmapModule module = WorldmapModule.Instance;
        uint result = 0;
        // The handler only records the result code. It is removed right after, so it does not stay
        // attached to the module singleton.
        WorldmapModule.WarpHandler handler = (r, id) => result = r;
        module.warpHandle += handler;
        module.Warp(20010, 0, 0, 0);
        Until(() => result == 3);
        module.warpHandle -= handler;
        // Result 3 for the warp leaves the module at the main city 20001, where the onConnect
        // reply placed it.
        Assert.True(module.InMainCity());
        // Orders the five scene maps by id. Exactly the first two are open and only the second is
        // sweepable, which follows from main city 20001 plus open map 20004.
        Assert.Equal(new[] { (true, false), (true, true), (false, false), (false, false), (false, false) }, module.SceneMaps.OrderBy(m => m.Id).Select(m => (m.Open, m.Sweepable)));

        module.AutoBattle(20004, 0, 6);
        Until(() => module.IsAutoBattle);
        CMD_WORLDMAP_AUTOBATTLECS sent = _server.Requests.OfType<CMD_WORLDMAP_AUTOBATTLECS>().Single();
        // The request carries the map id, action 0 and a repeat count of 6, exactly as passed to
        // AutoBattle.
        Assert.Equal((20004u, (byte)0, (ushort)6), (sent.m_dwMapID, sent.m_byAction, sent.m_wRepeat));
        // The reply reported 120 seconds left, and the range allows for one second passing before
        // the check.
        Assert.InRange(module.GetCostTime(), 119, 120);
        // Resets the flag so that the singleton does not carry auto-battle state into later tests.
        module.IsAutoBattle = false;
    }

    [Fact]
    public void J47_BossAdvice()
    {
        Boot("{ 'onConnect': [ { 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 102, 'm_adwOpenMapIDs': [ ] } } ], "
            + "'CMD_WORLDMAP_WARPCS': [ { 'class': 'CMD_WORLDMAP_WARPSC', 'fields': { 'm_dwResult': 0, 'm_dwMapID': 20001 } } ] }");
        // Waits for the onConnect reply to set the current map to 102 before the advice UI is
        // opened, because the advice texts depend on the current map.
        Until(() => WorldmapModule.Instance.CurrentMap != null && WorldmapModule.Instance.CurrentMap.Id == 102);
        Host.Execute("open RecommendBossUI");
        Host.Execute("wait 1");
        RecommendBossUIView view = RecommendBossUIView.Instance;
        Assert.Equal(("Practice the counter drill", "Light the defence stars", "The Swamp Witch poisons the front row"),
            (view.PracticeLabel.text, view.TacticeLabel.text, view.BossTips.text));

        // The warp button sends a warp to the main city 20001 and closes the advice block. The
        // scripted reply with result 0 then moves the module into the main city.
        Host.Execute("click " + Path + "RecommendBossUI/WarpBtn");
        Until(() => _server.Requests.OfType<CMD_WORLDMAP_WARPCS>().Any());
        Assert.Equal(20001u, _server.Requests.OfType<CMD_WORLDMAP_WARPCS>().Single().m_dwMapID);
        Assert.False(MainUI.Instance.GetUIBlock("RecommendBossUI").Opened);
        Until(() => WorldmapModule.Instance.InMainCity());
    }

    [Fact]
    public void J46_WorldMapTravel()
    {
        // MasterInfo builds a master player attribute message from (attribute, value) pairs. It is
        // sent on connect together with the world map info and a warp reply.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.Version, 12), (CONSTANT.OBJNPC, 40)) + ", { 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 20001, "
            + "'m_adwOpenMapIDs': [ 20004 ] } }, { 'class': 'CMD_WORLDMAP_WARPSC', 'fields': { 'm_dwMapID': 20001 } } ], "
            + "'CMD_WORLDMAP_WARPCS': [ { 'class': 'CMD_WORLDMAP_WARPSC', 'fields': { 'm_dwResult': 0, 'm_dwMapID': 20004 } } ] }");
        WarpCity city = Host.Find("UI Root/MainButtons/BibleUI").GetComponent<WarpCity>();
        // Waits for both the map info and the attribute reply, because the city button and the NPC
        // attribute update separately.
        Until(() => city.background.spriteName == "main_bible" && Assets.GameLogic.GameModules.CharacterModule.CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.OBJNPC) == 40);
        Assert.False(city.label.enabled);
        Host.Execute("open WorldMap");
        Host.Execute("wait 1");
        WorldMapView view = WorldMapView.Instance;
        Assert.Equal("newMapGray", view.NewMapPic.spriteName);
        // Only 20004 is open, and the second tile is expected to be drawn gray.
        Assert.Equal(Color.gray, Host.Find(Path + "WorldMap/MapTiles2").renderer.material.color);

        Host.Execute("click " + Path + "WorldMap/MapTiles1");
        // The tips panel may show above or below the tile, so whichever one is active is read.
        WorldMapTips tips = view.tipsUp.activeSelf ? view.tipsUp.GetComponent<WorldMapTips>() : view.tipsDown.GetComponent<WorldMapTips>();
        Assert.Equal("Misty Forest", tips.nameLabel.text);
        Host.Execute("click " + Path + "WorldMap/EnterBtn");
        Until(() => _server.Requests.OfType<CMD_WORLDMAP_WARPCS>().Any());
        Assert.Equal(20004u, _server.Requests.OfType<CMD_WORLDMAP_WARPCS>().Single().m_dwMapID);
        // Once the warp reply for 20004 arrives, the map view closes and the city button switches
        // to the warp-back sprite with its label enabled.
        Until(() => !view.Opened());
        Assert.Equal(20004u, WorldmapModule.Instance.CurrentMap.Id);
        Until(() => city.background.spriteName == "btn_warpcity");
        Assert.Equal(("mainui_warpcity", true), (city.label.text, city.label.enabled));
        Host.Execute("click UI Root/MainButtons/BibleUI");
        // Clicking the city button again issues a second warp request. The predicate skips the
        // earlier request for 20004, so the one checked targets the main city.
        Assert.Equal(20001u, Request<CMD_WORLDMAP_WARPCS>(r => r.m_dwMapID != 20004).m_dwMapID);
    }

    [Fact]
    public void J59_WorldMapSweep()
    {
        // The AUTOBATTLECS value is a list of seven inner lists. Only two of them are non-empty:
        // one reply with action 0 and 120 seconds left, and one reply with action 1.
        Boot("{ 'onConnect': [ { 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 20001, 'm_adwOpenMapIDs': [ 20004 ] } }, "
            + "{ 'class': 'CMD_WORLDMAP_WARPSC', 'fields': { 'm_dwMapID': 20001 } }, " + MasterInfo((CONSTANT.Version, 12), (CONSTANT.OBJNPC, 40), (CONSTANT.LIFEATT_GOLD, 100)) + " ], 'CMD_WORLDMAP_AUTOBATTLECS': [ [ ], [ ], "
            + "[ { 'class': 'CMD_WORLDMAP_AUTOBATTLESC', 'fields': { 'm_byAction': 0, 'm_dwLeftSeconds': 120 } } ], [ ], [ ], [ { 'class': 'CMD_WORLDMAP_AUTOBATTLESC', 'fields': { 'm_byAction': 1 } } ], [ ] ] }");
        // Waits for the gold attribute and for 20004 to be marked sweepable, because the sweep
        // panel needs both.
        Until(() => Assets.GameLogic.GameModules.CharacterModule.CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_GOLD) == 100
            && WorldmapModule.Instance.SceneMaps.Any(m => m.Id == 20004 && m.Sweepable));
        Host.Execute("open WorldMap");
        Host.Execute("wait 1");
        WorldMapView view = WorldMapView.Instance;
        Host.Execute("click " + Path + "WorldMap/MapTiles1");
        // Like the tips, the sweep button exists above and below the tile, and only the active one
        // is clicked.
        Host.Execute("click " + Path + "WorldMap/" + (view.AutoDoAllUpBtn.activeSelf ? "AutoDoAllUpBtn" : "AutoDoAllDownBtn"));
        string panel = Path + "WorldMap/AutoDoAll/";
        Assert.True(view.AutoDoAll.activeSelf);
        Host.Execute("wait 1");
        Host.Execute("click " + panel + "checkBoxControl/checkBox3");
        Host.Execute("click " + panel + "StartBtn");
        // Starting with the third checkbox raises the strength hint. Answering No must not send a
        // start request; the Single check at the end confirms this.
        Assert.Equal("autobattle_hintstrength", UIMsgCenter.Instance.MessageBox.MessageLabel.text);
        UICamera.Click(UIMsgCenter.Instance.MessageBox.NoButton);
        Host.Execute("click " + panel + "checkBoxControl/checkBox2");
        Host.Execute("click " + panel + "StartBtn");
        // With the second checkbox, the start request carries map 20004 and a repeat count of 6.
        CMD_WORLDMAP_AUTOBATTLECS start = Request<CMD_WORLDMAP_AUTOBATTLECS>(r => r.m_byAction == 0);
        Assert.Equal((20004u, (ushort)6), (start.m_dwMapID, start.m_wRepeat));
        // The 120 seconds left in the reply show as "02:00".
        Until(() => view.AutoDoAll.GetComponent<AutoBattle>().timeLabel.text == "02:00");

        Host.Execute("click " + panel + "AccelerateBtn");
        Assert.Equal("autobattle_notifyusemoney 2", UIMsgCenter.Instance.MessageBox.MessageLabel.text);
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        // Confirming the accelerate message sends action 4. Gain and Finish then send actions 2
        // and 1, and the action 1 reply ends auto-battle.
        Request<CMD_WORLDMAP_AUTOBATTLECS>(r => r.m_byAction == 4);
        Host.Execute("click " + panel + "GainBtn");
        Request<CMD_WORLDMAP_AUTOBATTLECS>(r => r.m_byAction == 2);
        Host.Execute("click " + panel + "FinishBtn");
        Request<CMD_WORLDMAP_AUTOBATTLECS>(r => r.m_byAction == 1);
        Until(() => !WorldmapModule.Instance.IsAutoBattle);
        Host.Execute("click " + panel + "EndBtn");
        // After auto-battle ends, End sends action 5 for the same map.
        Assert.Equal(20004u, Request<CMD_WORLDMAP_AUTOBATTLECS>(r => r.m_byAction == 5).m_dwMapID);
        Assert.Single(_server.Requests.OfType<CMD_WORLDMAP_AUTOBATTLECS>(), r => r.m_byAction == 0);
        // Closing hides the sweep panel and brings the Enter button back.
        Host.Execute("click " + panel + "CloseBtn");
        Assert.False(view.AutoDoAll.activeSelf);
        Assert.True(view.EnterBtn.gameObject.activeSelf);
    }
}
