using System;
using System.Collections.Generic;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.Worldmap
{
    public class SceneMap
    {
        public uint Id;
        public string Name;
    }

    /// <summary>
    /// The world map state: the main city, and warpHandle raised with each warp's result and map.
    /// </summary>
    public class WorldmapModule
    {
        public delegate void WarpHandler(uint result, uint mapId);
        public delegate void RefreshPVPMapInfoEventHandler();

        public event WarpHandler warpHandle;
        public event RefreshPVPMapInfoEventHandler refreshPVPMapInfoEvent;

        public static WorldmapModule Instance
        {
            get { return Assets.Core.Module<WorldmapModule>.Instance; }
        }

        public SceneMap MainCity { get; set; }

        public SceneMap CurrentMap { get; set; }

        public bool InWarping { get; set; }

        public string BattleScene { get; set; }

        public List<PVPMapInfo> ShowPvpMapInfos = new List<PVPMapInfo>();

        private DataManager<PVPMapData> _pvpMapData = new DataManager<PVPMapData>();

        private DataManager<WorldMapData> _worldMapData = new DataManager<WorldMapData>();
        private Dictionary<uint, SceneMap> _sceneMaps = new Dictionary<uint, SceneMap>();

        private WorldmapModule()
        {
            _worldMapData.Load("Data/WorldMapData");
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_QUERY_PVP_MAP_INFO, OnPVPMapInfo);
            _pvpMapData.Load("Data/PVPMapData");
        }

        public void WarpMainCity()
        {
            CMD_WORLDMAP_WARPCS msg = new CMD_WORLDMAP_WARPCS();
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
            for (int i = 0; i < info.m_stGangMaps.m_stMaps.Length; i++)
            {
                PVPMapInfo map = new PVPMapInfo();
                map.MapData = info.m_stGangMaps.m_stMaps[i];
                map.BaseData = _pvpMapData.GetData((short)map.MapData.m_dwMapID) as PVPMapData;
                map.BidResult = i < info.m_abyBidResult.Length ? info.m_abyBidResult[i] : (byte)0;
                ShowPvpMapInfos.Add(map);
            }
            if (refreshPVPMapInfoEvent != null)
            {
                refreshPVPMapInfoEvent();
            }
        }
    }
}
