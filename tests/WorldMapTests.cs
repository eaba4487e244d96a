using System;
using System.Linq;
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.Worldmap;
using CProto;
using GameServerStandIn;
using UnityEngine;
using Newtonsoft.Json;
using Xunit;
using Host = UnityPlayer.Player;

public class WorldMapTests : IDisposable
{
    private const string Path = "UI Root/Default/";

    private StandInServer _server;

    private void Start(string replies)
    {
        EngineLoop.Reset();
        _server = new StandInServer(0, "{ " + replies + " }", null);
        _server.Start();
        Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Port = _server.Port;
        Host.Boot();
    }

    public void Dispose()
    {
        PlaceholderPrefab.Built -= ShapePractice;
        PlaceholderPrefab.Built -= ShapeWorldMap;
        GameOnlineManager.MainConnection.Close();
        EngineLoop.Reset();
        _server.Dispose();
    }

    private static void Frames(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            System.Threading.Thread.Sleep(10);
            EngineLoop.Frame();
        }
        Assert.True(done());
    }

    [Fact]
    public void J48_EliteChapter()
    {
        Start("'CMD_WORLDMAP_ELITEINFOCS': [ { 'class': 'CMD_WORLDMAP_ELITEINFOSC', 'fields': { 'm_adwMapIDs': [ 20004, 20010 ], "
            + "'m_adwMonGrpIDs': [ 301, 303 ], 'm_adwQualities': [ 2, 4 ], 'm_adwAvail': [ 1, 0 ], 'm_adwSweep': [ 1, 0 ] } } ]");
        Host.Execute("open EliteDungeonUI");
        EliteChapterView chapter = Host.Find(Path + "EliteDungeonUI").GetComponentInChildren<EliteChapterView>();
        Frames(() => chapter.item1.label.text == "Stone Golem");
        Assert.Equal(new[] { "Stone Golem", "Shadow Lord", "" }, new[] { chapter.item1, chapter.item2, chapter.item3 }.Select(i => i.label.text));
        Assert.Equal(Assets.GameLogic.GameDefines.QualityTextColor(4), chapter.item2.label.color);
        Assert.True(chapter.item1.bAvail);
        Assert.Equal(20010u, chapter.item2.MapId);
        Assert.Equal("DRAVEVAN/Grayed Texture (SoftClip)", chapter.tex2.material.shader.name);
        Assert.True(chapter.sprite1.gameObject.activeSelf);
        Assert.False(chapter.sprite2.gameObject.activeSelf);
    }

    private static void ShapePractice(GameObject root)
    {
        if (root.GetComponent<Practice>() == null)
        {
            return;
        }
        foreach (Practice.PracticeMode mode in Enum.GetValues(typeof(Practice.PracticeMode)))
        {
            GameObject go = new GameObject(mode.ToString());
            go.transform.parent = root.transform;
            ModeCell cell = go.AddComponent<ModeCell>();
            cell.practiceMode = mode;
            cell.managerTarget = root;
            cell.bg = go.AddComponent<UISlicedSprite>();
            cell.nameLabel = new GameObject("nameLabel").AddComponent<UILabel>();
            cell.nameLabel.transform.parent = go.transform;
            cell.consumeLabel = new GameObject("consumeLabel").AddComponent<UILabel>();
            cell.consumeLabel.transform.parent = go.transform;
        }
    }

    [Fact]
    public void J49_PracticeModes()
    {
        PlaceholderPrefab.Built += ShapePractice;
        Start("");
        Host.Execute("open PracticeUI");
        EngineLoop.Frames(2);
        ModeCell knight = Host.Find(Path + "PracticeUI/Normal").GetComponent<ModeCell>();
        ModeCell noble = Host.Find(Path + "PracticeUI/Dream").GetComponent<ModeCell>();
        Assert.Equal(Localization.instance.Get("practice_knightMode"), knight.nameLabel.text);
        Assert.Equal(Assets.GameLogic.GameDefines.CSConfig.practiceGold1.ToString(), knight.consumeLabel.text);
        Assert.Equal(Assets.GameLogic.GameDefines.CSConfig.practiceCoin.ToString(), Host.Find(Path + "PracticeUI/Dan1/consumeLabel").GetComponent<UILabel>().text);

        Host.Execute("click " + Path + "PracticeUI/Normal");
        Practice practice = Host.Find(Path + "PracticeUI").GetComponent<Practice>();
        Assert.Equal(Practice.PracticeMode.Normal, practice.CurrentMode);
        Assert.Equal("radio2_2", knight.bg.spriteName);
        Host.Execute("click " + Path + "PracticeUI/Dream");
        Assert.Equal(Practice.PracticeMode.Dream, practice.CurrentMode);
        Assert.Equal(("radio2_1", "radio2_2"), (knight.bg.spriteName, noble.bg.spriteName));
    }

    [Fact]
    public void WarpAndSweepAnswersDriveTheMapState()
    {
        Start("'onConnect': [ { 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 20001, 'm_adwOpenMapIDs': [ 20004 ] } } ], "
            + "'CMD_WORLDMAP_WARPCS': [ { 'class': 'CMD_WORLDMAP_WARPSC', 'fields': { 'm_dwResult': 3, 'm_dwMapID': 20010 } } ], "
            + "'CMD_WORLDMAP_AUTOBATTLECS': [ { 'class': 'CMD_WORLDMAP_AUTOBATTLESC', 'fields': { 'm_byAction': 0, 'm_byResult': 0, 'm_dwLeftSeconds': 120 } } ]");
        WorldmapModule module = WorldmapModule.Instance;
        Frames(() => module.InMainCity());
        Assert.Equal(new[] { (true, false), (true, true), (false, false) }, module.SceneMaps.OrderBy(m => m.Id).Select(m => (m.Open, m.Sweepable)));
        uint result = 0;
        WorldmapModule.WarpHandler handler = (r, id) => result = r;
        module.warpHandle += handler;
        module.Warp(20010, 0, 0, 0);
        Frames(() => result == 3);
        module.warpHandle -= handler;
        Assert.True(module.InMainCity());

        module.AutoBattle(20004, 0, 6);
        Frames(() => module.IsAutoBattle);
        CMD_WORLDMAP_AUTOBATTLECS sent = _server.Requests.OfType<CMD_WORLDMAP_AUTOBATTLECS>().Single();
        Assert.Equal((20004u, (byte)0, (ushort)6), (sent.m_dwMapID, sent.m_byAction, sent.m_wRepeat));
        Assert.InRange(module.GetCostTime(), 119, 120);
        module.IsAutoBattle = false;
    }

    [Fact]
    public void J47_BossAdvice()
    {
        Start("'onConnect': [ { 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 102, 'm_adwOpenMapIDs': [ ] } } ], "
            + "'CMD_WORLDMAP_WARPCS': [ { 'class': 'CMD_WORLDMAP_WARPSC', 'fields': { 'm_dwResult': 0, 'm_dwMapID': 20001 } } ]");
        Frames(() => WorldmapModule.Instance.CurrentMap != null && WorldmapModule.Instance.CurrentMap.Id == 102);
        Host.Execute("open RecommendBossUI");
        RecommendBossUIView view = RecommendBossUIView.Instance;
        Assert.Equal(("Practice the counter drill", "Light the defence stars", "The Swamp Witch poisons the front row"),
            (view.PracticeLabel.text, view.TacticeLabel.text, view.BossTips.text));

        Host.Execute("click " + Path + "RecommendBossUI/WarpBtn");
        Frames(() => _server.Requests.OfType<CMD_WORLDMAP_WARPCS>().Any());
        Assert.Equal(20001u, _server.Requests.OfType<CMD_WORLDMAP_WARPCS>().Single().m_dwMapID);
        Assert.False(MainUI.Instance.GetUIBlock("RecommendBossUI").Opened);
        Frames(() => WorldmapModule.Instance.InMainCity());
    }

    private static string MasterInfo()
    {
        uint[] attr = new uint[(int)CONSTANT.LIFEATT_COUNT];
        attr[(int)CONSTANT.Version] = 12;
        attr[(int)CONSTANT.OBJNPC] = 40;
        return "{ 'class': 'CMD_MASTER_INFOSC', 'fields': { 'm_stRole': { 'm_dwRoleID': 7, 'm_dwBaseID': 1, 'm_szName': 'Arthur', 'm_adwAttr': "
            + JsonConvert.SerializeObject(attr) + " } } }";
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    private static void ShapeWorldMap(GameObject root)
    {
        WorldMapView view = root.GetComponent<WorldMapView>();
        if (view == null)
        {
            return;
        }
        for (int i = 0; i < view.OldObjt.Length; i++)
        {
            view.OldObjt[i] = Child(root, "Old" + i);
        }
        for (int i = 0; i < view.NewObjt.Length; i++)
        {
            view.NewObjt[i] = Child(root, "New" + i);
        }
        int[] ids = { 0, 20004, 20010 };
        for (int i = 0; i < view.MapTiles.Length; i++)
        {
            if (i < ids.Length)
            {
                view.MapTiles[i].mapID = ids[i];
                view.MapTiles[i].managerTarget = root;
                view.MapTiles[i].gameObject.AddComponent<MeshRenderer>();
                view.MapTiles[i].name = "MapTile" + ids[i];
            }
            else
            {
                UnityEngine.Object.DestroyImmediate(view.MapTiles[i].gameObject);
                view.MapTiles[i] = null;
            }
        }
        view.blackHole.AddComponent<EliteCopyTile>();
        foreach (GameObject tips in new[] { view.tipsUp, view.tipsDown })
        {
            WorldMapTips t = tips.AddComponent<WorldMapTips>();
            t.nameLabel = Child(tips, "nameLabel").AddComponent<UILabel>();
            t.describeLabel = Child(tips, "describeLabel").AddComponent<UILabel>();
            tips.AddComponent<BoxCollider>();
        }
        AutoBattle auto = view.AutoDoAll.AddComponent<AutoBattle>();
        auto.mapLabel = Child(view.AutoDoAll, "mapLabel").AddComponent<UILabel>();
        auto.bagLabel = Child(view.AutoDoAll, "bagLabel").AddComponent<UILabel>();
        auto.timeLabel = Child(view.AutoDoAll, "timeLabel").AddComponent<UILabel>();
        auto.headSprite = Child(view.AutoDoAll, "headSprite").AddComponent<UISprite>();
        foreach (GameObject ship in new[] { view.AirShipMap, view.AirShipMapOld })
        {
            TweenPosition move = ship.AddComponent<TweenPosition>();
            move.eventReceiver = root;
            move.callWhenFinished = "RefreshAirShipState";
            ship.AddComponent<TweenScale>();
            ship.AddComponent<Animation>();
        }
        view.CameraTW.eventReceiver = root;
        view.CameraTW.callWhenFinished = "RefreshAnimation";
    }

    [Fact]
    public void J46_WorldMapTravel()
    {
        PlaceholderPrefab.Built += ShapeWorldMap;
        Start("'onConnect': [ " + MasterInfo() + ", { 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 20001, "
            + "'m_adwOpenMapIDs': [ 20004 ] } } ], "
            + "'CMD_WORLDMAP_WARPCS': [ { 'class': 'CMD_WORLDMAP_WARPSC', 'fields': { 'm_dwResult': 0, 'm_dwMapID': 20004 } } ]");
        Frames(() => WorldmapModule.Instance.CurrentMap != null && Assets.GameLogic.GameModules.CharacterModule.CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.OBJNPC) == 40);
        Host.Execute("open WorldMap");
        EngineLoop.Frames(2);
        WorldMapView view = WorldMapView.Instance;
        Assert.Equal("newMapGray", view.NewMapPic.spriteName);
        Assert.Equal(Color.gray, Host.Find(Path + "WorldMap/MapTile20010").renderer.material.color);

        Host.Execute("click " + Path + "WorldMap/MapTile20004");
        WorldMapTips tips = view.tipsUp.activeSelf ? view.tipsUp.GetComponent<WorldMapTips>() : view.tipsDown.GetComponent<WorldMapTips>();
        Assert.Equal("Misty Forest", tips.nameLabel.text);
        Host.Execute("click " + Path + "WorldMap/EnterBtn");
        Frames(() => _server.Requests.OfType<CMD_WORLDMAP_WARPCS>().Any());
        Assert.Equal(20004u, _server.Requests.OfType<CMD_WORLDMAP_WARPCS>().Single().m_dwMapID);
        Frames(() => !view.Opened());
        Assert.Equal(20004u, WorldmapModule.Instance.CurrentMap.Id);
    }
}
