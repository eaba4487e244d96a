/*
 * Drives the world map screen. When its UI block opens, it indexes the scene's map tiles by id and
 * copies the module's scene maps into a lookup. It then chooses the PVP display, the imperial PVP
 * display, or the old or new map layout, based on the player's current map and the module's hint
 * reason. Selecting a tile goes through RefreshSelectMapInfo, which marks the tile, fills the
 * upper or lower tip panel and places the auto-battle buttons. While the auto-battle panel is
 * open, WorldmapModule events are wired to the AutoBattle component. Closing unwires those
 * handlers, resets tiles and clears the module's PVP flags.
 */
using System;
using System.Runtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Core;
using Assets.Core.Helper;
using Assets.Core.DataManager;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.EquipModule;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.GameSettingModule;
using Assets.GameLogic.GameModules.QuestModule;
using Assets.GameLogic.GameModules.TeachingModule;
public class WorldMapView : MonoBehaviour {
    /// <summary>
    /// Stamina threshold for the third auto-battle option, which repeats 12 times. It keeps the
    /// same rate as the other options: 1 run needs 5, 6 runs need 30, and 12 runs need this 60.
    /// </summary>
    public const int Ratio = 60;
    /// <summary>
    /// Assigned in Awake. OpenAutoDoAll and ResetAutoBattlePosition read state back through this
    /// reference instead of through this.
    /// </summary>
    public static WorldMapView Instance;
    public GameObject AirShipMap;
    public GameObject AirShipMapOld;
    public GameObject AirShipMapNew;
    public Camera CameraMap;
    public BoxCollider MsgBtnClose;
    public BoxCollider EnterBtn;
    public GameObject PVPQueryBtn;
    public GameObject PVPStateTips;
    public UILabel StateTipLabel;
    private List<WMDragCamera> _allGB;
    /// <summary>
    /// Static fields are initialized before any instance exists, so _mapTileCount is already 54
    /// here and both arrays get 55 slots. InitialObject walks indices 0 through 54 and treats slot
    /// 0 as the main city whenever the module reports one.
    /// </summary>
    public WorldMapTile[] MapTiles = new WorldMapTile[_mapTileCount + 1];
    public MeshCollider[] MeshGroup = new MeshCollider[_mapTileCount + 1];
    /// <summary>
    /// Objects that belong only to the old layout (OldObjt) or only to the new layout (NewObjt).
    /// SwitchMap and the PVP initializers always set the two groups to opposite states.
    /// DisableAllMap walks both arrays without null checks, so every slot must be assigned.
    /// </summary>
    public GameObject[] OldObjt = new GameObject[30];
    public GameObject[] NewObjt = new GameObject[12];
    private static uint _mapTileCount = 54;
    private SceneMap[] _tempArray;
    private int _mainCityCount;
    private uint _mainCityID;
    private DataManager<PVPImperialMapInfoData> _pvpImperialData = new DataManager<PVPImperialMapInfoData>();
    private List<MeshCollider> _meshGroup = new List<MeshCollider>();
    /// <summary>
    /// Scene map data keyed by map id, rebuilt on each opening by IntialMapDataManage. Lock, fly,
    /// tip and sweepable checks index it with tile ids, so a tile id missing here throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<uint, SceneMap> _mapDict = new Dictionary<uint, SceneMap>();
    /// <summary>
    /// Kept across openings so RefreshPlayerProperty can tell whether the player changed map and,
    /// if so, clear the flags on the previous tile.
    /// </summary>
    private SceneMap _oldPlayerScene;
    private SceneMap _playerScene;
    private string _preMapTile = "MapTile";
    /// <summary>
    /// Tile lookup filled by InitialObject. The tile in slot 0 is stored under the module's
    /// MainCity id rather than under its own mapID.
    /// </summary>
    private Dictionary<uint, WorldMapTile> _allObjectDict = new Dictionary<uint, WorldMapTile>();
    private WorldMapTile _oldSelectedMapTile;
    public WorldMapTile _currentSelectedMapTile;
    private WorldMapTile _currentPlayerTile;
    private GameObject _player;
    public GameObject questionShow;
    public GameObject eliteQuestionShow;
    public GameObject blackHole;
    public GameObject CamerablackHold;
    /// <summary>
    /// Name and description text shown in the tip panel when a tile is selected in imperial PVP
    /// mode, in place of _mapDict entries.
    /// </summary>
    public static string ImperialTip1 = string.Empty;
    public static string ImperialTip2 = string.Empty;
    public GameObject AutoDoAll;
    public GameObject AnchorBottomRight;
    public GameObject ShowLoading;
    public GameObject ShowLoadingPrefab;
    public AutoBattle.AutoBattleState currentState = AutoBattle.AutoBattleState.OnStart;
    /// <summary>
    /// Set to 1 by OnAutoDoAll when the assemble prompt targets the selected map, and incremented
    /// by SetTeach. Exposed read-only through AssembleCount.
    /// </summary>
    private int _assembleCount = 0;
    public GameObject AutoDoAllUpBtn;
    public GameObject AutoDoAllDownBtn;
    public CheckBoxControl checkBoxControl;
    private bool _upOpen;
    /// <summary>
    /// Records which message box AutoBattleAccelerate opened: true for the spend-gold confirmation,
    /// false for the not-enough-money box. OnMsgBoxResult reads it and always clears it.
    /// </summary>
    private bool _isUseGold = false;
    /// <summary>
    /// When false, AutoBattleAccelerate sends the request without asking. It is persisted to
    /// GameSettingModule.WorldMapHint and reloaded by OnAutoDoAll, OnAutoDoElite and
    /// OnClickEliteTitle.
    /// </summary>
    private bool _isHint = true;
    public bool isElite = false;
    public List<int> eliteCopyList = null;
    public short currentChapterId = -1;
    /// <summary>
    /// Tile id read by SelectMapTile. Outside PVP, 0 means nothing was picked and the main city is
    /// selected instead.
    /// </summary>
    public uint mapID = 0;
    private bool _isTeach = false;
    private bool _isPVP = false;
    private bool _isPVPImperial = false;
    public GameObject CompeteBox;
    public TweenPosition PlayerTW;
    public TweenScale PlayerScale;
    public Animation PlayerAM;
    public TweenPosition CameraTW;
    private GameObject msg;
    private GameObject msgLabel;
    private GameObject msgBtnOk;
    private GameObject msgBtnClose;
    public Material askMaterial;
    public GameObject tipsUp;
    public GameObject tipsDown;
    private AutoBattle _autoBattle;
    private int _bagCount;
    private int _emptyCount;
    /// <summary>
    /// Tracks which layout SwitchMap last showed. RefreshMaterialMap uses it to decide whether a
    /// material map's marker belongs on the visible layout.
    /// </summary>
    private bool _isOldMap = true;

    /// <summary>
    /// Mirrors _isOldMap as a MapRegional value. Backed by _getmapver, which starts as oldmap and
    /// is updated only in SwitchMap.
    /// </summary>
    public MapRegional getmapver {
        get {
            return this._getmapver;
        }
    }

    public Dictionary<uint, SceneMap> MapDict {
        get {
            return this._mapDict;
        }
    }

    public bool IsPVP {
        get {
            return this._isPVP;
        }
    }
    public bool IsPVPImperial {
        get {
            return this._isPVPImperial;
        }
    }
    public int AssembleCount {
        get {
            return this._assembleCount;
        }
    }
    public bool IsTeach {
        get {
            return this._isTeach;
        }
        set {
            this._isTeach = value;
        }
    }
    public bool Hint {
        set {
            this._isHint = value;
        }
    }

    private void Start() {
        // Sets the PVP state label to a fixed scale of 18 x 18.
        StateTipLabel.transform.localScale = new Vector3(18, 18, 1);
    }
    private void Awake() {
        // Publishes the instance first, because later code reaches this view through Instance. The
        // view then hides PVE elements, both layout switch buttons and every layout object before
        // any opening, and loads the imperial PVP table that InitialPVPImperial and the close path
        // read.
        WorldMapView.Instance = this;
        DisablePVE(false);
        NewBtn.SetActiveRecursively(false);
        OldBtn.SetActiveRecursively(false);
        DisableAllMap();
        _pvpImperialData.Load("Data/PVPImperialMapInfoData");
    }
    public int EmptyBagCount() {
        // Caches the bag's empty slot count in _emptyCount as a side effect. OnEnterMap passes the
        // result to the selected tile.
        _emptyCount = Assets.Core.Module<ItemBag>.Instance.Container.GetEmptyCount();
        return _emptyCount;
    }

    public void InitialTips() {
        DisplayTips(false, false);
    }

    public void InitialAutoDoAll() {
        // Hides the auto-battle panel and copies the module's running flag into the component, so
        // reopening the map reflects a sweep already in progress.
        AutoDoAll.SetActiveRecursively(false);
        _autoBattle = AutoDoAll.GetComponent<AutoBattle>();
        _autoBattle.IsRuning = Assets.Core.Module<WorldmapModule>.Instance.IsAutoBattle;
    }

    private void InitialSubSystem() {
        // Resets per-opening UI: the teaching flag, the PVP widgets, the auto-battle panel, both
        // quest markers and both tip panels. OnUIToggle runs it before any tile is indexed.
        _isTeach = false;
        PVPQueryBtn.SetActiveRecursively(false);
        PVPStateTips.SetActiveRecursively(false);
        CompeteBox.SetActiveRecursively(false);
        InitialAutoDoAll();
        InitialQuestion();
        InitialTips();
    }

    private void InitialObject() {
        // Drops the previous selection and rebuilds the tile index from MapTiles. Dictionary.Add
        // throws if two tiles share a key, including a tile whose mapID equals the main city id.
        _currentSelectedMapTile = null;
        _oldSelectedMapTile = null;
        _allObjectDict.Clear();
        for (uint i = 0; i <= _mapTileCount; i++) {
            if (MapTiles[i] != null) {
                // Slot 0 is keyed by the main city id only when the module has a main city;
                // otherwise it falls through and is keyed by its own mapID like any other slot.
                if (i == 0 && Assets.Core.Module<WorldmapModule>.Instance.MainCity != null) {
                    _mainCityID = Assets.Core.Module<WorldmapModule>.Instance.MainCity.Id;
                    _allObjectDict.Add(_mainCityID, MapTiles[i]);
                } else {
                    _allObjectDict.Add((uint)MapTiles[i].mapID, MapTiles[i]);
                }
            } else {
                // Empty slots are only logged and skipped, so _allObjectDict can hold fewer than
                // 55 tiles.
                Debug.Log("eachmap is null");
            }
        }
    }

    public void SetBlackholeEffShow(bool bShow) {
        // Does nothing while this view's GameObject is inactive. The child search includes
        // inactive objects, so an effect hidden earlier can be shown again.
        if (this.gameObject.active) {
            Transform blackhole = DRAVEVANHelper.GetChildRecursivelyIncludeInActive(this.gameObject, "blackhold");
            if (blackhole) {
                blackhole.gameObject.SetActiveRecursively(bShow);
            }
        }
    }

    private void DisableAllMap() {
        // Deactivates every layout object from both arrays, leaving neither map layout visible
        // until SwitchMap or a PVP initializer runs.
        foreach (GameObject item in OldObjt) {
            item.SetActiveRecursively(false);
        }
        foreach (GameObject item in NewObjt) {
            item.SetActiveRecursively(false);
        }
    }

    private void CheckAssembleNaving() {
        // Moves the Naving flag into NavingToMap when the map opens. CheckOpenAssembleUI later
        // consumes NavingToMap when the map closes.
        if (Assets.Core.Module<EquipManager>.Instance.Naving) {
            Assets.Core.Module<EquipManager>.Instance.NavingToMap = true;
            Assets.Core.Module<EquipManager>.Instance.Naving = false;
        }
    }
    private void CheckOpenAssembleUI() {
        // Reopens the equipment assemble block after the map closes, but only if navigation was
        // pending and the player is in the main city.
        if (Assets.Core.Module<EquipManager>.Instance.NavingToMap && Assets.Core.Module<WorldmapModule>.Instance.InMainCity()) {
            MainUI.Instance.ShowUIBlock("EquipAssemble", true);
        }
    }

    private void SwitchShowLoading(bool isShow) {
        if (isShow) {
            // Adds a loading indicator as a child, pushed to z -650 so it sits in front of the
            // map.
            GameObject Showloading = NGUITools.AddChild(ShowLoading.gameObject, ShowLoadingPrefab);
            Showloading.transform.localPosition = new Vector3(0, 0, -650);
        } else {
            // Children are removed last to first with DestroyImmediate because Unity's Destroy is
            // deferred to the end of the frame. With Destroy, childCount would not drop inside
            // this loop and the loop would never end.
            while (ShowLoading.transform.childCount > 0) {
                GameObject ChildObj = ShowLoading.transform.GetChild(ShowLoading.transform.childCount - 1).gameObject;
                GameObject.DestroyImmediate(ChildObj);
            }
        }
    }
    private IEnumerator OnUIToggle(UIBlock ui) {
        // One coroutine handles both transitions. Opening indexes tiles and map data and then lets
        // JudgeOldOrNew pick the layout. Closing tears down whichever mode was active and resets
        // the module's PVP flags.
        if (ui.Opened) {
            Player master = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
            int level = (int)master.GetAttribute(CProto.CONSTANT.Version);
            // A value above 67 lights the new-map picture and arrow; 68 or more qualifies, 67 does
            // not. OpenNewmap uses the same threshold to allow the switch.
            if (level > 67) {
                NewMapPic.spriteName = "newMap";
                NewArrow.enabled = true;
            } else {
                NewMapPic.spriteName = "newMapGray";
                NewArrow.enabled = false;
            }
            // The loading indicator added here is removed by SwitchShowLoading(false), either in
            // SwitchMap or in the PVP branches of JudgeOldOrNew.
            SwitchShowLoading(true);
            CheckAssembleNaving();
            SpyBehavior.PostBehavior("WorldMapOpen", "", "");
            // The PVP flags are copied from the module before InitialSubSystem and JudgeOldOrNew
            // read them. The close branch relies on these copies after the module flags are
            // cleared.
            _isPVP = Assets.Core.Module<WorldmapModule>.Instance.InPVP;
            _isPVPImperial = Assets.Core.Module<WorldmapModule>.Instance.InPVPImperial;
            SetBlackholeEffShow(false);
            Debug.Log("开始刷新状态");
            InitialSubSystem();
            // Tiles are indexed before map data is loaded and the layout is judged. Every later
            // lookup into _allObjectDict depends on this index.
            yield return StartCoroutine("InitialObject");
            //以下流程应该放置于玩家数据加载后才能初始化
            IntialMapDataManage();//初始化所有地图信息
            // Raises the module's world map event with false on open and true on close.
            Assets.Core.Module<WorldmapModule>.Instance.FireWorldMapOpenEvent(false);
            JudgeOldOrNew();
        } else {
            Debug.Log("关闭世界地图");
            // Closing clears the assemble path check that gates one branch of RefreshMaterialMap.
            EquipAssembleCell.check_Path = false;
            questionShow.SetActive(false);
            ShowLoading.SetActiveRecursively(false);
            Assets.Core.Module<WorldmapModule>.Instance.FireWorldMapOpenEvent(true);
            // Each close branch reverses what its matching open path set up. PVP removes the
            // refresh handler added in InitialPVP, and both PVP modes remove the tile bars.
            if (_isPVP) {
                Assets.Core.Module<WorldmapModule>.Instance.refreshPVPMapInfoEvent -= RefreshPVPTile;
                DisMapBar();
            } else if (_isPVPImperial) {
                DisMapBar();
                //pvp Imperial
                if (_allObjectDict.Keys.Count > 0) {
                    foreach (WorldMapTile item in _allObjectDict.Values) {
                        item.ResetPVPImperialTileLock();
                    }
                }
                List<object> keyList = null;
                _pvpImperialData.GetKeyList(ref keyList);
                // foreach unboxes each key to short, so the table's keys must be boxed short
                // values or an InvalidCastException is thrown.
                foreach (short item in keyList) {
                    PVPImperialMapInfoData data = _pvpImperialData.GetData(item) as PVPImperialMapInfoData;
                    WorldMapTile tile;
                    if (_allObjectDict.TryGetValue((uint)item, out tile)) {
                        tile.ResetPVPImperialTileLock();
                    }
                }
                if (_currentSelectedMapTile != null) {
                    _currentSelectedMapTile.ResetMethod();
                }
            } else {
                // Handlers are removed only while the auto-battle panel is active, matching
                // OpenAutoDoAll, which adds them only while the view is opened.
                if (AutoDoAll.active) {
                    Assets.Core.Module<WorldmapModule>.Instance.autoBattleStartEvent -= _autoBattle.AutoBattleStart;
                    Assets.Core.Module<WorldmapModule>.Instance.autoBattleMonsterEvent -= _autoBattle.AutoBattleMonster;
                    Assets.Core.Module<WorldmapModule>.Instance.autoBattleOpenEvent -= _autoBattle.AutoBattleOpen;
                    Assets.Core.Module<WorldmapModule>.Instance.autoBattleStopEvent -= _autoBattle.AutoBattleStop;
                    Assets.Core.Module<WorldmapModule>.Instance.autoBattleGainEvent -= _autoBattle.AutoBattleGain;
                    Assets.Core.Module<WorldmapModule>.Instance.autoBattleFinishEvent -= _autoBattle.AutoBattleFinish;
                    Assets.Core.Module<WorldmapModule>.Instance.autoBattleAccelerateEvent -= _autoBattle.AutoBattleAccelerate;
                    AutoDoAll.SetActiveRecursively(false);
                }
                // If the assemble teaching prompt is running, the map is closing back into the
                // assemble screen, which is told to use auto battle.
                if (Assets.Core.Module<TeachingManager>.Instance.Prompt == PromptType._assemble && EquipAssemble.Instance != null) {
                    EquipAssemble.Instance.AutoBattle = true;
                }
            }
            // Both module PVP flags are cleared on every close, so the next opening starts in PVE
            // unless something sets them again.
            Assets.Core.Module<WorldmapModule>.Instance.InPVP = false;
            Assets.Core.Module<WorldmapModule>.Instance.InPVPImperial = false;
        }
        // Runs for both opening and closing; CheckEliteTeaching decides whether to show or remove
        // the elite guidance.
        CheckEliteTeaching(ui.Opened);
    }

    private void InitialPVP() {
        // Hides PVE elements, subscribes RefreshPVPTile, then requests map info for the player's
        // gang. Subscribing before the request ensures the reply has a handler.
        DisablePVE(false);
        Player master = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
        Assets.Core.Module<WorldmapModule>.Instance.refreshPVPMapInfoEvent += RefreshPVPTile;
        Assets.Core.Module<WorldmapModule>.Instance.RequestPVPMapInfo(master.GetAttribute(CProto.CONSTANT.LIFEATT_GANG_ID));
        foreach (uint key in _allObjectDict.Keys) {
            // Every tile except the main city gets a bar. MainCity is dereferenced here without a
            // null check, so PVP mode requires the module to have a main city.
            if (key != Assets.Core.Module<WorldmapModule>.Instance.MainCity.Id) {
                _allObjectDict[key].CreateBar();
            }
        }
        NewBtn.SetActiveRecursively(false);
        OldBtn.SetActiveRecursively(false);
    }

    private void DisablePVE(bool disable) {
        // True shows the enter button, the airship and the main city tile. False hides the enter
        // button by scaling it to zero, leaving it active, and deactivates the other two.
        if (disable) {
            EnterBtn.gameObject.transform.localScale = Vector3.one;
        } else {
            EnterBtn.gameObject.transform.localScale = Vector3.zero;
        }
        AirShipMap.SetActiveRecursively(disable);
        // The main city tile is toggled only when the module and its main city exist and slot 0 is
        // filled.
        if (Assets.Core.Module<WorldmapModule>.Instance != null && Assets.Core.Module<WorldmapModule>.Instance.MainCity != null && MapTiles[0] != null) {
            MapTiles[0].gameObject.SetActiveRecursively(disable);
        }
    }

    public void RefreshPVPTile() {
        // The query button shows only in the NONE and REST states, and the rest tip appears only
        // for REST. Any other state hides both.
        if (Assets.Core.Module<WorldmapModule>.Instance.CurrentPVPState == WorldmapModule.PVPState.NONE || Assets.Core.Module<WorldmapModule>.Instance.CurrentPVPState == WorldmapModule.PVPState.REST) {
            PVPQueryBtn.SetActiveRecursively(true);
            if (Assets.Core.Module<WorldmapModule>.Instance.CurrentPVPState == WorldmapModule.PVPState.REST) {
                StateTipLabel.text = Localization.GetString("armygroup_rest_state");
                PVPStateTips.SetActiveRecursively(true);
            }
        } else {
            PVPQueryBtn.SetActiveRecursively(false);
            PVPStateTips.SetActiveRecursively(false);
        }
        // Every tile is reset first. The tiles listed in OwnMaps and then those in NearMaps are
        // set to OWN and NEAR respectively.
        if (_allObjectDict.Keys.Count > 0) {
            foreach (WorldMapTile item in _allObjectDict.Values) {
                item.ResetPVPTile();
            }
            for (int i = 0; i < Assets.Core.Module<WorldmapModule>.Instance.OwnMaps.Count; i++) {
                // Tile keys are the map's BaseData.ID minus 10100, so an ID of 10100 + k looks up
                // tile k. The indexer throws if no tile has that key.
                _allObjectDict[(uint)(Assets.Core.Module<WorldmapModule>.Instance.OwnMaps[i].BaseData.ID - 10100)].ResetPVPTile(WorldMapTile.MapTileState.OWN, Assets.Core.Module<WorldmapModule>.Instance.OwnMaps[i]);
            }
            for (int i = 0; i < Assets.Core.Module<WorldmapModule>.Instance.NearMaps.Count; i++) {
                _allObjectDict[(uint)(Assets.Core.Module<WorldmapModule>.Instance.NearMaps[i].BaseData.ID - 10100)].ResetPVPTile(WorldMapTile.MapTileState.NEAR, Assets.Core.Module<WorldmapModule>.Instance.NearMaps[i]);
            }
        }
    }

    private void DisMapBar() {
        // Removes bars from all indexed tiles, skipping null entries, such as tiles destroyed with
        // their scene objects.
        if (_allObjectDict.Values.Count > 0) {
            foreach (WorldMapTile item in _allObjectDict.Values) {
                if (item != null) {
                    item.DisBar();
                }

            }
        }
    }

    public void CheckBidTile() {

    }

    public bool Opened() {
        // Reports the open state of the UIBlock on this GameObject. OpenAutoDoAll depends on it to
        // decide whether to wire handlers.
        UIBlock ui = GetComponent<UIBlock>();
        return ui.Opened;
    }
    /// <summary>
    /// 精英副本关闭世界地图出现引导
    /// </summary>
    /// <param name="bOpen"></param>
    public void CheckEliteTeaching(bool bOpen) {
        // Acts only while the elite teaching prompt is active and an object named blackhole is
        // found in the scene.
        TeachingManager _TeachingManager = Assets.Core.Module<TeachingManager>.Instance;
        if (_TeachingManager.Prompt == Assets.GameLogic.GameModules.TeachingModule.PromptType._elite) {
            GameObject blackhole = GameObject.Find("blackhole");
            if (blackhole != null) {
                // On opening outside PVP, the prompt is pointed at the blackhole object. Otherwise
                // the teaching step is advanced and the prompt on that object is closed.
                if (bOpen && !_isPVP) {
                    Assets.Core.Module<TeachingManager>.Instance.showHorizonPrompt(blackhole, 155, showMode._left);
                    _TeachingManager.setHorizonText(Localization.GetString("teach_elite_go"));
                } else {
                    _TeachingManager.UpdatePrompt();
                    Assets.Core.Module<TeachingManager>.Instance.closeHorizonPrompt(blackhole);
                }
            }
        }
    }

    private void InitialQuestion() {
        // Hides both the quest marker and the elite quest marker so stale markers from the last
        // opening are not shown.
        EnableQuestion(false);
        EnableEliteQuestion(false);
    }

    private void EnableQuestion(bool para, Quest objt = null, bool isOld = true) {
        // Without a quest, the marker follows para directly. With a quest, the marker also has to
        // belong to the visible layout: a QuestMapID above 20030 shows only when isOld is false,
        // and any other ID shows only when isOld is true. For example, 20045 with isOld true stays
        // hidden.
        if (questionShow) {
            if (objt != null) {
                QuestData qd = objt.QuestDataObject;
                if (qd.QuestMapID > 20030) {
                    questionShow.SetActiveRecursively(para && !isOld);
                } else {
                    questionShow.SetActiveRecursively(para && isOld);
                }
            } else {
                questionShow.SetActiveRecursively(para);
            }
        }
    }
    private void EnableEliteQuestion(bool para) {
        if (eliteQuestionShow) {
            // PVP always hides the elite marker. When shown, its animation is started and set to
            // loop.
            eliteQuestionShow.SetActiveRecursively(para && !_isPVP);
            if (para && !_isPVP) {
                Animation ani = eliteQuestionShow.GetComponent<Animation>();
                ani.Play();
                ani.wrapMode = WrapMode.Loop;
            }

        }
    }
    /// <summary>
    /// 判断精英副本列表是否有存在的任务
    /// </summary>
    /// <returns></returns>
    private bool EliteQuestExists() {
        // Returns true at the first incomplete quest whose map resolves to a dungeon of Elite
        // type. Returns false if either manager is missing or no quest matches.
        bool bExist = false;
        QuestManager questMgr = Assets.Core.Module<QuestModule>.Instance.QuestMgr;
        WorldmapModule worldMgr = Assets.Core.Module<WorldmapModule>.Instance;
        if (questMgr != null && worldMgr != null) {
            List<Quest> retList = new List<Quest>();
            questMgr.getQuestList(ref retList);
            foreach (Quest q in retList) {
                // Quests without quest data are skipped, as are quests whose dungeon id has no
                // DungeonData entry.
                if (q.Accomplish == (byte)Quest.Status.InCompleted && q.QuestDataObject != null) {
                    short mapID = q.QuestDataObject.QuestMapID;
                    short dunID = worldMgr.GetDungeonIdByMapId(mapID);
                    DungeonData dunData = (DungeonDataMgr.Instance._dungeonDataMgr.GetData(dunID) as DungeonData);
                    if (dunData != null && dunData.dungeonType == (byte)DUNGEONTYPE.Elite) {
                        bExist = true;
                        break;
                    }

                }
            }
        }
        return bExist;
    }
    private void IntialMapDataManage() {
        // Rebuilds _mapDict from the module's SceneMaps on each opening. A null or empty array
        // leaves it empty, and duplicate ids make Dictionary.Add throw.
        _mapDict.Clear();
        _mainCityCount = 1;
        if (Assets.Core.Module<WorldmapModule>.Instance.SceneMaps != null && Assets.Core.Module<WorldmapModule>.Instance.SceneMaps.Length > 0) {
            foreach (SceneMap temp in Assets.Core.Module<WorldmapModule>.Instance.SceneMaps) {
                _mapDict.Add(temp.Id, temp);
            }
        }
    }

    private void InitialOpenedMap() {
        // With no current map, the player, lock and fly states are left as they were.
        if (Assets.Core.Module<WorldmapModule>.Instance.CurrentMap == null) {
            return;
        }
        // Order matters: RefreshLockProperty reads _currentPlayerTile, which RefreshPlayerProperty
        // assigns.
        RefreshPlayerProperty();
        RefreshLockProperty();
        RefreshFlyProperty();
    }

    private void RefreshPlayerProperty() {
        // Finds the player's tile and unlocks and displays it. If the player moved since the last
        // call, the old tile's flags are cleared and the current scene is remembered.
        _playerScene = Assets.Core.Module<WorldmapModule>.Instance.CurrentMap;
        // A current map without a tile falls back to the main city tile. If there is also no main
        // city, the direct lookup throws.
        if (!_allObjectDict.ContainsKey(_playerScene.Id) && Assets.Core.Module<WorldmapModule>.Instance.MainCity != null) {
            _currentPlayerTile = _allObjectDict[Assets.Core.Module<WorldmapModule>.Instance.MainCity.Id];//设置玩家位置
        } else {
            _currentPlayerTile = _allObjectDict[_playerScene.Id];//设置玩家位置
        }
        // Both branches mark the current tile the same way. Only a scene change also clears the
        // previous tile and updates _oldPlayerScene.
        if (_playerScene == _oldPlayerScene) {
            _currentPlayerTile.isPlayer = true;
            _currentPlayerTile.isLock = false;
            _currentPlayerTile.DisplayPlayer();
        } else {
            _currentPlayerTile.isPlayer = true;
            _currentPlayerTile.isLock = false;
            _currentPlayerTile.DisplayPlayer();
            if (_oldPlayerScene != null && _allObjectDict.ContainsKey(_oldPlayerScene.Id)) {
                WorldMapTile oldTile = _allObjectDict[_oldPlayerScene.Id];
                oldTile.isPlayer = false;
                oldTile.isLock = false;
            }
            _oldPlayerScene = _playerScene;
        }
    }

    private void RefreshLockProperty() {
        // Each tile's lock follows its map's Unlock flag. The player's tile and the main city tile
        // are always kept unlocked, and DisplayLock is not called for them. Every other key must
        // exist in _mapDict.
        foreach (uint id in _allObjectDict.Keys) {
            // When the loop reaches either the player's tile or the main city, both of these tiles
            // are unlocked together.
            if (id == _currentPlayerTile.mapID || id == _mainCityID) {
                _currentPlayerTile.isLock = false;
                _allObjectDict[_mainCityID].isLock = false;
            } else if (_mapDict[id].Unlock) {
                _allObjectDict[id].isLock = false;
                _allObjectDict[id].DisplayLock();
            } else {
                _allObjectDict[id].isLock = true;
                _allObjectDict[id].DisplayLock();
            }
        }
    }

    private void RefreshFlyProperty() {
        // The fly flag copies each map's Open value. This includes the main city key, so _mapDict
        // must contain the main city id too.
        foreach (uint id in _allObjectDict.Keys) {
            if (_mapDict[id].Open) {
                _allObjectDict[id].isFly = true;
            } else {
                _allObjectDict[id].isFly = false;
            }
        }
    }
    /// <summary>
    /// 根据沙盘位置，选中地图，并进入
    /// </summary>
    public void SelectMapTile() {
        // PVP selection does nothing here. Imperial mode uses the fixed tip strings and activity
        // 101. Other modes go through RefreshSelectMapInfo.
        if (_isPVP) {
        } else if (_isPVPImperial) {
            // In imperial mode, mapID 0 does nothing, and a mapID with no tile only hides the
            // enter button.
            if (mapID != 0) {
                if (_allObjectDict.ContainsKey(mapID)) {
                    EnterBtn.gameObject.SetActiveRecursively(true);
                    RefreshSelectedMapTile(mapID);
                    _upOpen = UporDown(_currentSelectedMapTile);
                    WorldMapTips tips;
                    if (_upOpen) {
                        tips = tipsUp.GetComponent(typeof(WorldMapTips)) as WorldMapTips;
                    } else {
                        tips = tipsDown.GetComponent(typeof(WorldMapTips)) as WorldMapTips;
                    }
                    tips.nameLabel.text = ImperialTip1;
                    tips.describeLabel.text = ImperialTip2;
                    DisplayTips(_upOpen, !_upOpen);
                    RefreshAutoBattleEnable();
                    // Whether activity 101 is open decides between pointing a click prompt at the
                    // enter button and hiding that button.
                    int activityId = 101;
                    TeachingManager _TeachingManager = Assets.Core.Module<TeachingManager>.Instance;
                    GameObject enterObj = EnterBtn.gameObject;
                    STActivityInfo actInfo = Assets.Core.Module<ActivityManager>.Instance.LookupActInfo(activityId);
                    if (actInfo.bOpen) {
                        Assets.Core.Module<TeachingManager>.Instance.showHorizonPrompt(enterObj, 130, showMode._left);
                        _TeachingManager.setHorizonText(Localization.GetString("teach_click"));
                    } else {
                        EnterBtn.gameObject.SetActiveRecursively(false);
                        Assets.Core.Module<TeachingManager>.Instance.closeHorizonPrompt(enterObj);
                    }
                } else {
                    EnterBtn.gameObject.SetActiveRecursively(false);
                }
            }
        } else if (mapID != 0) {
            // A nonzero mapID without a tile is ignored, and the previous selection stays in
            // place.
            if (_allObjectDict.ContainsKey(mapID)) {
                RefreshSelectMapInfo(mapID);
            }
        } else {  //选中地图为非地图，而是初始化的，就显示武藏屯
            // mapID 0 falls back to the main city.
            RefreshSelectMapInfo(_mainCityID);
        }
        Debug.Log("_currentSelectedMapTile:" + _currentSelectedMapTile);
    }

    private void RefreshSelectMapInfo(uint para) {
        // Selects the tile, picks the tip panel from the tile's depth, fills and shows that panel,
        // then refreshes the auto-battle buttons. The panel must be chosen before
        // ResetAutoBattlePosition checks which tips are active.
        RefreshSelectedMapTile(para);
        _upOpen = UporDown(_currentSelectedMapTile);
        RefreshMapTips(_upOpen, para);
        DisplayTips(_upOpen, !_upOpen);
        RefreshAutoBattleEnable();
        TeachingManager _TeachingManager = Assets.Core.Module<TeachingManager>.Instance;
        Player p1 = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
        int level = (int)p1.GetAttribute(CProto.CONSTANT.Version);
        // For a value of 5 or less from the master's Version attribute, a click prompt is pointed
        // at the enter button.
        if (level <= 5) {
            GameObject blackhole = EnterBtn.gameObject;
            Assets.Core.Module<TeachingManager>.Instance.showHorizonPrompt(blackhole, 130, showMode._left);
            _TeachingManager.setHorizonText(Localization.GetString("teach_click"));
        }
    }

    public void CloseWorldMap() {

        SpyBehavior.PostBehavior("UICloseWorldMap", "", "");
        // PVP closes through the bidding block. Other modes reset the selected tile, or the
        // player's tile if nothing is selected, before the map block is hidden.
        if (_isPVP) {
            MainUI.Instance.ShowUIBlock("BiddingUI", false);
        } else {
            //reset all object
            if (_currentSelectedMapTile == null) {
                if (_currentPlayerTile != null) {
                    _currentPlayerTile.ResetMethod();
                }
            } else {
                if (_currentSelectedMapTile != null) {
                    _currentSelectedMapTile.ResetMethod();
                }
            }
            // If a sweep or elite run is active while the panel is open, closing the map warps the
            // player to the main city unless they are already there.
            bool isRun = Assets.Core.Module<WorldmapModule>.Instance.IsAutoBattle;
            bool isElite = Assets.Core.Module<WorldmapModule>.Instance.IsElite;
            if (AutoDoAll.active) {
                if (isRun || isElite) {
                    if (!Assets.Core.Module<WorldmapModule>.Instance.InMainCity()) {
                        Assets.Core.Module<WorldmapModule>.Instance.WarpMainCity();
                    }
                }
            }
            GameObject blackhole = GameObject.Find("blackhole");
            // Re-enables the blackhole collider, which EnableCollider(false) may have disabled.
            if (blackhole != null) {
                MeshCollider obj = blackhole.GetComponent<MeshCollider>();
                obj.enabled = true;
            }
        }
        // In every mode, the map block is hidden, the main UI is restored and the pending assemble
        // screen is reopened if needed.
        MainUI.Instance.ShowUIBlock("WorldMap", false);
        MainUI.Instance.showMainUIbyMaster();
        CheckOpenAssembleUI();
    }

    private void RefreshAutoBattleEnable() {
        // Refreshes the auto-battle state first. Both auto buttons are then hidden for the main
        // city (mapID 0) or for a map that is not Sweepable. With no selection, the buttons are
        // left as they are.
        RefreshAutoBattleState();
        if (_currentSelectedMapTile != null) {
            if (_currentSelectedMapTile.mapID == 0 || !_mapDict[(uint)_currentSelectedMapTile.mapID].Sweepable) {
                AutoDoAllUpBtn.SetActiveRecursively(false);
                AutoDoAllDownBtn.SetActiveRecursively(false);
            } else {
                ResetAutoBattlePosition();
            }
        }
    }

    public void DisplayTips(bool upOpen, bool downOpen) {
        // PVP always hides both panels, whatever the arguments are.
        if (_isPVP) {
            tipsUp.SetActiveRecursively(false);
            tipsDown.SetActiveRecursively(false);
        } else {
            tipsUp.SetActiveRecursively(upOpen);
            tipsDown.SetActiveRecursively(downOpen);
        }
    }

    private bool UporDown(WorldMapTile tile) {
        // Tiles whose location point has local z of -2 or more use the upper panel. For example, z
        // -1.5 selects up and z -3 selects down.
        float posZ = tile.locationPoint.transform.localPosition.z;
        if (posZ >= -2) {
            return true;
        } else {
            return false;
        }
    }

    public void AutoBattleStart() {
        //临时办法处理开始时体力不足
        bool isValid = false;
        // Each option needs 5 stamina per run: option 1 is 1 run needing 5, option 2 is 6 runs
        // needing 30, and option 3 is 12 runs needing Ratio (60). Below the threshold, a yes/no
        // box offers to add stamina through EnsureSP and nothing is sent.
        int repeat = 1;//次数
        int currentSpecial = (int)Assets.Core.Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.OBJNPC);
        // An unrecognised selection leaves isValid false, so no request is sent.
        switch (checkBoxControl.Selected) {
            case CheckBoxControl.SelectResult.Result1:
                if (currentSpecial < 5) {
                    UIMsgCenter.MsgBox(Localization.GetString("autobattle_hintstrength"), UIMsgBox.ButtonType.YESNO, EnsureSP, null);
                } else {
                    isValid = true;
                }
                break;
            case CheckBoxControl.SelectResult.Result2:
                repeat *= 6;
                if (currentSpecial < 30) {
                    UIMsgCenter.MsgBox(Localization.GetString("autobattle_hintstrength"), UIMsgBox.ButtonType.YESNO, EnsureSP, null);
                } else {
                    isValid = true;
                }
                break;
            case CheckBoxControl.SelectResult.Result3:
                repeat *= 12;
                if (currentSpecial < WorldMapView.Ratio) {
                    UIMsgCenter.MsgBox(Localization.GetString("autobattle_hintstrength"), UIMsgBox.ButtonType.YESNO, EnsureSP, null);
                } else {
                    isValid = true;
                }
                break;
            default:
                break;
        }
        // Elite runs target currentChapterId. Normal runs need a selected tile that is not the
        // main city and whose map is Sweepable.
        if (isValid) {
            if (isElite) {
                Assets.Core.Module<WorldmapModule>.Instance.AutoBattleElite(currentChapterId, 0);
            } else {
                if (_currentSelectedMapTile == null) {
                    UIMsgCenter.Notify(Localization.GetString("autobattle_notifynomap"), false);
                    _autoBattle.ResetBaseInfo();
                } else {
                    if (_currentSelectedMapTile.mapID == 0 || !_mapDict[(uint)_currentSelectedMapTile.mapID].Sweepable) {
                        UIMsgCenter.Notify(Localization.GetString("autobattle_notifynosweepable"), false);
                    } else {
                        Assets.Core.Module<WorldmapModule>.Instance.AutoBattle(_currentSelectedMapTile.mapID, 0, repeat);
                    }
                }
            }
        }
    }

    private void EnsureSP(UIMsgBox.Result result) {
        // Only a YES answer opens the stamina purchase. Any other answer just drops the
        // auto-battle start.
        if (result.ResultID == UIMsgBox.ResultType.YES) {
            MasterInfoView.Instance.AddSP();
        }
    }

    public void AutoBattleEnd() {
        // While a sweep is running, the request uses map id 1 instead of the selected tile. With
        // no sweep and no selection, nothing is sent. The finish, gain and monster queries below
        // follow the same pattern and differ only in the second argument.
        if (Assets.Core.Module<WorldmapModule>.Instance.IsAutoBattle) {
            Assets.Core.Module<WorldmapModule>.Instance.AutoBattle(1, 5, 0);
        } else {
            if (_currentSelectedMapTile != null) {
                Assets.Core.Module<WorldmapModule>.Instance.AutoBattle(_currentSelectedMapTile.mapID, 5, 0);
            }
        }
    }

    public void AutoBattleFinish() {
        if (Assets.Core.Module<WorldmapModule>.Instance.IsAutoBattle) {
            Assets.Core.Module<WorldmapModule>.Instance.AutoBattle(1, 1, 0);
        } else {
            if (_currentSelectedMapTile != null) {
                Assets.Core.Module<WorldmapModule>.Instance.AutoBattle(_currentSelectedMapTile.mapID, 1, 0);
            }
        }
    }

    public void AutoBattleQueryGain() {
        if (Assets.Core.Module<WorldmapModule>.Instance.IsAutoBattle) {
            Assets.Core.Module<WorldmapModule>.Instance.AutoBattle(1, 2, 0);
        } else {
            if (_currentSelectedMapTile != null) {
                Assets.Core.Module<WorldmapModule>.Instance.AutoBattle(_currentSelectedMapTile.mapID, 2, 0);
            }
        }
    }

    public void AutoBattleQueryMonsterElite() {
        // Elite queries use the chapter id set by OnAutoDoElite or OnClickEliteTitle.
        Assets.Core.Module<WorldmapModule>.Instance.AutoBattleElite(currentChapterId, 3);
    }

    /// <summary>
    /// 像服务器发送普通战斗信息
    /// </summary>
    public void AutoBattleQueryMonster() {
        if (Assets.Core.Module<WorldmapModule>.Instance.IsAutoBattle) {
            Assets.Core.Module<WorldmapModule>.Instance.AutoBattle(1, 3, 0);
        } else {
            if (_currentSelectedMapTile != null) {
                Assets.Core.Module<WorldmapModule>.Instance.AutoBattle(_currentSelectedMapTile.mapID, 3, 0);
            }
        }
    }

    public void AutoBattleQueryRuning() {
        // Always sends with map id 1, whatever is selected. SetComponent calls it on every layout
        // switch.
        Assets.Core.Module<WorldmapModule>.Instance.AutoBattle(1, 3, 0);
    }

    public void QueryEliteInfo() {
        // Asks the elite copy instance to request world map elite info. SetComponent calls it
        // after each layout switch.
        Assets.Core.Module<WorldmapModule>.Instance.EliteCopyInst.RequestWorldMapEliteInfo();
    }

    public void AutoBattleAccelerate() {
        // The cost is the remaining sweep time in whole minutes, rounded up, compared against the
        // master's gold. For example, 90 seconds left gives ceil(1.5) = 2.
        int moneyGold = (int)Assets.Core.Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.LIFEATT_GOLD);
        int time = Mathf.CeilToInt(_autoBattle.leftSeconds / 60.0f);
        if (time <= moneyGold) {
            // If gold suffices and hints are on, a confirmation with a checkbox is shown and its
            // answer goes to OnMsgBoxResult. If hints are off, the request is sent directly.
            if (_isHint) {
                UIMsgCenter.MsgBox(string.Format(Localization.instance.Get("autobattle_notifyusemoney"), time), UIMsgBox.ButtonType.YESNO_CHECK, gameObject);
                _isUseGold = true;
            } else {
                Assets.Core.Module<WorldmapModule>.Instance.AutoBattle(1, 4, 0);
            }
        } else {
            // Not enough gold opens a yes/no box. A YES answer there opens the Recharge block.
            UIMsgCenter.MsgBox(string.Format(Localization.instance.Get("autobattle_notifynomoney"), time), UIMsgBox.ButtonType.YESNO, gameObject);
            _isUseGold = false;
        }
    }

    private void OnMsgBoxResult(UIMsgBox.Result result) {
        // After confirmation, sends the same accelerate request with map id 1 whether or not a
        // tile is selected.
        if (result.ResultID == UIMsgBox.ResultType.YES) {
            if (_isUseGold) {
                if (_currentSelectedMapTile == null) {
                    Assets.Core.Module<WorldmapModule>.Instance.AutoBattle(1, 4, 0);
                } else {
                    Assets.Core.Module<WorldmapModule>.Instance.AutoBattle(1, 4, 0);
                }
                // Ticking the checkbox turns off future confirmations, so the next
                // AutoBattleAccelerate sends straight away.
                _isHint = !result.Checked;
            } else {
                MainUI.Instance.ToggleUIBlock("Recharge");
            }
        } else {
            // Declining the gold confirmation turns hints back on.
            if (_isUseGold) {
                _isHint = true;
            }
        }
        _isUseGold = false;
        // Persists the hint choice so it survives into the next opening of the auto-battle panel.
        Assets.Core.Module<GameSettingModule>.Instance.WorldMapHint = _isHint;
    }

    private void RefreshSelectedMapTile(uint para) {
        // The indexer throws if para has no tile. Callers check ContainsKey or pass the main city
        // id.
        _currentSelectedMapTile = _allObjectDict[para];
        // The previous tile's wait state is cancelled before the new one starts waiting.
        // Reselecting the same tile cancels and restarts it.
        if (_oldSelectedMapTile != null) {
            _oldSelectedMapTile.CancelWait();
        }
        _currentSelectedMapTile.WaitVerify();
        _oldSelectedMapTile = _currentSelectedMapTile;
    }

    private void RefreshMapTips(bool para, uint id) {
        // Fills whichever panel para selects with the map's name and description. The id must
        // exist in _mapDict.
        WorldMapTips tips;
        if (para) {
            tips = tipsUp.GetComponent(typeof(WorldMapTips)) as WorldMapTips;
        } else {
            tips = tipsDown.GetComponent(typeof(WorldMapTips)) as WorldMapTips;
        }
        Debug.Log("_mapDict[id].Name:" + _mapDict[id].Name);
        tips.nameLabel.text = _mapDict[id].Name;
        tips.describeLabel.text = _mapDict[id].Description;
    }

    public void RefreshAirShipState() {
        Debug.Log("finish move");
        // Forwards the end of the airship move to the selected tile; with no selection it does
        // nothing.
        if (_currentSelectedMapTile != null) {
            _currentSelectedMapTile.ZoomIn();
        }
    }

    public void RefreshAnimation() {
        //沙盘动画已经运行完成
        //展示副本具体信息  .
        Debug.Log("zoom enter");
        // Forwards the end of the sand table animation to the selected tile; with no selection it
        // does nothing.
        if (_currentSelectedMapTile != null) {
            _currentSelectedMapTile.EndAnimation();

        }
    }

    public void RefreshCurrentQuestion(bool isOld) {
        // Places the quest marker for the quick-quest controller's current quest and selects the
        // matching tile. A null quest removes the marker from the player's tile.
        Quest currentQuest = QuickQuestController.Instance.CurrentQuest;
        if (currentQuest != null) {
            QuestData qd = currentQuest.QuestDataObject;
            // A completed quest points at the main city, which is also selected.
            if (currentQuest.Accomplish == (byte)Quest.Status.Completed) {
                Debug.Log("finish but not submit");
                EnableQuestion(true, currentQuest, isOld);
                _allObjectDict[_mainCityID].DisplayQuestion(true, questionShow);
                RefreshSelectMapInfo(_mainCityID);
            } else {
                uint mapId = (uint)qd.QuestMapID;
                // A quest whose map has no tile gets no marker and changes no selection.
                if (_allObjectDict.ContainsKey(mapId)) {
                    Debug.Log("QuestMapID:" + mapId);
                    EnableQuestion(true, currentQuest, isOld);
                    // Outside the field, the quest tile is always marked. In the field, it is
                    // marked only when its side matches the visible layout, with IDs above 20030
                    // on the new map. For example, in the field with isOld true, map 20040 fails
                    // the check and the main city is marked instead.
                    if ((mapId > 20030 && !isOld && _isField) || (mapId <= 20030 && isOld && _isField) || !_isField) {
                        _allObjectDict[mapId].DisplayQuestion(true, questionShow);
                        // A locked quest tile still gets the marker but is not selected.
                        if (!_allObjectDict[mapId].isLock) {
                            RefreshSelectMapInfo(mapId);
                        }
                    } else {
                        _allObjectDict[_mainCityID].DisplayQuestion(true, questionShow);
                        RefreshSelectMapInfo(_mainCityID);
                    }
                }
            }
        } else {
            Debug.Log("question null!!!");
            _currentPlayerTile.DisplayQuestion(false, questionShow);
        }
    }
    public void RefreshMapMark(bool isOld) {
        // Both PVP modes hide the quest and elite markers and skip hint handling.
        if (_isPVP || _isPVPImperial) {
            EnableEliteQuestion(false);
            EnableQuestion(false);
            return;
        }

        // The module's hint reason chooses the marker: quest, equipment material, or none. Any
        // other reason leaves the markers unchanged.
        Assets.GameLogic.GameModules.Worldmap.WorldmapModule.HintReason hr = Assets.Core.Module<WorldmapModule>.Instance.Reason;
        Quest currentQuest = QuickQuestController.Instance.CurrentQuest;
        switch (hr) {
            case WorldmapModule.HintReason.Question:
                // The exclamation texture is applied only if it loads, and the material keeps its
                // previous texture otherwise.
                Texture askTexture = ResourceMgr.Load("Textures/Exclamation", typeof(Texture)) as Texture;
                if (askTexture) {
                    askMaterial.SetTexture("_MainTex", askTexture);
                }
                EnableEliteQuestion(EliteQuestExists());
                // A quest that has not been accepted yet gets no marker.
                if (currentQuest != null && currentQuest.Accomplish == (byte)Quest.Status.Unaccepted) {
                    EnableQuestion(false);
                } else {
                    RefreshCurrentQuestion(isOld);
                }
                break;
            case WorldmapModule.HintReason.EquipAssemble:
                RefreshMaterialMap();
                break;
            case WorldmapModule.HintReason.Null:
                EnableQuestion(false);
                break;
            default:
                break;
        }
    }

    private void RefreshMaterialMap() {
        // The marker texture is loaded from the material name. Map 20201 uses message_assemble,
        // and textures/item0014 is the fallback when the named texture fails to load.
        uint materialMapId = Assets.Core.Module<EquipManager>.Instance.CurrentMaterialMapID;
        string materialName = null;
        materialName = Assets.Core.Module<EquipManager>.Instance.CurrentMaterialName;
        Debug.LogError("材料名称: " + materialName);
        if (materialMapId == 20201) {
            materialName = "message_assemble";
        }
        Texture askTexture = ResourceMgr.Load("Textures/" + materialName, typeof(Texture)) as Texture;
        if (askTexture == null) {
            askTexture = ResourceMgr.Load("Textures/item0014", typeof(Texture)) as Texture;
        }
        if (askTexture) {
            askMaterial.SetTexture("_MainTex", askTexture);
        }


        // Material map 0 points at the main city, which is marked and selected.
        if (materialMapId == 0) {
            EnableQuestion(true);
            _allObjectDict[_mainCityID].DisplayQuestion(true, questionShow);
            RefreshSelectMapInfo(_mainCityID);
        } else if (materialMapId == 20201 && EquipAssembleCell.check_Path) {
            if (materialMapId == 20201) {
                EnableQuestion(true);
            } else if ((_isOldMap && materialMapId <= 20030 && materialMapId > 20000) || (!_isOldMap && materialMapId > 20030)) {
                EnableQuestion(true);
            } else {
                EnableQuestion(false);
            }
            questionShow.transform.localPosition = new Vector3(-18f, 1f, -1f);
            questionShow.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            questionShow.GetComponent<Animation>().Play();
        } else if (_allObjectDict.ContainsKey(materialMapId)) {
            if (materialMapId == 20201) {
                EnableQuestion(true);
            } else if ((_isOldMap && materialMapId <= 20030 && materialMapId > 20000) || (!_isOldMap && materialMapId > 20030)) {
                EnableQuestion(true);
            } else {
                EnableQuestion(false);
            }
            _allObjectDict[materialMapId].DisplayQuestion(true, questionShow);
            TeachingManager _TeachingManager = Assets.Core.Module<TeachingManager>.Instance;
            // During the assemble prompt, an unlocked tile gets a click prompt on the scene object
            // named Point plus the map id instead of being selected. Locked tiles get only the
            // marker.
            if (_TeachingManager.Prompt == PromptType._assemble && !_allObjectDict[materialMapId].isLock) {
                string mapname = "Point" + materialMapId;
                Assets.Core.Module<TeachingManager>.Instance.showHorizonPrompt(GameObject.Find(mapname), 130, showMode._right);
                _TeachingManager.setHorizonText(Localization.GetString("teach_click"));
            } else {
                if (!_allObjectDict[materialMapId].isLock) {
                    RefreshSelectMapInfo(materialMapId);
                }
            }
        }
    }

    public void OnEnterMap() {
        SpyBehavior.PostBehavior("UIEnterWorldMap", "", "");
        // Entering requires a selection. The tile receives the current empty bag slot count.
        if (_currentSelectedMapTile != null) {
            _currentSelectedMapTile.OnEnter(EmptyBagCount());
        } else {
            UIMsgCenter.Notify(Localization.GetString("worldmap_noenter"), false);
        }
    }

    public void OnAutoDoAll() {
        // Opens the sweep panel for the selected map. Handlers are wired, the monster query is
        // sent, the buttons are placed and the tips are hidden, then the elite flag, hint setting
        // and teaching counters are reset.
        Debug.Log("active doall");
        OpenAutoDoAll();
        EnterBtn.gameObject.SetActiveRecursively(false);
        _autoBattle.InitialCellObjects();
        AutoBattleQueryMonster();
        ResetAutoBattlePosition();
        DisplayTips(false, false);
        isElite = false;
        // The hint setting is reloaded from the persisted game setting each time the panel opens.
        _isHint = Assets.Core.Module<GameSettingModule>.Instance.WorldMapHint;
        _assembleCount = 0;
        _isTeach = false;
        TeachingManager _TeachingManager = Assets.Core.Module<TeachingManager>.Instance;
        // The selected tile is dereferenced here without a null check, so a tile must be selected
        // before this runs.
        if (_TeachingManager.Prompt == PromptType._assemble && _currentSelectedMapTile.mapID == (long)Assets.Core.Module<EquipManager>.Instance.CurrentMaterialMapID) {
            _isTeach = true;
            _assembleCount = 1;
        }
        ResetTeaching(false);
    }

    private void OpenAutoDoAll() {
        // Handlers are added only while the view is opened. Each call adds another copy of every
        // handler, so calls must be matched by the removals in CloseAutoBattle or in OnUIToggle's
        // close path.
        if (Instance.Opened()) {
            AutoDoAll.SetActiveRecursively(true);
            Assets.Core.Module<WorldmapModule>.Instance.autoBattleStartEvent += _autoBattle.AutoBattleStart;
            Assets.Core.Module<WorldmapModule>.Instance.autoBattleMonsterEvent += _autoBattle.AutoBattleMonster;
            Assets.Core.Module<WorldmapModule>.Instance.autoBattleOpenEvent += _autoBattle.AutoBattleOpen;
            Assets.Core.Module<WorldmapModule>.Instance.autoBattleStopEvent += _autoBattle.AutoBattleStop;
            Assets.Core.Module<WorldmapModule>.Instance.autoBattleGainEvent += _autoBattle.AutoBattleGain;
            Assets.Core.Module<WorldmapModule>.Instance.autoBattleFinishEvent += _autoBattle.AutoBattleFinish;
            Assets.Core.Module<WorldmapModule>.Instance.autoBattleAccelerateEvent += _autoBattle.AutoBattleAccelerate;
        }
    }

    public void OnAutoDoElite(short chapterId) {
        // Unlike OnAutoDoAll, the enter button stays as it is and the elite monster query is sent
        // for the given chapter.
        currentChapterId = chapterId;
        OpenAutoDoAll();
        _autoBattle.InitialCellObjects();
        AutoBattleQueryMonsterElite();
        ResetAutoBattlePosition();
        DisplayTips(false, false);
        isElite = true;
        _isHint = Assets.Core.Module<GameSettingModule>.Instance.WorldMapHint;
    }

    public void OnClickEliteTitle(short chapterId) {  //执行双击时执行

        // Switches the chapter without wiring handlers, so the auto-battle panel is expected to be
        // open already.
        currentChapterId = chapterId;

        // The AutoBattle component is notified only if InitialAutoDoAll has already cached it.
        if (_autoBattle != null) {
            _autoBattle.OnClickEliteTitle(chapterId);
        }

        AutoBattleQueryMonsterElite();
        ResetAutoBattlePosition();
        DisplayTips(false, false);
        isElite = true;
        _isHint = Assets.Core.Module<GameSettingModule>.Instance.WorldMapHint;

    }


    public string GetHeadInfo() {
        // Resolves the master player's icon id to the character icon string used in the
        // auto-battle header.
        Player master = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
        return CharacterManager.GetCharacterIcon(master.RoleBaseInfo.iconID);
    }

    public string GetBagInfo() {
        // Formats as empty slots over total slots; for example, 12 empty of 60 gives "12/60". The
        // cached counts are also updated.
        PackObjContainer container = Assets.Core.Module<ItemBag>.Instance.Container;
        _bagCount = container.Objects.Length;
        _emptyCount = container.GetEmptyCount();
        return string.Format("{0}/{1}", _emptyCount, _bagCount);
    }

    /// <summary>
    /// Starts as oldmap and changes only when SwitchMap runs.
    /// </summary>
    private MapRegional _getmapver = MapRegional.oldmap;
    private void CloseAutoBattle() {
        // Undoes OpenAutoDoAll by removing each handler it added, restores the enter button and
        // colliders, hides the panel, and during the assemble prompt points at the bottom-right
        // anchor.
        Assets.Core.Module<WorldmapModule>.Instance.autoBattleStartEvent -= _autoBattle.AutoBattleStart;
        Assets.Core.Module<WorldmapModule>.Instance.autoBattleMonsterEvent -= _autoBattle.AutoBattleMonster;
        Assets.Core.Module<WorldmapModule>.Instance.autoBattleOpenEvent -= _autoBattle.AutoBattleOpen;
        Assets.Core.Module<WorldmapModule>.Instance.autoBattleStopEvent -= _autoBattle.AutoBattleStop;
        Assets.Core.Module<WorldmapModule>.Instance.autoBattleGainEvent -= _autoBattle.AutoBattleGain;
        Assets.Core.Module<WorldmapModule>.Instance.autoBattleFinishEvent -= _autoBattle.AutoBattleFinish;
        Assets.Core.Module<WorldmapModule>.Instance.autoBattleAccelerateEvent -= _autoBattle.AutoBattleAccelerate;
        EnterBtn.gameObject.SetActiveRecursively(true);
        DisplayTips(false, false);
        EnableCollider(true);
        ResetAutoBattlePosition();
        AutoDoAll.SetActiveRecursively(false);
        TeachingManager _TeachingManager = Assets.Core.Module<TeachingManager>.Instance;
        if (_TeachingManager.Prompt == PromptType._assemble) {
            Assets.Core.Module<TeachingManager>.Instance.showHorizonPrompt(AnchorBottomRight, 130, showMode._left);
            _TeachingManager.setHorizonText(Localization.GetString("teach_worldmap_end"));
        }
        ResetTeaching(true);
    }

    public void ColliderEnable(bool para) {
        // Turns all sand table mesh colliders, the close button and the enter button on or off
        // together. Every MeshGroup slot must be assigned.
        if (para) {
            foreach (MeshCollider item in MeshGroup) {
                item.enabled = true;
            }
            MsgBtnClose.enabled = true;
            EnterBtn.enabled = true;
        } else {
            foreach (MeshCollider item in MeshGroup) {
                item.enabled = false;
            }
            MsgBtnClose.enabled = false;
            EnterBtn.enabled = false;
        }
    }

    public void EnableCollider(bool para) {
        // Assigns the player tile lazily if it has not been set yet, so this can run before any
        // layout switch.
        if (_currentPlayerTile == null) {
            RefreshPlayerProperty();
        }
        _currentPlayerTile.ColliderEnable(para);
        // The player tile's close box is always enabled, even when para is false.
        _currentPlayerTile.btnCloseBox.enabled = true;
        // Only the collider of the panel currently shown is toggled. If the upper panel is
        // inactive, the lower one is changed whatever its state.
        if (tipsUp.active) {
            BoxCollider items = tipsUp.GetComponent<BoxCollider>();
            items.enabled = para;
        } else {
            BoxCollider items = tipsDown.GetComponent<BoxCollider>();
            items.enabled = para;
        }
        GameObject blackhole = GameObject.Find("blackhole");
        if (blackhole != null) {
            MeshCollider obj = blackhole.GetComponent<MeshCollider>();
            obj.enabled = para;
        }
    }

    public void ResetAutoBattlePosition() {
        // An auto button shows only when no sweep is running and its matching tip panel is
        // visible. This first pass sets the state that the teaching check below reads.
        AutoDoAllUpBtn.SetActiveRecursively(!Assets.Core.Module<WorldmapModule>.Instance.IsAutoBattle && tipsUp.active);
        AutoDoAllDownBtn.SetActiveRecursively(!Assets.Core.Module<WorldmapModule>.Instance.IsAutoBattle && tipsDown.active);
        TeachingManager _TeachingManager = Assets.Core.Module<TeachingManager>.Instance;
        // During the assemble prompt for the selected material map, the open prompt goes to
        // whichever auto button is visible. The selected tile is dereferenced without a null
        // check.
        if (_TeachingManager.Prompt == PromptType._assemble && _currentSelectedMapTile.mapID == (long)Assets.Core.Module<EquipManager>.Instance.CurrentMaterialMapID) {
            if (AutoDoAllUpBtn.active) {
                Assets.Core.Module<TeachingManager>.Instance.showHorizonPrompt(AutoDoAllUpBtn, 130, showMode._left);
                _TeachingManager.setHorizonText(Localization.GetString("teach_worldmap_open"));
            } else if (AutoDoAllDownBtn.active) {
                Assets.Core.Module<TeachingManager>.Instance.showHorizonPrompt(AutoDoAllDownBtn, 130, showMode._left);
                _TeachingManager.setHorizonText(Localization.GetString("teach_worldmap_open"));
            }
        }

        // Imperial PVP always hides both auto buttons. Other modes reapply the same visibility
        // rule as above.
        if (WorldMapView.Instance.IsPVPImperial) {
            AutoDoAllUpBtn.SetActive(false);
            AutoDoAllDownBtn.SetActive(false);
        } else {
            AutoDoAllUpBtn.SetActiveRecursively(!Assets.Core.Module<WorldmapModule>.Instance.IsAutoBattle && tipsUp.active);
            AutoDoAllDownBtn.SetActiveRecursively(!Assets.Core.Module<WorldmapModule>.Instance.IsAutoBattle && tipsDown.active);
        }
    }

    public void OnEliteCopyMonsterEventSucess() {
        // Runs the delayed return to the main city through ResourceMgr's task runner.
        ResourceMgr.Instance.RunTask(EliteSuccessDelayLoad());
    }

    public IEnumerator EliteSuccessDelayLoad() {
        UIMsgCenter.Notify(Localization.GetString("elite_finish_notify"), false);
        // Waits two seconds after the notice before warping.
        yield return new WaitForSeconds(2.0f);
        // The warp is skipped if a warp or scene load is already running, or if any required
        // module is missing.
        if (Assets.Core.Module<WorldmapModule>.Instance != null
            && !Assets.Core.Module<WorldmapModule>.Instance.InWarping
            && SceneLoading.Instance != null
            && !SceneLoading.Instance.IsLoading()
            && Assets.Core.Module<Assets.GameLogic.GameModules.DungeonModule.DungeonModule>.Instance != null) {
            // The scene handler is subscribed before the warp starts so the main city load event
            // is not missed.
            SceneManager.Instance.SceneLoadedEvent += OnMainCityLoaded;
            Assets.Core.Module<WorldmapModule>.Instance.WarpMainCity();
        }
    }

    public void OnMainCityLoaded(string sceneName) {
        if (sceneName == "MainCity") {
            // Other scene names are ignored. The handler removes itself on MainCity, so it runs
            // once per warp.
            SceneManager.Instance.SceneLoadedEvent -= OnMainCityLoaded;
            MainUI.Instance.ShowUIBlock("WorldMap", true);
            // _DontInit is raised only for the ShowUIBlock call that opens the elite dungeon
            // block, then lowered again.
            EliteDungeonView._DontInit = true;
            MainUI.Instance.ShowUIBlock("EliteDungeonUI", true);
            EliteDungeonView._DontInit = false;
        }
    }

    public void RefreshAutoBattleState() {
        int costTime = Assets.Core.Module<WorldmapModule>.Instance.GetCostTime();
        // Without a sweep, the base info shows the selected map, or the main city map for tile 0,
        // and the state becomes OnStart. With no selection, nothing changes.
        if (!Assets.Core.Module<WorldmapModule>.Instance.IsAutoBattle) {
            if (_mapDict != null) {
                if (_currentSelectedMapTile != null) {
                    if (_currentSelectedMapTile.mapID != 0) {
                        _autoBattle.RefreshBaseInfo(_mapDict[(uint)_currentSelectedMapTile.mapID], GetHeadInfo(), GetBagInfo());
                    } else {
                        _autoBattle.RefreshBaseInfo(_mapDict[Assets.Core.Module<WorldmapModule>.Instance.MainCity.Id], GetHeadInfo(), GetBagInfo());
                    }
                    currentState = AutoBattle.AutoBattleState.OnStart;
                }
            }
        } else {
            if (Assets.Core.Module<WorldmapModule>.Instance.IsAutoBattle) {
                // During a sweep, a positive remaining cost time means OnRun, and zero or less
                // means OnFinish.
                if (costTime > 0) {
                    currentState = AutoBattle.AutoBattleState.OnRun;
                } else {
                    currentState = AutoBattle.AutoBattleState.OnFinish;
                }
            }
        }
    }

    public void SetTeach(GameObject objt, bool para) {
        TeachingManager _TeachingManager = Assets.Core.Module<TeachingManager>.Instance;
        // The prompt and counter change only when para is true, the assemble prompt is active and
        // the selected tile is the current material map.
        if (_TeachingManager.Prompt == PromptType._assemble && _currentSelectedMapTile.mapID == (long)Assets.Core.Module<EquipManager>.Instance.CurrentMaterialMapID && para) {
            Assets.Core.Module<TeachingManager>.Instance.showHorizonPrompt(objt, 130, showMode._left);
            _TeachingManager.setHorizonText(Localization.GetString("teach_click"));
            _assembleCount++;
            _isTeach = true;
        }
    }

    private void ResetTeaching(bool para) {
        TeachingManager _TeachingManager = Assets.Core.Module<TeachingManager>.Instance;
        // Shows or hides the teaching UI object only while the elite prompt is active.
        if (_TeachingManager.Prompt == PromptType._elite) {
            Teaching.Instance._uiObject.SetActiveRecursively(para);
        }
    }

    private void SwitchMap(bool isOld) {//false is open new, true is old
        // Both layout flags are updated first, because SwitchStatus, RefreshMapMark and
        // RefreshMaterialMap read _isOldMap.
        _isOldMap = isOld;
        _getmapver = isOld ? MapRegional.oldmap : MapRegional.newmap;
        EliteCopyTile edit = blackHole.GetComponent<EliteCopyTile>();
        edit.bOldElite = isOld;    //这句话放置于设置显示副本名称的判断之前
        bool isEliteOpen = edit.ResetLockState(); //计算精英副本解锁情况
        int oldlen = OldObjt.Length;
        int newlen = NewObjt.Length;
        // Shows one layout's objects and hides the other's, then removes the loading indicator.
        for (int i = 0; i < newlen; i++) {
            NewObjt[i].SetActiveRecursively(!isOld);
        }
        for (int i = 0; i < oldlen; i++) {
            OldObjt[i].SetActiveRecursively(isOld);
        }

        SwitchShowLoading(false);
        // Refreshes the player, lock and fly states before SwitchStatus moves the main city tile
        // and recomputes the player tile.
        InitialOpenedMap();
        SwitchStatus(isOld);
        // Each layout places the elite entrance, its marker and the elite camera at fixed
        // positions. If the elite copy is still locked, its marker is hidden.
        if (isOld) {
            blackHole.gameObject.transform.localPosition = new Vector3(-18.9f, 0.44f, -2.5f);
            if (isEliteOpen) {
                eliteQuestionShow.gameObject.transform.localPosition = new Vector3(-17.4f, 3.1f, -1f);
            } else {
                eliteQuestionShow.gameObject.SetActiveRecursively(false);
            }
            CamerablackHold.gameObject.transform.localPosition = new Vector3(-7321.8f, -561.88f, -10449.52f);
        } else {
            blackHole.gameObject.transform.localPosition = new Vector3(20.6f, 0.44f, -4.2f);
            if (isEliteOpen) {
                eliteQuestionShow.gameObject.transform.localPosition = new Vector3(18.7f, 3.1f, -2f);
            } else {
                eliteQuestionShow.gameObject.SetActiveRecursively(false);
            }
            CamerablackHold.gameObject.transform.localPosition = new Vector3(6930, -1126f, -10449.52f);
        }
    }

    /// <summary>
    /// Picture and arrow for the new-map switch, greyed out by OnUIToggle at 67 or below.
    /// </summary>
    public UISprite NewArrow;
    public UISprite NewMapPic;
    private void OpenNewmap() {
        Player master = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
        int level = (int)master.GetAttribute(CProto.CONSTANT.Version);
        // Switching is allowed only above 67, the same threshold as the button art; otherwise a
        // notice is shown. The selection is cleared after switching, and the quest marker is
        // hidden in both cases.
        if (level > 67) {
            SwitchMap(false);
            UnSelectMapInfo();
        } else {
            UIMsgCenter.Notify(Localization.instance.Get("map_new_level"), false);
        }
        questionShow.gameObject.SetActive(false);
    }

    private void OpenOldmap() {
        // Switches to the old layout and clears any selection, with no level check.
        SwitchMap(true);
        UnSelectMapInfo();
    }

    public GameObject NewBtn;
    public GameObject OldBtn;
    /// <summary>
    /// True when the player stands on a map above 20000. RefreshCurrentQuestion uses it to require
    /// that a quest tile be on the visible layout before marking it.
    /// </summary>
    private bool _isField;
    private void SwitchStatus(bool isOld) {
        // Moves the main city tile and its location point for the chosen layout. Both placements
        // leave the point's z at 0.7 or 5.6, so UporDown always picks the upper panel for the main
        // city.
        questionShow.SetActiveRecursively(false);
        if (isOld) {
            MapTiles[0].gameObject.transform.localPosition = new Vector3(-0.52f, -1, -0.3187564f);
            MapTiles[0].locationPoint.transform.localPosition = new Vector3(2.07178f, 0.7f, 0.7f);
            // The old layout reassigns AirShipMap to the old airship. In either layout, the
            // airship is repositioned only when the player is at the main city tile (mapID 0).
            AirShipMap = AirShipMapOld;
            if (_currentPlayerTile.mapID == 0) {
                AirShipMap.transform.localPosition = new Vector3(2.144348f, 1f, 1.211196f);
            }
            SetEnterBtn();
        } else {
            MapTiles[0].gameObject.transform.localPosition = new Vector3(6.2f, -5.8f, -1f);
            MapTiles[0].locationPoint.transform.localPosition = new Vector3(-4f, 1f, 5.6f);
            if (_currentPlayerTile.mapID == 0) {
                AirShipMap.transform.localPosition = new Vector3(-3.8f, 2.0f, 5);
            }
            SetEnterBtn();
        }
        SetComponent(isOld);
    }

    private void SetEnterBtn() {
        // Recomputes the player tile the same way RefreshPlayerProperty does. On a map above 20000
        // both switch buttons are hidden; otherwise only the button leading to the other layout is
        // shown.
        _playerScene = Assets.Core.Module<WorldmapModule>.Instance.CurrentMap;
        if (!_allObjectDict.ContainsKey(_playerScene.Id) && Assets.Core.Module<WorldmapModule>.Instance.MainCity != null) {
            _currentPlayerTile = _allObjectDict[Assets.Core.Module<WorldmapModule>.Instance.MainCity.Id];//设置玩家位置
        } else {
            _currentPlayerTile = _allObjectDict[_playerScene.Id];//设置玩家位置
        }

        if (_currentPlayerTile.mapID > 20000) {
            NewBtn.SetActiveRecursively(false);
            OldBtn.SetActiveRecursively(false);
        } else {
            NewBtn.SetActiveRecursively(_isOldMap);
            OldBtn.SetActiveRecursively(!_isOldMap);
        }
    }

    private void SetComponent(bool isOld) {
        // Shows the PVE elements, then refreshes markers and sends the running auto-battle and
        // elite info queries. The bag info string is computed but not used here.
        DisablePVE(true);
        RefreshMapMark(isOld);
        string bagInfo = GetBagInfo();
        AutoBattleQueryRuning();
        QueryEliteInfo();
    }

    private void UnSelectMapInfo() {
        // Clears the selection and cancels the previous tile's wait. Both selection fields end up
        // null, so the auto-battle refresh leaves the buttons alone.
        _currentSelectedMapTile = null;
        if (_oldSelectedMapTile != null) {
            _oldSelectedMapTile.CancelWait();
        }
        _oldSelectedMapTile = _currentSelectedMapTile;
        DisplayTips(false, false);
        RefreshAutoBattleEnable();
    }
    public void JudgeOldOrNew() {
        // Both PVP modes skip layout judgement, use the old layout objects and hide both markers.
        if (_isPVP) {
            InitialPVPMap();
            EnableEliteQuestion(false);
            EnableQuestion(false);
            SwitchShowLoading(false);
            return;
        } else if (_isPVPImperial) {
            InitialPVPMapImperial();
            EnableEliteQuestion(false);
            EnableQuestion(false);
            SwitchShowLoading(false);
            return;
        }

        _playerScene = Assets.Core.Module<WorldmapModule>.Instance.CurrentMap;
        if (!_allObjectDict.ContainsKey(_playerScene.Id) && Assets.Core.Module<WorldmapModule>.Instance.MainCity != null) {
            _currentPlayerTile = _allObjectDict[Assets.Core.Module<WorldmapModule>.Instance.MainCity.Id];//设置玩家位置
        } else {
            _currentPlayerTile = _allObjectDict[_playerScene.Id];//设置玩家位置

        }
        // Map 20201 counts as field and opens the old layout. Other maps above 20030 open the new
        // layout, and maps from 20001 to 20030 open the old one. Each of these returns before the
        // hint is read.
        if (_currentPlayerTile.mapID == 20201) {
            if (_currentPlayerTile.mapID > 20000) {
                _isField = true;
                SwitchMap(true);
                return;
            }
        } else {
            if (_currentPlayerTile.mapID > 20030) {
                _isField = true;
                SwitchMap(false);
                return;
            } else if (_currentPlayerTile.mapID > 20000) {
                _isField = true;
                SwitchMap(true);
                return;
            }
        }
        // Outside the field, the hint reason picks the layout, and the old layout is the default.
        _isField = false;
        Assets.GameLogic.GameModules.Worldmap.WorldmapModule.HintReason hr = Assets.Core.Module<WorldmapModule>.Instance.Reason;
        Quest currentQuest = QuickQuestController.Instance.CurrentQuest;
        switch (hr) {
            case Assets.GameLogic.GameModules.Worldmap.WorldmapModule.HintReason.Question:
                if (currentQuest != null) {
                    QuestData qd = currentQuest.QuestDataObject;
                    // Quest maps from 20031 to 20059 or from 20231 to 20235 open the new layout.
                    // For example, 20045 opens new, while 20060 and 20230 open old.
                    if ((qd.QuestMapID > 20030 && qd.QuestMapID < 20060) || (qd.QuestMapID > 20230 && qd.QuestMapID < 20236)) {
                        SwitchMap(false);
                    } else {
                        SwitchMap(true);
                    }
                } else {
                    SwitchMap(true);
                }
                break;
            case Assets.GameLogic.GameModules.Worldmap.WorldmapModule.HintReason.EquipAssemble:
                // Material map 20201 opens old, IDs above 20030 open new, and anything else,
                // including 0, opens old.
                uint mapId = Assets.Core.Module<EquipManager>.Instance.CurrentMaterialMapID;
                if (mapId == 20201) {
                    SwitchMap(true);
                } else if (mapId > 20030) {
                    SwitchMap(false);
                } else {
                    SwitchMap(true);
                }
                break;
            case Assets.GameLogic.GameModules.Worldmap.WorldmapModule.HintReason.Null:
                EnableQuestion(false);
                SwitchMap(true);
                break;
            default:
                SwitchMap(true);
                break;
        }
    }

    private void InitialPVPMap() {
        // Normal PVP always shows the old layout objects and hides the new ones, then sets up tile
        // bars and the map info request.
        int oldlen = OldObjt.Length;
        int newlen = NewObjt.Length;
        for (int i = 0; i < oldlen; i++) {
            OldObjt[i].SetActiveRecursively(true);
        }
        for (int i = 0; i < newlen; i++) {
            NewObjt[i].SetActiveRecursively(false);
        }
        InitialPVP();
    }

    private void InitialPVPMapImperial() {
        // Imperial PVP uses the same old-layout object setup as normal PVP before its own tile
        // initialization.
        int oldlen = OldObjt.Length;
        int newlen = NewObjt.Length;
        for (int i = 0; i < oldlen; i++) {
            OldObjt[i].SetActiveRecursively(true);
        }
        for (int i = 0; i < newlen; i++) {
            NewObjt[i].SetActiveRecursively(false);
        }
        InitialPVPImperial();
    }

    private void InitialPVPImperial() {
        // DisablePVE(true) scales the enter button back up, but the airship, the main city tile
        // and the enter button are then deactivated again.
        DisablePVE(true);
        AirShipMap.SetActiveRecursively(false);
        if (Assets.Core.Module<WorldmapModule>.Instance != null && Assets.Core.Module<WorldmapModule>.Instance.MainCity != null && MapTiles[0] != null) {
            MapTiles[0].gameObject.SetActiveRecursively(false);
        }
        // Every tile except the main city gets an imperial bar. MainCity is dereferenced without a
        // null check.
        foreach (uint key in _allObjectDict.Keys) {
            if (key != Assets.Core.Module<WorldmapModule>.Instance.MainCity.Id) {
                _allObjectDict[key].CreatePVPImperialBar();
            }
        }
        NewBtn.SetActiveRecursively(false);
        OldBtn.SetActiveRecursively(false);
        PVPQueryBtn.SetActiveRecursively(false);
        EnterBtn.gameObject.SetActiveRecursively(false);
        // All tiles are cleared with null data first. Only tiles whose ids appear in the imperial
        // table then receive their entry and the whole table.
        if (_allObjectDict.Keys.Count > 0) {
            foreach (WorldMapTile item in _allObjectDict.Values) {
                item.ResetPVPImperialTile(null);
            }
        }
        List<object> keyList = null;
        _pvpImperialData.GetKeyList(ref keyList);
        // The table keys are unboxed to short, as in the close path, and keys without a matching
        // tile are skipped.
        foreach (short item in keyList) {
            PVPImperialMapInfoData data = _pvpImperialData.GetData(item) as PVPImperialMapInfoData;
            WorldMapTile tile;
            if (_allObjectDict.TryGetValue((uint)item, out tile)) {
                tile.ResetPVPImperialTile(data);
                tile.getPVPImperialMapInfo(_pvpImperialData);
            }
        }

    }
}
