using System;
using System.Collections.Generic;
using System.IO;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.Worldmap
{
    /// <summary>
    /// A map of the world, read from the SceneMap table: its id and name.
    /// </summary>
    public class SceneMap : DataBase
    {
        public uint Id;
        public string Name;

        public Int16 Key()
        {
            return (Int16)Id;
        }

        public void Decode(MemoryStream s)
        {
            Id = (uint)TableReader.Int32(s);
            Name = TableReader.String(s);
        }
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

        private DataManager<SceneMap> _sceneMaps = new DataManager<SceneMap>();

        private WorldmapModule()
        {
            _sceneMaps.Load("Data/SceneMap");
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

        public SceneMap GetSceneMap(uint id)
        {
            return _sceneMaps.GetData((Int16)id) as SceneMap;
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
