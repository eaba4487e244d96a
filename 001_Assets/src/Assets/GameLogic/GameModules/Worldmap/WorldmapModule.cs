/*
 * Tracks the player's place on the world map and the guild territory state, driven by server
 * notifications. The constructor loads the world map, PVP map and dungeon tables and registers
 * four handlers. Request methods send messages whose answers arrive in those handlers, which
 * update state and raise events. OnWorldMapInfo builds SceneMaps, MainCity and CurrentMap; OnWarp
 * moves CurrentMap, loads the scene and resets the state stack; OnAutoBattle records the sweep end
 * time that GetCostTime counts down to; OnPVPMapInfo rebuilds the territory lists. GetSceneMap
 * caches SceneMap objects by id, so all handlers share and overwrite the same instances.
 */
using System;
using System.Collections.Generic;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.Worldmap
{
    /// <summary>
    /// One world map entry. Instances are cached by GetSceneMap, and their Open, Unlock and
    /// Sweepable flags are overwritten by every world map info message.
    /// </summary>
    public class SceneMap
    {
        public uint Id;
        public string Name;
        public string Description;
        public bool Unlock;
        public bool Open;
        public bool Sweepable;
        public List<uint> AdjoinMaps = new List<uint>();
    }

    /// <summary>
    /// The world map state: the main city, and warpHandle raised with each warp's result and map. A
    /// warp into a world or lord boss map opens that boss's HUD; any other warp closes it.
    /// </summary>
    public class WorldmapModule
    {
        public delegate void WarpHandler(uint result, uint mapId);
        public delegate void RefreshPVPMapInfoEventHandler();
        public delegate void WorldMapOpenEventHandler(bool closed);
        public delegate void AutoBattleEventHandler();

        public enum HintReason
        {
            Null,
            Question,
            EquipAssemble,
        }

        /// <summary>
        /// Values to compare with CurrentPVPState, which OnPVPMapInfo copies from the server's map
        /// state.
        /// </summary>
        public static class PVPState
        {
            public const int NONE = 0;
            public const int REST = 3;
        }

        public event WarpHandler warpHandle;
        public event RefreshPVPMapInfoEventHandler refreshPVPMapInfoEvent;
        public event WorldMapOpenEventHandler worldMapOpenEvent;
        public event AutoBattleEventHandler autoBattleStartEvent;
        public event AutoBattleEventHandler autoBattleMonsterEvent;
        public event AutoBattleEventHandler autoBattleOpenEvent;
        public event AutoBattleEventHandler autoBattleStopEvent;
        public event AutoBattleEventHandler autoBattleGainEvent;
        public event AutoBattleEventHandler autoBattleFinishEvent;
        public event AutoBattleEventHandler autoBattleAccelerateEvent;

        public bool InPVP { get; set; }

        public bool InPVPImperial { get; set; }

        public int CurrentPVPState { get; set; }

        public List<PVPMapInfo> OwnMaps = new List<PVPMapInfo>();

        public List<PVPMapInfo> NearMaps = new List<PVPMapInfo>();

        public HintReason Reason { get; set; }

        public bool IsAutoBattle { get; set; }

        public bool IsElite { get; set; }

        public bool ShowLoading { get; set; }

        /// <summary>
        /// Null until the first world map info message arrives; after that it has one entry per
        /// world map table key.
        /// </summary>
        public SceneMap[] SceneMaps { get; private set; }

        public EliteCopy EliteCopyInst { get; private set; }

        /// <summary>
        /// The Time.time at which the running sweep ends, taken from the server's remaining
        /// seconds.
        /// </summary>
        private float _autoBattleEndTime;

        public static WorldmapModule Instance
        {
            get { return Assets.Core.Module<WorldmapModule>.Instance; }
        }

        public SceneMap MainCity { get; set; }

        public SceneMap CurrentMap { get; set; }

        /// <summary>
        /// Set by Warp and cleared by OnWarp whatever the result, so it stays true until the server
        /// answers.
        /// </summary>
        public bool InWarping { get; set; }

        public string BattleScene { get; set; }

        /// <summary>
        /// Every territory of the latest answer, in server order. OwnMaps and NearMaps hold subsets
        /// of these same objects.
        /// </summary>
        public List<PVPMapInfo> ShowPvpMapInfos = new List<PVPMapInfo>();

        private DataManager<PVPMapData> _pvpMapData = new DataManager<PVPMapData>();

        private DataManager<WorldMapData> _worldMapData = new DataManager<WorldMapData>();
        private DataManager<DungeonData> _dungeonData = new DataManager<DungeonData>();
        /// <summary>
        /// Cache filled only by GetSceneMap, keyed by map id.
        /// </summary>
        private Dictionary<uint, SceneMap> _sceneMaps = new Dictionary<uint, SceneMap>();

        private WorldmapModule()
        {
            _worldMapData.Load("Data/WorldMapData");
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_QUERY_PVP_MAP_INFO, OnPVPMapInfo);
            _pvpMapData.Load("Data/PVPMapData");
            _dungeonData.Load("Data/DungeonData");
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_WORLDMAP_INFO, OnWorldMapInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_WORLDMAP_WARP, OnWarp);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_WORLDMAP_AUTOBATTLE, OnAutoBattle);
            // The elite stages get their own EliteCopy, which registers its own handler.
            EliteCopyInst = new EliteCopy();
        }

        public bool InMainCity()
        {
            // Returns false until both MainCity and CurrentMap are known, which is before the
            // first world map info message.
            return MainCity != null && CurrentMap != null && CurrentMap.Id == MainCity.Id;
        }

        public void FireWorldMapOpenEvent(bool closed)
        {
            if (worldMapOpenEvent != null)
            {
                worldMapOpenEvent(closed);
            }
        }

        public void Warp(uint mapId, int x, int activityId, int y)
        {
            CMD_WORLDMAP_WARPCS msg = new CMD_WORLDMAP_WARPCS();
            msg.m_dwMapID = mapId;
            // activityId is narrowed to 16 bits, so 70000 arrives as 4464.
            msg.m_dwActivityID = (UInt16)activityId;
            msg.Cmd = (UInt16)CmdID.NTF_WORLDMAP_WARP;
            InWarping = true;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public short GetDungeonIdByMapId(short mapId)
        {
            WorldMapData data = _worldMapData.GetData(mapId) as WorldMapData;
            // A map id the table lacks yields dungeon id 0.
            return data != null ? data.serverID : (short)0;
        }

        public int GetCostTime()
        {
            // Rounds the remaining seconds up and floors the result at zero. With 12.2 seconds
            // left it gives 13, and an end time already passed gives 0, not a negative count.
            return Math.Max(0, UnityEngine.Mathf.CeilToInt(_autoBattleEndTime - UnityEngine.Time.time));
        }

        public void AutoBattle(int mapId, int action, int repeat)
        {
            SendAutoBattle((uint)mapId, action, repeat, 0);
        }

        /// <summary>
        /// An elite sweep sends the chapter id in the map id field, with a repeat of 1 and elite
        /// flag 1. A normal sweep sends the map id with elite flag 0.
        /// </summary>
        public void AutoBattleElite(short chapterId, int action)
        {
            SendAutoBattle((uint)chapterId, action, 1, 1);
        }

        /// <summary>
        /// Builds the one sweep message both entry points share; action is narrowed to 8 bits and
        /// repeat to 16.
        /// </summary>
        private void SendAutoBattle(uint mapId, int action, int repeat, byte elite)
        {
            CMD_WORLDMAP_AUTOBATTLECS msg = new CMD_WORLDMAP_AUTOBATTLECS();
            msg.m_dwMapID = mapId;
            msg.m_byAction = (byte)action;
            msg.m_byElite = elite;
            msg.m_wRepeat = (UInt16)repeat;
            msg.Cmd = (UInt16)CmdID.NTF_WORLDMAP_AUTOBATTLE;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnAutoBattle(ref byte[] data, int msgLen)
        {
            CMD_WORLDMAP_AUTOBATTLESC info = new CMD_WORLDMAP_AUTOBATTLESC();
            info.Decode(ref data, 0, msgLen);
            // A failed answer changes nothing: not the end time, not IsAutoBattle, and no event
            // fires.
            if (info.m_byResult != (byte)CONSTANT.AUTOBATTLE_RESULT_SUCCESS)
            {
                return;
            }
            // Reset on every successful answer whatever the action, so GetCostTime follows the
            // server's latest remaining seconds.
            _autoBattleEndTime = UnityEngine.Time.time + info.m_dwLeftSeconds;
            AutoBattleEventHandler handler = null;
            // An action not listed leaves handler null, so no event fires even though the end time
            // was updated.
            switch (info.m_byAction)
            {
                case (byte)CONSTANT.AUTOBATTLE_ACTION_START:
                    IsAutoBattle = info.m_dwLeftSeconds > 0;
                    handler = autoBattleStartEvent;
                    break;
                case (byte)CONSTANT.AUTOBATTLE_ACTION_STOP:
                    IsAutoBattle = false;
                    handler = autoBattleStopEvent;
                    break;
                case (byte)CONSTANT.AUTOBATTLE_ACTION_QUERY_GAIN:
                    handler = autoBattleGainEvent;
                    break;
                case (byte)CONSTANT.AUTOBATTLE_ACTION_QUERY_MONSTERS:
                    IsAutoBattle = info.m_dwLeftSeconds > 0;
                    // A monster query also serves as a state check. With time left the sweep
                    // counts as running and autoBattleOpenEvent fires; otherwise
                    // autoBattleMonsterEvent fires.
                    handler = IsAutoBattle ? autoBattleOpenEvent : autoBattleMonsterEvent;
                    break;
                case (byte)CONSTANT.AUTOBATTLE_ACTION_ACCELERATE:
                    handler = autoBattleAccelerateEvent;
                    break;
                case (byte)CONSTANT.AUTOBATTLE_ACTION_FINISH:
                    IsAutoBattle = false;
                    handler = autoBattleFinishEvent;
                    break;
            }
            if (handler != null)
            {
                handler();
            }
        }

        private void OnWorldMapInfo(ref byte[] data, int msgLen)
        {
            CMD_WORLDMAP_INFOSC info = new CMD_WORLDMAP_INFOSC();
            info.Decode(ref data, 0, msgLen);
            List<int> open = new List<int>(info.m_adwOpenMapIDs);
            List<SceneMap> maps = new List<SceneMap>();
            // Every key of the world map table gets an entry, so SceneMaps follows the table, not
            // the server's list. A key in the open list gets Open, Unlock and Sweepable all true.
            // The main city gets Open and Unlock but never Sweepable, and every other key gets all
            // three false.
            foreach (Int16 key in _worldMapData.Data.Keys)
            {
                SceneMap map = GetSceneMap((uint)key);
                map.Open = open.Contains(key) || key == info.m_dwMainCityID;
                map.Unlock = map.Open;
                map.Sweepable = map.Open && key != info.m_dwMainCityID;
                maps.Add(map);
            }
            SceneMaps = maps.ToArray();
            // MainCity is null if its id is missing from the table.
            MainCity = GetSceneMap(info.m_dwMainCityID);
            // A current map the table lacks still gets a bare SceneMap holding only its id, so
            // CurrentMap is non-null after this message.
            CurrentMap = GetSceneMap(info.m_dwCurMapID) ?? new SceneMap { Id = info.m_dwCurMapID };
        }

        private void OnWarp(ref byte[] data, int msgLen)
        {
            CMD_WORLDMAP_WARPSC info = new CMD_WORLDMAP_WARPSC();
            info.Decode(ref data, 0, msgLen);
            // Cleared before the result check, so a failed warp also ends the warping state.
            InWarping = false;
            // Result 0 counts as success. Any other result skips the scene change but is still
            // passed to warpHandle.
            if (info.m_dwResult == 0)
            {
                CurrentMap = GetSceneMap(info.m_dwMapID) ?? new SceneMap { Id = info.m_dwMapID };
                // InMainCity reads the CurrentMap just set. The main city loads the MainCity
                // scene; map 7 would load Map7.
                Assets.Core.SceneManager.Instance.LoadLevelScene(InMainCity() ? "MainCity" : "Map" + info.m_dwMapID, false);
                DungeonModule.DungeonModule.Instance.State = new DungeonModule.DungeonState { Current = CharacterModule.CharacterManager.Instance.Master };
                // The stack is emptied before a single state, named by its class name, is pushed.
                Assets.Core.StateManager.Instance.PopAllState();
                Assets.Core.StateManager.Instance.PushState((InMainCity() ? typeof(GameStates.InMainCityState) : typeof(DungeonModule.DungeonState)).Name);
                DungeonData dungeon = _dungeonData.GetData(GetDungeonIdByMapId((short)info.m_dwMapID)) as DungeonData;
                // A map without a dungeon row counts as the main city, so both boss HUDs close.
                int kind = dungeon != null ? dungeon.dungeonType : (int)CONSTANT.PLAY_MAINCITY;
                MainUI.Instance.ShowUIBlock("PVPWorldBossUI", kind == (int)CONSTANT.PLAY_DUNGEON_PVP_WORLDBOSS);
                MainUI.Instance.ShowUIBlock("PVPLordBossUI", kind == (int)CONSTANT.PLAY_DUNGEON_PVP_LORDBOSS);
            }
            if (warpHandle != null)
            {
                warpHandle(info.m_dwResult, info.m_dwMapID);
            }
        }

        public void WarpMainCity()
        {
            CMD_WORLDMAP_WARPCS msg = new CMD_WORLDMAP_WARPCS();
            // With MainCity unknown, the request names map 0.
            msg.m_dwMapID = MainCity != null ? MainCity.Id : 0;
            msg.Cmd = (UInt16)CmdID.NTF_WORLDMAP_WARP;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        /// <summary>
        /// The map of the given id, named from the world map table; null for an id the table lacks.
        /// </summary>
        public SceneMap GetSceneMap(uint id)
        {
            SceneMap map;
            if (!_sceneMaps.TryGetValue(id, out map))
            {
                WorldMapData data = _worldMapData.GetData((Int16)id) as WorldMapData;
                if (data == null)
                {
                    return null;
                }
                map = new SceneMap();
                map.Id = id;
                map.Name = data.name;
                DungeonData dungeon = _dungeonData.GetData(data.serverID) as DungeonData;
                map.Description = dungeon != null ? dungeon.desc : string.Empty;
                // Only maps that are found get cached; a missing id is looked up again on every
                // call.
                _sceneMaps[id] = map;
            }
            return map;
        }

        public void RequestPVPMapInfo(uint gangID)
        {
            CMD_QUERY_PVP_MAP_INFOCS msg = new CMD_QUERY_PVP_MAP_INFOCS();
            msg.m_dwGangID = gangID;
            msg.Cmd = (UInt16)CmdID.NTF_QUERY_PVP_MAP_INFO;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnPVPMapInfo(ref byte[] data, int msgLen)
        {
            CMD_QUERY_PVP_MAP_INFOSC info = new CMD_QUERY_PVP_MAP_INFOSC();
            info.Decode(ref data, 0, msgLen);
            ShowPvpMapInfos.Clear();
            OwnMaps.Clear();
            NearMaps.Clear();
            CurrentPVPState = info.m_stGangMaps.m_dwMapStat;
            // Decides which territories count as the player's own. An owner of 0 never matches,
            // even when the player's gang id is 0.
            uint gangId = CharacterModule.CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_GANG_ID);
            for (int i = 0; i < info.m_stGangMaps.m_stMaps.Length; i++)
            {
                PVPMapInfo map = new PVPMapInfo();
                map.MapData = info.m_stGangMaps.m_stMaps[i];
                map.BaseData = _pvpMapData.GetData((short)map.MapData.m_dwMapID) as PVPMapData;
                // An index past the bid result array reads as 0.
                map.BidResult = i < info.m_abyBidResult.Length ? info.m_abyBidResult[i] : (byte)0;
                ShowPvpMapInfos.Add(map);
                if (map.MapData.m_dwOwnerGangID != 0 && map.MapData.m_dwOwnerGangID == gangId)
                {
                    OwnMaps.Add(map);
                }
                // Independent of ownership, so a map can be in both OwnMaps and NearMaps.
                if (map.MapData.m_bCanDrop != 0)
                {
                    NearMaps.Add(map);
                }
            }
            if (refreshPVPMapInfoEvent != null)
            {
                refreshPVPMapInfoEvent();
            }
        }
    }
}
