/*
 * Keeps the world map's elite stage list in step with the server. The constructor loads the
 * monster group table and registers OnEliteInfo for the elite info command, the same command id
 * RequestWorldMapEliteInfo sends. Each answer replaces Stages wholesale, names each stage from the
 * table, and then raises eliteInfoEvent. HasOpenStage only reads Stages, so it reflects the latest
 * answer and returns false before any answer has come.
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
    /// One elite stage as the chapter view shows it.
    /// </summary>
    public class SMonGrpIdAndMapId
    {
        public uint MapId;
        public short MonGrpId;
        public string monName;
        public int monQuality;
        public bool bAvail;
        public bool bSweep;
    }

    /// <summary>
    /// The elite stages of the world map, as the server last sent them; eliteInfoEvent is raised on each answer.
    /// </summary>
    public class EliteCopy
    {
        public delegate void EliteInfoEventHandler();

        public event EliteInfoEventHandler eliteInfoEvent;

        public List<SMonGrpIdAndMapId> Stages = new List<SMonGrpIdAndMapId>();

        private DataManager<MonsterGroupData> _monsterGroupData = new DataManager<MonsterGroupData>();

        public EliteCopy()
        {
            _monsterGroupData.Load("Data/MonsterGroupData");
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_WORLDMAP_ELITEINFO, OnEliteInfo);
        }

        public void RequestWorldMapEliteInfo()
        {
            CMD_WORLDMAP_ELITEINFOCS msg = new CMD_WORLDMAP_ELITEINFOCS();
            msg.Cmd = (UInt16)CmdID.NTF_WORLDMAP_ELITEINFO;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        /// <summary>
        /// Whether a stage of the old region (maps up to 20030) or of the new one is open.
        /// </summary>
        public bool HasOpenStage(bool oldRegion)
        {
            foreach (SMonGrpIdAndMapId stage in Stages)
            {
                // A MapId of exactly 20030 counts as old region and 20031 as new. A stage matches
                // only if it is available and its side of that boundary equals oldRegion.
                if (stage.bAvail && (stage.MapId <= 20030) == oldRegion)
                {
                    return true;
                }
            }
            return false;
        }

        private void OnEliteInfo(ref byte[] data, int msgLen)
        {
            CMD_WORLDMAP_ELITEINFOSC info = new CMD_WORLDMAP_ELITEINFOSC();
            info.Decode(ref data, 0, msgLen);
            // Clearing first means stages missing from a newer answer disappear instead of
            // lingering.
            Stages.Clear();
            // The count comes from m_adwMapIDs_arraylen, and the other arrays are indexed by the
            // same i, so each array of the message must hold at least that many entries.
            for (int i = 0; i < info.m_adwMapIDs_arraylen; i++)
            {
                SMonGrpIdAndMapId stage = new SMonGrpIdAndMapId();
                stage.MapId = (uint)info.m_adwMapIDs[i];
                stage.MonGrpId = (short)info.m_adwMonGrpIDs[i];
                MonsterGroupData group = _monsterGroupData.GetData(stage.MonGrpId) as MonsterGroupData;
                // A group id missing from the table gives an empty name, not an error.
                stage.monName = group != null ? group.name : string.Empty;
                stage.monQuality = info.m_adwQualities[i];
                // Any nonzero value counts as true, for both the available and the sweep flag.
                stage.bAvail = info.m_adwAvail[i] != 0;
                stage.bSweep = info.m_adwSweep[i] != 0;
                Stages.Add(stage);
            }
            if (eliteInfoEvent != null)
            {
                eliteInfoEvent();
            }
        }
    }
}
