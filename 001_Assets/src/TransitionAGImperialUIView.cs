using System;
using UnityEngine;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.Worldmap;
using CProto;

/// <summary>
/// The imperial battle entry: asks for the imperial maps and their owners, keeps them as last received
/// for the world map's imperial bars, and shows the world map in imperial mode.
/// </summary>
public class TransitionAGImperialUIView : MonoBehaviour
{
    public static MapDataNew[] PVPImperialMapDataNew = new MapDataNew[0];
    public static int PVPImperialMapDataNewLen;

    void Start()
    {
        GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_QUERY_PVP_IMPERIAL_MAP_INFO, OnImperialMapInfo);
    }

    void OnDestroy()
    {
        GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CmdID.NTF_QUERY_PVP_IMPERIAL_MAP_INFO, OnImperialMapInfo);
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            CMD_QUERY_PVP_IMPERIAL_MAP_INFOCS msg = new CMD_QUERY_PVP_IMPERIAL_MAP_INFOCS();
            msg.Cmd = (UInt16)CmdID.NTF_QUERY_PVP_IMPERIAL_MAP_INFO;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }
    }

    void OnImperialMapInfo(ref byte[] data, int msgLen)
    {
        CMD_QUERY_PVP_IMPERIAL_MAP_INFOSC info = new CMD_QUERY_PVP_IMPERIAL_MAP_INFOSC();
        info.Decode(ref data, 0, msgLen);
        PVPImperialMapDataNew = info.m_stGangMaps.m_stMaps;
        PVPImperialMapDataNewLen = info.m_stGangMaps.m_stMaps_arraylen;
        WorldmapModule.Instance.InPVPImperial = true;
        MainUI.Instance.ShowUIBlock("WorldMap", true);
    }
}
