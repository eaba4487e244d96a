using System;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.Worldmap
{
    public class SceneMap
    {
        public uint Id;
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

        private WorldmapModule()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_QUERY_PVP_MAP_INFO, OnPVPMapInfo);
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
            if (refreshPVPMapInfoEvent != null)
            {
                refreshPVPMapInfoEvent();
            }
        }
    }
}
