/*
 * Keeps the client's state for the tower mode. The private constructor registers handlers for the
 * info, award and rank replies. The handlers decode each reply into EveningInfo or the rank fields
 * and raise EveningInfoEvent or refreshEveningRankEvent so subscribed views redraw. The Send
 * methods only build and send requests, and any resulting state arrives later through those
 * handlers. Dispose removes the same three handlers.
 */
using CProto;
using System;
using System.Collections.Generic;

using Assets.Core.DataManager;
using Assets.Core.Network;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.EquipModule;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.EveningModule
{
    /// <summary>
    /// Each info reply creates a new instance instead of updating the old one, so a reference a
    /// subscriber keeps is not changed by later replies.
    /// </summary>
    public class EveningInfo
    {

        /// <summary>
        /// Static and shared across instances: it starts at 3 and is replaced by the result of each
        /// award reply.
        /// </summary>
        public static int checkReward = 3;
        //throne: 宝座(区别寻宝殿)
        //当前宝座:
        public int TowerIndex;
        //当前怪物
        public int MonsterIndex;
        //重生次数
        public int RevivalTimes;
        //最高记录
        public int Best;
        //领取奖励状态(-1/可领，0/没开启，1/已领取)
        public int[] TowerState;
        //是否死亡
        public bool isDead;
        //今日重置次数
        public int ResetTimes;
        //道具重置剩余次数
        public int ItemResetTimes;
        /// <summary>
        /// Set to the row count of the loaded GodTower table when the info reply is handled.
        /// </summary>
        public int MaxTower;
        /// <summary>
        /// TowerState keeps the passed array itself; isDead, ResetTimes and ItemResetTimes are not
        /// set here but right after construction in OnEveningInfo.
        /// </summary>
        public EveningInfo(int towerIndex, int monsterIndex, int reviveTimes, int bestRecord, int[] gemReward, int maxTower)
        {
            TowerIndex = towerIndex;
            MonsterIndex = monsterIndex;
            RevivalTimes = reviveTimes;
            Best = bestRecord;
            TowerState = gemReward;
            MaxTower = maxTower;
        }
    }

    public class EveningManager : IDisposable
    {
        public Assets.Core.DataManager.DataManager<EveningTowerData> _Data = new Assets.Core.DataManager.DataManager<EveningTowerData>();


        // 当前黑夜神殿信息
        private EveningInfo _currentEveningInfo;

        private TowerRank[] _ranks;

        private TowerRank _selfInfo;

        public int SelfRank;
        #region 注册开放消息
        public delegate void EveningInfoEventHandler(EveningInfo info);
        public delegate void RefreshEveningRankEventHandler(TowerRank[] ranks);
        public event EveningInfoEventHandler EveningInfoEvent;
        public event RefreshEveningRankEventHandler refreshEveningRankEvent;
        #endregion



        /// <summary>
        /// Registers the three reply handlers and loads the GodTower table whose row count becomes
        /// MaxTower.
        /// </summary>
        private EveningManager()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_GODSTREASURE_TOWER_INFO, OnEveningInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_GODSTREASURE_TOWER_AWARD, OnEveningAward);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_GODSTREASURE_TOWER_RANK, OnEveningRank);
            _Data.Load("Data/GodTower");
        }

        public EveningInfo CurrentEveningInfo
        {
            get
            {
                return _currentEveningInfo;
            }
        }

        public TowerRank[] Ranks
        {
            get
            {
                return _ranks;
            }
        }

        public TowerRank SelfInfo
        {
            get
            {
                return _selfInfo;
            }
        }

        #region 处理服务器协议
        public void Dispose()
        {
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CmdID.NTF_GODSTREASURE_TOWER_INFO, OnEveningInfo);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CmdID.NTF_GODSTREASURE_TOWER_AWARD, OnEveningAward);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CmdID.NTF_GODSTREASURE_TOWER_RANK, OnEveningRank);
        }
        #endregion

        #region 协议处理
        private void OnEveningInfo(ref byte[] data, int msgLen)
        {
            //黑夜信息
            CMD_GODSTREASURE_TOWER_INFOSC result = new CMD_GODSTREASURE_TOWER_INFOSC();
            result.Decode(ref data, 0, msgLen);
            // Any nonzero role state counts as dead, and the event is raised only after every
            // field has been set.
            _currentEveningInfo = new EveningInfo((int)result.m_dwCurrentTower, (int)result.m_dwMonsterGroupId, (int)result.m_dwRevivalLeft, (int)result.m_dwMyRecord, result.m_dwGemAward, _Data.Data.Count);
            _currentEveningInfo.isDead = result.m_dwRoleStat == 0 ? false : true;
            _currentEveningInfo.ResetTimes = (int)result.m_dwResetCnt;
            _currentEveningInfo.ItemResetTimes = (int)result.m_dwItemResetCnt;
            sendInfoData();
        }
        private void sendInfoData()
        {
            // With no subscriber, the new info is only stored and can be read through
            // CurrentEveningInfo.
            if (EveningInfoEvent != null)
            {
                EveningInfoEvent(_currentEveningInfo);
            }
        }
        private void OnEveningAward(ref byte[] data, int msgLen)
        {
            CMD_GODSTREASURE_TOWER_AWARDSC result = new CMD_GODSTREASURE_TOWER_AWARDSC();
            result.Decode(ref data, 0, msgLen);
            // Only the static checkReward changes and no event is raised, so views see the new
            // value only when they read it.
            EveningInfo.checkReward = (int)result.m_dwResult;
        }
        private void OnEveningRank(ref byte[] data, int msgLen)
        {
            CMD_GODSTREASURE_TOWER_RANKSC result = new CMD_GODSTREASURE_TOWER_RANKSC();
            result.Decode(ref data, 0, msgLen);
            // An empty top list leaves the previous ranks, self info and SelfRank in place and
            // raises no event; otherwise the list is copied into a new array before the event
            // fires.
            if (result.m_stTopRankInfo_arraylen > 0)
            {
                _ranks = new TowerRank[result.m_stTopRankInfo.Length];
                result.m_stTopRankInfo.CopyTo(_ranks, 0);
                _selfInfo = result.m_stSelfInfo;
                SelfRank = (int)result.m_stSelfRank;
                FireRefreshBabelRankEvent();
            }
        }

        /// <summary>
        /// Public, so callers can resend the stored ranks; subscribers receive null if no non-empty
        /// rank reply has arrived yet.
        /// </summary>
        public void FireRefreshBabelRankEvent()
        {
            if (refreshEveningRankEvent != null)
            {
                refreshEveningRankEvent(_ranks);
            }
        }
        #endregion

        #region 发送服务器协议
        public void SendEveningInfo(uint playerId)
        {
            //请求黑夜神殿信息
            CMD_GODSTREASURE_TOWER_INFOCS result = new CMD_GODSTREASURE_TOWER_INFOCS();
            result.m_dwRoleID = playerId;
            result.Cmd = (UInt16)CmdID.NTF_GODSTREASURE_TOWER_INFO;
            GameOnlineManager.MainConnection.SendMsg(result);
        }

        public void SendRestEvening(uint playerId)
        {
            //请求重置黑夜神殿
            CMD_GODSTREASURE_TOWER_RESETCS result = new CMD_GODSTREASURE_TOWER_RESETCS();
            result.m_dwRoleID = playerId;
            result.Cmd = (UInt16)CmdID.NTF_GODSTREASURE_TOWER_RESET;
            GameOnlineManager.MainConnection.SendMsg(result);
        }

        /// <summary>
        /// Fight and auto requests carry only tower and monster fields and no role ID, unlike the
        /// info, reset, revival and rank requests.
        /// </summary>
        public void SendFightEvening(int towerNumber, int monsterId)
        {
            //请求挑战黑夜神殿
            CMD_GODSTREASURE_TOWER_FIGHTCS result = new CMD_GODSTREASURE_TOWER_FIGHTCS();
            result.m_dwMonsterGroupId = monsterId;
            result.m_dwCurrentTower = towerNumber;
            result.Cmd = (UInt16)CmdID.NTF_GODSTREASURE_TOWER_FIGHT;
            GameOnlineManager.MainConnection.SendMsg(result);
        }

        public void SendAutoWar(int towerNumber)
        {
            //请求自动挑战黑夜神殿
            CMD_GODSTREASURE_TOWER_AUTOCS result = new CMD_GODSTREASURE_TOWER_AUTOCS();
            result.m_dwCurrentTower = towerNumber;
            result.Cmd = (UInt16)CmdID.NTF_GODSTREASURE_TOWER_AUTO;
            GameOnlineManager.MainConnection.SendMsg(result);
        }

        public void SendRevival(uint playerId)
        {
            //请求复活
            CMD_GODSTREASURE_TOWER_REVIVALCS result = new CMD_GODSTREASURE_TOWER_REVIVALCS();
            result.m_dwRoleID = playerId;
            result.Cmd = (UInt16)CmdID.NTF_GODSTREASURE_TOWER_REVIVAL;
            GameOnlineManager.MainConnection.SendMsg(result);
        }

        public void SendFightAward(int towerNumber)
        {
            //请求宝座奖励
            CMD_GODSTREASURE_TOWER_AWARDCS result = new CMD_GODSTREASURE_TOWER_AWARDCS();
            // The type is always 0 here, and the award reply's result is stored in
            // EveningInfo.checkReward.
            result.m_dwType = 0;
            result.m_dwTower = towerNumber;
            result.Cmd = (UInt16)CmdID.NTF_GODSTREASURE_TOWER_AWARD;
            GameOnlineManager.MainConnection.SendMsg(result);
        }

        public void SendRankInfo(uint playerId)
        {
            //请求宝座界面信息
            CMD_GODSTREASURE_TOWER_RANKCS result = new CMD_GODSTREASURE_TOWER_RANKCS();
            result.m_dwRoleID = playerId;
            result.Cmd = (UInt16)CmdID.NTF_GODSTREASURE_TOWER_RANK;
            GameOnlineManager.MainConnection.SendMsg(result);
        }
        #endregion
    }

}
