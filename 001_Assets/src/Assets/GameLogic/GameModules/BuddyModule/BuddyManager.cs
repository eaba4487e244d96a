/*
 * Holds the master's buddy team, barrack and tavern in one module instance. BuddyTeam rebuilds its
 * players from each team info reply: it destroys the previous game objects and creates one
 * persistent object per role, then raises BuddyTeamChangeEvent. Barrack either empties the team
 * list locally or asks the server to remove a role. RequestLeaveTeam only sends; _buddys changes
 * only in OnTeamInfo or Reset.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.BuddyModule
{
    /// <summary>
    /// The master's buddies: the team in play and the barrack they are managed from.
    /// </summary>
    public class BuddyManager
    {
        public BuddyTeam BuddyTeam { get; private set; }
        public Barrack Barrack { get; private set; }
        public Tavern Tavern { get; private set; }
        public bool IsAG { get; set; }

        public static BuddyManager Instance
        {
            get { return Assets.Core.Module<BuddyManager>.Instance; }
        }

        public static string playerName
        {
            get { return CharacterManager.Instance.MasterPlayer().Name; }
        }

        private BuddyManager()
        {
            BuddyTeam = new BuddyTeam();
            Barrack = new Barrack();
            // Registered after BuddyTeam is created, because the handler is bound to that
            // instance.
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_BARRACK_TEAM_INFO, BuddyTeam.OnTeamInfo);
            Tavern = new Tavern();
        }
    }

    public class BuddyTeam
    {
        public delegate void BuddyTeamChange();

        public event BuddyTeamChange BuddyTeamChangeEvent;

        private List<Player> _buddys = new List<Player>();

        public static List<Player> S_Buddys
        {
            get { return BuddyManager.Instance.BuddyTeam.GetBuddys(); }
        }

        public List<Player> GetBuddys()
        {
            return _buddys;
        }

        public Player GetBuddyByRoleID(uint roleID)
        {
            // Null entries are skipped; the result is null when no buddy has the role.
            return _buddys.Find(p => p != null && p.GetRoleID() == roleID);
        }

        /// <summary>
        /// The server's team list replaces the buddies, each a player object of its own.
        /// </summary>
        public void OnTeamInfo(ref byte[] data, int msgLen)
        {
            CMD_BARRACK_TEAM_INFOSC info = new CMD_BARRACK_TEAM_INFOSC();
            info.Decode(ref data, 0, msgLen);
            foreach (Player old in _buddys)
            {
                // Unity's bool check skips players whose object was already destroyed.
                if (old)
                {
                    UnityEngine.Object.Destroy(old.gameObject);
                }
            }
            _buddys.Clear();
            foreach (RoleDynamicInfo role in info.m_astRole)
            {
                UnityEngine.GameObject go = new UnityEngine.GameObject("Buddy" + role.m_dwRoleID);
                // Kept across scene loads; only the next team reply destroys it.
                UnityEngine.Object.DontDestroyOnLoad(go);
                new UnityEngine.GameObject("Appearance").transform.parent = go.transform;
                Player buddy = go.AddComponent<Player>();
                // The base ID is narrowed to short to look up the role table row.
                buddy.SetRoleInfo(role, CharacterManager.Instance.GetPlayerData((short)role.m_dwBaseID));
                _buddys.Add(buddy);
            }
            if (BuddyTeamChangeEvent != null)
            {
                BuddyTeamChangeEvent();
            }
        }
    }

    public class Barrack
    {
        public void Reset()
        {
            // Empties the same list that GetBuddys returns.
            BuddyManager.Instance.BuddyTeam.GetBuddys().Clear();
        }

        public void RequestLeaveTeam(uint roleID)
        {
            CMD_BARRACK_LEAVE_TEAMCS cmd = new CMD_BARRACK_LEAVE_TEAMCS();
            cmd.Cmd = (int)CmdID.NTF_BARRACK_LEAVE_TEAM;
            cmd.m_dwRoleID = roleID;
            GameOnlineManager.MainConnection.SendMsg(cmd);
        }
    }
}
