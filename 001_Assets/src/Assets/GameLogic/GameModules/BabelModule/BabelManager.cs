/*
 * Keeps the babel tower state and ranking from server replies and sends tower requests.
 * OnBabelInfo rebuilds BabelInfo from each info reply, raises BabelInfoEvent and then resets
 * BabelState to 0. OnBabelRank stores the master's own entry and rank and passes only the top list
 * to listeners. RequestFight reads the tower and monster from the last info, so an info reply must
 * have arrived before it is called. No reply handler is registered here for the fight, reward or
 * revive commands.
 */
using System;
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.BabelModule
{
    /// <summary>
    /// The babel tower as the server last sent it; MonsterIndex is -1 once the current tower is cleared.
    /// </summary>
    public class BabelInfo
    {
        public int TowerIndex;
        public int MonsterIndex;
        public int ReviveTimes;
        public int BestRecord;
        public int[] GemReward;
        /// <summary>
        /// Set after construction from the role state, where any nonzero state counts as dead.
        /// </summary>
        public bool IsDead;

        public BabelInfo(int towerIndex, int monsterIndex, int reviveTimes, int bestRecord, int[] gemReward)
        {
            TowerIndex = towerIndex;
            MonsterIndex = monsterIndex;
            ReviveTimes = reviveTimes;
            BestRecord = bestRecord;
            GemReward = gemReward;
        }
    }

    /// <summary>
    /// Babel tower state and ranking. BabelState is 1 while a fight is asked for and 2 while a reward
    /// or a revive is; the next info reply ends it.
    /// </summary>
    public class BabelManager
    {
        public delegate void BabelInfoEventHandler(BabelInfo info);
        public delegate void RefreshBabelRankEventHandler(TowerRank[] ranks);
        public event BabelInfoEventHandler BabelInfoEvent;
        public event RefreshBabelRankEventHandler refreshBabelRankEvent;

        public int BabelState;
        public int SelfRank;

        private BabelInfo _info;
        private TowerRank _selfInfo;

        private BabelManager()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_BABEL_INFO, OnBabelInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_BABEL_RANK, OnBabelRank);
        }

        public BabelInfo Info
        {
            get { return _info; }
        }

        public TowerRank SelfInfo
        {
            get { return _selfInfo; }
        }

        private void OnBabelInfo(ref byte[] data, int msgLen)
        {
            CMD_BABEL_INFOSC result = new CMD_BABEL_INFOSC();
            result.Decode(ref data, 0, msgLen);
            // Replaced rather than updated, so a BabelInfo handed to an earlier listener keeps its
            // old values.
            _info = new BabelInfo((int)result.m_dwCurrentTower, result.m_dwMonsterGroupId, (int)result.m_dwRevivalLeft, (int)result.m_dwMyRecord, result.m_dwGemAward);
            _info.IsDead = result.m_dwRoleStat != 0;
            if (BabelInfoEvent != null)
            {
                BabelInfoEvent(_info);
            }
            // Cleared only after listeners run, so during BabelInfoEvent BabelState still shows
            // which request was pending.
            BabelState = 0;
        }

        private void OnBabelRank(ref byte[] data, int msgLen)
        {
            CMD_BABEL_RANKSC result = new CMD_BABEL_RANKSC();
            result.Decode(ref data, 0, msgLen);
            _selfInfo = result.m_stSelfInfo;
            SelfRank = (int)result.m_stSelfRank;
            if (refreshBabelRankEvent != null)
            {
                // Listeners get only the top entries; the master's own entry and rank stay in
                // SelfInfo and SelfRank.
                refreshBabelRankEvent(result.m_stTopRankInfo);
            }
        }

        private uint RoleID()
        {
            // Going through MasterPlayer creates the master object on first use if it does not
            // exist yet.
            return Module<CharacterManager>.Instance.MasterPlayer().GetRoleID();
        }

        public void RequestInfo()
        {
            CMD_BABEL_INFOCS msg = new CMD_BABEL_INFOCS();
            msg.m_dwRoleID = RoleID();
            msg.Cmd = (UInt16)CmdID.NTF_BABEL_INFO;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void RequestFight()
        {
            // Set before sending and stays 1 until the next info reply resets it.
            BabelState = 1;
            CMD_BABEL_FIGHTCS msg = new CMD_BABEL_FIGHTCS();
            // Uses the tower and monster group from the last info reply unchanged.
            msg.m_dwCurrentTower = _info.TowerIndex;
            msg.m_dwMonsterGroupId = _info.MonsterIndex;
            msg.Cmd = (UInt16)CmdID.NTF_BABEL_FIGHT;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void RequestRewardInfo(int type, int towerIndex)
        {
            CMD_BABEL_AWARDCS msg = new CMD_BABEL_AWARDCS();
            msg.m_dwType = type;
            msg.m_dwTower = towerIndex;
            msg.Cmd = (UInt16)CmdID.NTF_BABEL_AWARD;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void RequestRevivalInfo()
        {
            CMD_BABEL_REVIVALCS msg = new CMD_BABEL_REVIVALCS();
            msg.m_dwRoleID = RoleID();
            msg.Cmd = (UInt16)CmdID.NTF_BABEL_REVIVAL;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void RequestRank()
        {
            CMD_BABEL_RANKCS msg = new CMD_BABEL_RANKCS();
            msg.m_dwRoleID = RoleID();
            msg.Cmd = (UInt16)CmdID.NTF_BABEL_RANK;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }
    }
}
