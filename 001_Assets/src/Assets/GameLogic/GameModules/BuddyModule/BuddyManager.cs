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
            Tavern = new Tavern();
        }
    }

    public class BuddyTeam
    {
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
            return _buddys.Find(p => p != null && p.GetRoleID() == roleID);
        }
    }

    public class Barrack
    {
        public void Reset()
        {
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
