/*
 * Joins the tactics table, loaded once in the constructor, with the server's per-tactic levels,
 * costs and requirements. RequestTactics and RequestUpgrade only send. The registered handlers
 * take each answer, store the feats and cooldown end it carries, update the tactic list, and then
 * raise TacticsChangeEvent with the result code, which is 0 for the full info answer. The Judge
 * methods read the stored list, so they answer false until an info answer has filled it.
 */
using System;
using System.Collections.Generic;
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using UnityEngine;

namespace Assets.GameLogic.GameModules.TacticsModule
{
    /// <summary>
    /// The master's tactics: asks the server for them, sends upgrades, keeps the feats and the upgrade
    /// cooldown, and raises TacticsChangeEvent on each answer.
    /// </summary>
    public class TacticsModule
    {
        public enum TacticsType
        {
            TypeA,
            TypeB
        }

        public delegate void TacticsChange(byte result);
        public event TacticsChange TacticsChangeEvent;

        private DataManager<TacticsData> _data = new DataManager<TacticsData>();
        /// <summary>
        /// Table rows by ID; a later row with the same ID overwrites an earlier one.
        /// </summary>
        private Dictionary<int, TacticsData> _allTacticsData = new Dictionary<int, TacticsData>();
        /// <summary>
        /// Tactics the master has, built only for server entries that have a table row.
        /// </summary>
        private List<Tactics> _tactics = new List<Tactics>();

        public uint CurrentFeats { get; private set; }

        /// <summary>
        /// The realtimeSinceStartup at which the upgrade cooldown ends.
        /// </summary>
        public float TacticsCDTime { get; private set; }

        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        public Dictionary<int, TacticsData> AllTacticsData
        {
            get { return _allTacticsData; }
        }

        public List<Tactics> AllTactics
        {
            // Returns the live list, which each answer rebuilds or updates in place.
            get { return _tactics; }
        }

        private TacticsModule()
        {
            _data.Load("Data/TacticsData");
            foreach (TacticsData row in _data.Data.Values)
            {
                _allTacticsData[row.ID] = row;
            }
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_TACTICS_INFO, OnTacticsInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_TACTICS_UPGRADE, OnTacticsUpgrade);
        }

        public void RequestTactics()
        {
            CMD_TACTICS_INFOCS cmd = new CMD_TACTICS_INFOCS();
            cmd.Cmd = (int)CmdID.NTF_TACTICS_INFO;
            GameOnlineManager.MainConnection.SendMsg(cmd);
        }

        public void RequestUpgrade(int tacticsID)
        {
            CMD_TACTICS_UPGRADECS cmd = new CMD_TACTICS_UPGRADECS();
            cmd.Cmd = (int)CmdID.NTF_TACTICS_UPGRADE;
            cmd.m_wTacticsID = (ushort)tacticsID;
            GameOnlineManager.MainConnection.SendMsg(cmd);
        }

        public Tactics GetTactics(int tacticsID)
        {
            return _tactics.Find(t => t.ID == tacticsID);
        }

        /// <summary>
        /// True when the master's level meets the tactic's next-level requirement.
        /// </summary>
        public bool JudgeLevel(int tacticsID)
        {
            Tactics tactics = GetTactics(tacticsID);
            // False for a tactic not in the list; otherwise the master's level attribute is
            // compared with UpdateLevel, so level 20 against 20 passes.
            return tactics != null && CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_LEVEL) >= tactics.UpdateLevel;
        }

        /// <summary>
        /// True when the master has the feats the tactic's next level costs.
        /// </summary>
        public bool JudgeFeats(int tacticsID)
        {
            Tactics tactics = GetTactics(tacticsID);
            // Same rule for feats: 500 held against a cost of 500 passes.
            return tactics != null && CurrentFeats >= tactics.Feats;
        }

        private void OnTacticsInfo(ref byte[] data, int msgLen)
        {
            CMD_TACTICS_INFOSC info = new CMD_TACTICS_INFOSC();
            info.Decode(ref data, 0, msgLen);
            SetFeats(info.m_dwFeats, info.m_dwCDTime);
            // The info answer is a full snapshot, so the list is rebuilt, and server tactics with
            // no table row are skipped.
            _tactics.Clear();
            foreach (TacticsObj obj in info.m_astTactics)
            {
                TacticsData row;
                if (_allTacticsData.TryGetValue(obj.m_wTacticsID, out row))
                {
                    _tactics.Add(new Tactics(row, obj));
                }
            }
            FireChange(0);
        }

        private void OnTacticsUpgrade(ref byte[] data, int msgLen)
        {
            CMD_TACTICS_UPGRADESC res = new CMD_TACTICS_UPGRADESC();
            res.Decode(ref data, 0, msgLen);
            // Feats and cooldown are taken from every upgrade answer, whether it failed or not.
            SetFeats(res.m_dwFeats, res.m_dwCDTime);
            TacticsData row;
            if (res.m_bResult == 0 && _allTacticsData.TryGetValue(res.m_stTactics.m_wTacticsID, out row))
            {
                // The upgraded tactic replaces its entry in place, or is added when the list has
                // none.
                int index = _tactics.FindIndex(t => t.ID == res.m_stTactics.m_wTacticsID);
                Tactics tactics = new Tactics(row, res.m_stTactics);
                if (index >= 0)
                {
                    _tactics[index] = tactics;
                }
                else
                {
                    _tactics.Add(tactics);
                }
            }
            // Raised for failed upgrades too, carrying the server's nonzero result.
            FireChange(res.m_bResult);
        }

        private void SetFeats(uint feats, uint cdSeconds)
        {
            CurrentFeats = feats;
            // The cooldown arrives as seconds left and is kept as an end time: at 100.5 seconds
            // since startup, 30 gives 130.5.
            TacticsCDTime = Time.realtimeSinceStartup + cdSeconds;
        }

        private void FireChange(byte result)
        {
            if (TacticsChangeEvent != null)
            {
                TacticsChangeEvent(result);
            }
        }
    }
}
