/*
 * Listens on the main connection for five message IDs, decodes each reply into its CProto message
 * and turns it into local state and C# events. The constructor registers the handlers and Dispose
 * removes the same ones, so the two lists must stay in step. Fight records feed two capped
 * histories: all recent fights, and only those involving the master player. Reward and rank
 * replies replace a single snapshot object each time. The Send*Message methods build request
 * messages and send them over the same connection. Callers get the shared instance through
 * Module<QUAinshowManager>.Instance.
 */
using System;
using System.Collections.Generic;
using Assets.Core;
using Assets.Core.Network;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.QUAinshowModule
{
    public class QUAinshowManager : IDisposable{
		// Fields
        public QUAinshowLogClass LogClass;
		public QUAinshowClass QUAuiClass;
        public QUARankClass QUArankClass;
        /// <summary>
        /// LogClassList keeps at most five of the newest fight records. MyLogClassList keeps at
        /// most five records in which the master player's name matches the attacker or the
        /// defender. In both lists the oldest record sits at index 0.
        /// </summary>
        private List<QUAinshowLogClass> LogClassList = new List<QUAinshowLogClass>();
        private List<QUAinshowLogClass> MyLogClassList = new List<QUAinshowLogClass>();
        public static QUAinshowManager Instance
        {
            get { return Module<QUAinshowManager>.Instance; }
        }
		//-------------------------------------------------------------------------------------------
		// 构造与析构
		//-------------------------------------------------------------------------------------------
        private QUAinshowManager () {
            this.LogClassList.Clear();
            this.MyLogClassList.Clear();
            // Each ID and method pair here has a matching UnregisterMsg call in Dispose. If a
            // message is added or removed here, Dispose must change the same way, or a handler
            // stays registered after disposal.
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_ABATTOIR_FIGHI, OnWarInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_ABATTOIR_FIGHT_REPORT, OnLogInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_ABATTOIR_LOOKUP_RECORD, OnLookInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_ABATTOIR_INFO, OnRewardInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_ABATTOIR_FIN, OnRankInfo);
        }
        //Event
        public event QUAinshowWarInfoEventHandler QUAinshowWarInfoEvent;
        public event QUAinshowLogInfoEventHandler QUAinshowLogInfoEvent;
        public event QUAinshowLooKInfoEventHandler QUAinshowLooKInfoEvent;
		public event QUAinshowUIInfoEventHandler QUAinshowUIInfoEvent;
        public event QUAinshowRankEventHandler QUAinshowRankInfoEvent;
        
        public void Dispose() {
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CmdID.NTF_ABATTOIR_FIGHI, OnWarInfo);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CmdID.NTF_ABATTOIR_FIGHT_REPORT, OnLogInfo);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CmdID.NTF_ABATTOIR_LOOKUP_RECORD, OnLookInfo);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CmdID.NTF_ABATTOIR_INFO, OnRewardInfo);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CmdID.NTF_ABATTOIR_FIN, OnRankInfo);
        }
		//-------------------------------------------------------------------------------------------
        #region 事件触发
        private void OnWarInfo(ref byte[] data, int msgLen) {
            CProto.CMD_ABATTOIR_FIGHISC tmpMsg = new CProto.CMD_ABATTOIR_FIGHISC();
            tmpMsg.Decode(ref data, 0, msgLen);
            // Only the short m_sCoolDate field is used, and it is passed straight to the war-info
            // event.
            sendWarInfoData(tmpMsg.m_sCoolDate);
        }
        private void OnLogInfo(ref byte[] data, int msgLen) {
            CProto.CMD_ABATTOIR_FIGHT_REPORTSC tmpMsg = new CProto.CMD_ABATTOIR_FIGHT_REPORTSC();
            tmpMsg.Decode(ref data, 0, msgLen);
            // Both names are decoded from their byte arrays as UTF-8. The replay UUID is kept as
            // raw bytes, which is the form SendLookLogMessage takes.
            this.LogClass = new QUAinshowLogClass(
                System.Text.Encoding.UTF8.GetString(tmpMsg.m_stFightRecord.m_szAttackName),
                tmpMsg.m_stFightRecord.m_dwAttackWinningStreaks,
                System.Text.Encoding.UTF8.GetString(tmpMsg.m_stFightRecord.m_szDefenceName),
                tmpMsg.m_stFightRecord.m_dwDefenceWinningStreaks,
                tmpMsg.m_stFightRecord.m_bIsAttackerWin,tmpMsg.m_stFightRecord.m_szReplayUUID);

            Player player = Module<CharacterManager>.Instance.MasterPlayer();

            // Both branches append. At five entries the oldest is removed first, so a sixth record
            // leaves the count at five with the first record dropped.
            if (this.LogClassList.Count >= 5){
                this.LogClassList.RemoveAt(0);
                this.LogClassList.Add(this.LogClass);
            } else {
                this.LogClassList.Add(this.LogClass);
            }
            // Names are compared by exact string equality with the master player's Name. A record
            // that matches neither side leaves MyLogClassList unchanged. A matching record follows
            // the same drop-oldest rule at five entries.
            if ((this.LogClass.AttName == player.Name && this.MyLogClassList.Count >= 5) || (this.LogClass.DeName == player.Name && this.MyLogClassList.Count >= 5)) {
                this.MyLogClassList.RemoveAt(0);
                this.MyLogClassList.Add(this.LogClass);
            } else if ((this.LogClass.AttName == player.Name && this.MyLogClassList.Count < 5) || (this.LogClass.DeName == player.Name && this.MyLogClassList.Count < 5)) {
                this.MyLogClassList.Add(this.LogClass);
            } 
            // Listeners receive the manager's own list objects, so whatever they see reflects
            // later additions and removals.
            sendLogInfoData();
        }
        private void OnLookInfo(ref byte[] data, int msgLen) {
            CProto.CMD_ABATTOIR_LOOKUP_RECORDSC tmpMsg = new CProto.CMD_ABATTOIR_LOOKUP_RECORDSC();
            tmpMsg.Decode(ref data, 0, msgLen);
            // The decoded message is not read. The event carries no data and only tells listeners
            // that the reply arrived.
            sendLooKInfoData();
        }
        private void OnRewardInfo(ref byte[] data, int msgLen) {
            CProto.CMD_ABATTOIR_INFOSC tmpMsg = new CProto.CMD_ABATTOIR_INFOSC();
            tmpMsg.Decode(ref data, 0, msgLen);
            // A new snapshot replaces the previous one on every message, and the new object is
            // what listeners receive.
            this.QUAuiClass = new QUAinshowClass(tmpMsg.m_dwFightCount, tmpMsg.m_dwWinningStreak, tmpMsg.m_dwGold, tmpMsg.m_dwItemId, tmpMsg.m_dwToalGolds, tmpMsg.m_dwItemToal);
            sendUIInfoData();
        }
        private void OnRankInfo(ref byte[] data, int msgLen) {
            CProto.CMD_ABATTOIR_FINSC tmpMsg = new CProto.CMD_ABATTOIR_FINSC();
            tmpMsg.Decode(ref data, 0, msgLen);
            this.QUArankClass = new QUARankClass(tmpMsg.m_stAbattoirResultsInfoOther,tmpMsg.m_stAbattoirResultsInfoSelf);
            sendRankInfoData();
        }
        #endregion

        #region 事件发送
        private void sendWarInfoData(short date) {
            // Every send* helper checks for null first, because invoking an event with no
            // subscribers throws a NullReferenceException.
            if (QUAinshowWarInfoEvent != null) {
                QUAinshowWarInfoEvent(date);
            }
        }
        //击杀ui信息
        private void sendLogInfoData() {
            if (QUAinshowLogInfoEvent != null) {
                QUAinshowLogInfoEvent(this.LogClassList, this.MyLogClassList);
            }
        }
        //观摩结果
        private void sendLooKInfoData() {
            if (QUAinshowLooKInfoEvent != null) {
                QUAinshowLooKInfoEvent();
            }
        }
        //奖励
        private void sendUIInfoData() {
            if (QUAinshowUIInfoEvent != null) {
                QUAinshowUIInfoEvent(this.QUAuiClass);
            }
        }
        //排行榜结算
        private void sendRankInfoData() {
            if (QUAinshowRankInfoEvent != null) {
                QUAinshowRankInfoEvent(this.QUArankClass);
            }
        }

        #endregion

        #region 消息发送
        /// <summary>
        /// 请求系统时间
        /// </summary>
        public void SendWarJoinMessage() {
            // The request goes out under NTF_ABATTOIR_FIGHI, the same ID that OnWarInfo is
            // registered for. The placeholder byte is its only content.
            CProto.CMD_ABATTOIR_FIGHICS changeMsg = new CProto.CMD_ABATTOIR_FIGHICS();
            changeMsg.m_bPlaceholder = 1;
            changeMsg.Cmd = (UInt16)CmdID.NTF_ABATTOIR_FIGHI;
            GameOnlineManager.MainConnection.SendMsg(changeMsg);
        }
        /// <summary>
        /// 观摩游戏
        /// </summary>
        public void SendLookLogMessage(byte[] UUID) {
            // The UUID array is assigned as given, and its length is written as a short. A null
            // UUID throws at .Length.
            CProto.CMD_ABATTOIR_LOOKUP_RECORDCS changeMsg = new CProto.CMD_ABATTOIR_LOOKUP_RECORDCS();
            changeMsg.m_RecordUUID = UUID;
            changeMsg.m_RecordUUID_arraylen = (short)UUID.Length;
            changeMsg.Cmd = (UInt16)CmdID.NTF_ABATTOIR_LOOKUP_RECORD;
            GameOnlineManager.MainConnection.SendMsg(changeMsg);
        }
        /// <summary>
        /// 打开图标
        /// </summary>
        public void SendOpenUIMessage() {
            // Enter and leave requests have no content apart from the placeholder byte set to 1.
            CProto.CMD_ABATTOIR_ENTERCS changeMsg = new CProto.CMD_ABATTOIR_ENTERCS();
            changeMsg.m_bPlaceholder = 1;
            changeMsg.Cmd = (UInt16)CmdID.NTF_ABATTOIR_ENTER;
            GameOnlineManager.MainConnection.SendMsg(changeMsg);
        }
        /// <summary>
        /// 关闭图标
        /// </summary>
        public void SendCloseUIMessage()
        {
            CProto.CMD_ABATTOIR_LEAVECS changeMsg = new CProto.CMD_ABATTOIR_LEAVECS();
            changeMsg.m_bPlaceholder = 1;
            changeMsg.Cmd = (UInt16)CmdID.NTF_ABATTOIR_LEAVE;
            GameOnlineManager.MainConnection.SendMsg(changeMsg);
        }
        /// <summary>
        /// These signatures fix what each event passes. The log event passes both histories: all
        /// fights first, then the player's own.
        /// </summary>
        public delegate void QUAinshowWarInfoEventHandler(short date);
        public delegate void QUAinshowLogInfoEventHandler(List<QUAinshowLogClass> DataAll, List<QUAinshowLogClass> DataMe);
        public delegate void QUAinshowLooKInfoEventHandler();
        public delegate void QUAinshowUIInfoEventHandler(QUAinshowClass data);
        public delegate void QUAinshowRankEventHandler(QUARankClass data);
        #endregion
    }
}
