/*
 * Keeps the client's fate-stone state in step with the server and passes the server's replies on
 * to listeners through events. The private constructor registers one handler per notification on
 * the main connection and loads the stone description table; Dispose unregisters the same six
 * handlers. The info handler stores each role's stone package in a dictionary keyed by role ID and
 * rebuilds the current snapshot from that dictionary. The place, remove, compound and sell
 * handlers decode a result and raise the matching event. The Send methods build request packets
 * under the same command IDs that the replies arrive on.
 */
using System.Collections.Generic;
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.QuestModule;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.Data;
using CProto;


namespace Assets.GameLogic.GameModules.DestinyModule
{
    /// <summary>
    /// 命运管理类
    /// </summary>
    public class DestinyManager : System.IDisposable
    {
        /// <summary>
        /// Listener signatures; each event is raised after its reply is decoded. An event with no
        /// subscribers is skipped, but the decoded data stays readable through the Current
        /// properties.
        /// </summary>
        public delegate void DestinyInfoEventHandler(DestinyInfo info);
        public delegate void DestinyInsterEventHandler(DestinyInster info);
        public delegate void DestinyRemoveEventHandler(DestinyRemove info);
        public delegate void DestinybuyEventHandler(byte re);
        public delegate void DestinySellEventHandler(byte re, uint number);
        public event DestinyInfoEventHandler Event_DestinyInfo;
        public event DestinyInsterEventHandler Event_DestinyInster;
        public event DestinyRemoveEventHandler Event_DestinyRemove;
        public event DestinybuyEventHandler Event_Destinybuy;
        public event DestinySellEventHandler Event_DestinySellStone;
        /// <summary>
        /// 构造
        /// </summary>
        private DestinyManager()
        {
            //清除数据
            GameOnlineManager.MainConnection.RegisterMsg(12015,
                this.OnClear);
            //命运石信息
            GameOnlineManager.MainConnection.RegisterMsg((ushort)CmdID.NTF_DESTINY_STONE_INFO,
                this.OnDestinyInfo);
            //命运石镶嵌信息
            GameOnlineManager.MainConnection.RegisterMsg((ushort)CmdID.NTF_DESTINY_STONE_PLACE,
                this.OnInsertInfo);
            //命运石拆除信息
            GameOnlineManager.MainConnection.RegisterMsg((ushort)CmdID.NTF_DESTINY_STONE_REMOVE,
                this.OnRemoveInfo);
            //命运石合成信息
            GameOnlineManager.MainConnection.RegisterMsg((ushort)CmdID.NTF_DESTINY_STONE_COMPOUND,
                this.OnCompositeInfo);
            //命运石卖出信息
            GameOnlineManager.MainConnection.RegisterMsg((ushort)CmdID.NTF_DESTINY_STONE_SELL,
                this.OnSellStoneInfo);
            _info.Clear();
            // Loads the stone description table into the public _Data, so it is filled as soon as
            // the manager exists.
            _Data.Load("Data/DestinyStone_Description");
        }
        /// <summary>
        /// 当前 命运石信息
        /// </summary>
        private DestinyInfo _currentDestinyInfo;
        /// <summary>
        /// Rebuilt from every stored role package on each info notification; null until the first
        /// one arrives.
        /// </summary>
        public DestinyInfo CurrentDestinyInfo
        {
            get { return _currentDestinyInfo; }
        }
        /// <summary>
        /// 当前 命运石镶嵌信息
        /// </summary>
        private DestinyInster _currentDestinyInster;
        /// <summary>
        /// Holds only the last placement reply; each new reply replaces it, and it is null before
        /// any arrives.
        /// </summary>
        public DestinyInster CurrentDestinyInster
        {
            get { return _currentDestinyInster; }
        }
        /// <summary>
        /// 当前 命运石拆除信息
        /// </summary>
        private DestinyRemove _currentDestinyRemove;
        /// <summary>
        /// Holds only the last removal reply; each new reply replaces it, and it is null before any
        /// arrives.
        /// </summary>
        public DestinyRemove CurrentDestinyRemove
        {
            get { return _currentDestinyRemove; }
        }
        /// <summary>
        /// 命运石数据
        /// </summary>
        public DataManager<DestinyStoneData> _Data = new DataManager<DestinyStoneData>();
        /// <summary>
        /// 人物信息
        /// </summary>
        private Dictionary<uint, DestinyStonePkg> _info = new Dictionary<uint, DestinyStonePkg>();

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {

            //清除数据
            GameOnlineManager.MainConnection.UnregisterMsg(12015,
                this.OnClear);
            //命运石信息
            GameOnlineManager.MainConnection.UnregisterMsg((ushort)CmdID.NTF_DESTINY_STONE_INFO,
                this.OnDestinyInfo);
            //命运石镶嵌信息
            GameOnlineManager.MainConnection.UnregisterMsg((ushort)CmdID.NTF_DESTINY_STONE_PLACE,
                this.OnInsertInfo);
            //命运石拆除信息
            GameOnlineManager.MainConnection.UnregisterMsg((ushort)CmdID.NTF_DESTINY_STONE_REMOVE,
                this.OnRemoveInfo);
            //命运石合成信息
            GameOnlineManager.MainConnection.UnregisterMsg((ushort)CmdID.NTF_DESTINY_STONE_COMPOUND,
                this.OnCompositeInfo);
            //命运石卖出信息
            GameOnlineManager.MainConnection.UnregisterMsg((ushort)CmdID.NTF_DESTINY_STONE_SELL,
                this.OnSellStoneInfo);
        }
        /// <summary>
        /// 清空数据 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="msgLen"></param>
        void OnClear(ref byte[] data, int msgLen)
        {

            // This one notification also destroys the master character, clears the quest list and
            // resets the barrack, so it drives a wider client reset than the stone data alone.
            Module<CharacterManager>.Instance.DestroyMaster();
            Module<QuestModule.QuestModule>.Instance.QuestMgr.clear();
            Module<BuddyManager>.Instance.Barrack.Reset();
            // The snapshot may still be null if no info has arrived yet. Only its stone list is
            // emptied; the role dictionary keeps its entries.
            if (_currentDestinyInfo != null)
                _currentDestinyInfo.DestinyStoneInfo.Clear();
        }
        /// <summary>
        /// 命运石信息
        /// </summary>
        /// <param name="data"></param>
        /// <param name="msgLen"></param>
        void OnDestinyInfo(ref byte[] data, int msgLen)
        {
            CMD_DESTINY_STONE_INFOSC res = new CMD_DESTINY_STONE_INFOSC();
            res.Decode(ref data, 0, msgLen);
            // Remove then Add overwrites the role's package, so a repeated notification for the
            // same role replaces it rather than adding a second one; Add alone would throw on the
            // duplicate key.
            if (_info.ContainsKey(res.m_dwRoleID))
            {
                _info.Remove(res.m_dwRoleID);
                _info.Add(res.m_dwRoleID, res.m_stDestinyStonePkg);
            }
            else
            {
                _info.Add(res.m_dwRoleID, res.m_stDestinyStonePkg);
            }
            // Built from the whole dictionary each time, so the event carries every stored role,
            // not just the one just updated.
            _currentDestinyInfo = new DestinyInfo(_info);
            sendInfoData();
        }
        /// <summary>
        /// Drops a role's package by ID. No snapshot is rebuilt and no event fires here; the change
        /// shows up in the next snapshot the info handler builds.
        /// </summary>
        public void LeaveTem(uint monsterId)
        {
            if (_info.ContainsKey(monsterId))
                _info.Remove(monsterId);
        }
        /// <summary>
        /// 命运石镶嵌信息
        /// </summary>
        /// <param name="data"></param>
        /// <param name="msgLen"></param>
        void OnInsertInfo(ref byte[] data, int msgLen)
        {
            CMD_DESTINY_STONE_PLACESC res = new CMD_DESTINY_STONE_PLACESC();
            res.Decode(ref data, 0, msgLen);
            // The result code, role, astrolabe type, slot position and stone object are copied
            // into one snapshot before listeners are told.
            _currentDestinyInster = new DestinyInster(res.m_bResult, res.m_dwRoleID, res.m_bDestinyStoneAstrolabeType,
                res.m_bDestinyStoneItemPosition, res.m_bDestinyStoneItemObj);
            sendInsterData();
        }
        /// <summary>
        /// 命运石拆除信息
        /// </summary>
        /// <param name="data"></param>
        /// <param name="msgLen"></param>
        void OnRemoveInfo(ref byte[] data, int msgLen)
        {
            CMD_DESTINY_STONE_REMOVESC res = new CMD_DESTINY_STONE_REMOVESC();
            res.Decode(ref data, 0, msgLen);
            _currentDestinyRemove = new DestinyRemove(res.m_bResult, res.m_dwRoleID, res.m_bDestinyStoneAstrolabeType,
                res.m_bDestinyStoneItemPosition);
            sendRemoveData();
        }
        /// <summary>
        /// 命运石合成信息
        /// </summary>
        /// <param name="data"></param>
        /// <param name="msgLen"></param>
        void OnCompositeInfo(ref byte[] data, int msgLen)
        {
            CMD_DESTINY_STONE_COMPOUNDSC res = new CMD_DESTINY_STONE_COMPOUNDSC();
            res.Decode(ref data, 0, msgLen);
            // Compound replies carry only a result byte, which is passed straight to
            // Event_Destinybuy; nothing is stored.
            sendbuyData(res.m_bResult);
        }
        /// <summary>
        /// 命运石出售信息
        /// </summary>
        /// <param name="data"></param>
        /// <param name="msgLen"></param>
        void OnSellStoneInfo(ref byte[] data, int msgLen)
        {
            CMD_DESTINY_STONE_SELLSC res = new CMD_DESTINY_STONE_SELLSC();
            res.Decode(ref data, 0, msgLen);
            // The sell reply's result and count go to listeners; no state changes here.
            sendSellData(res.m_bResult, res.m_dwCounts);
        }
     
        /// <summary>
        /// 发送镶嵌命运石给服务器
        /// </summary>
        /// <param name="monsterId"></param>
        /// <param name="itemID"></param>
        /// <param name="type"></param>
        /// <param name="position"></param>
        public void SendInster(uint monsterId, uint itemID, byte type, int position)
        {
            CMD_DESTINY_STONE_PLACECS res = new CMD_DESTINY_STONE_PLACECS();
            // Uses the same command ID as the placement notification, so the server's answer comes
            // back through OnInsertInfo.
            res.Cmd = (ushort)CmdID.NTF_DESTINY_STONE_PLACE;
            res.m_dwRoleID = monsterId;
            res.m_dwItemID = itemID;
            res.m_bDestinyStoneAstrolabeType = type;
            // position is cast to a byte without a range check. In C#'s default unchecked context
            // 300 becomes 44, so callers must keep it between 0 and 255.
            res.m_bDestinyStoneItemPosition = (byte)position;
            GameOnlineManager.MainConnection.SendMsg(res);
        }
        /// <summary>
        /// 发送拆除命运石给服务器
        /// </summary>
        /// <param name="monsterId"></param>
        /// <param name="type"></param>
        /// <param name="position"></param>
        public void SendRemove(uint monsterId, byte type, int position)
        {
            CMD_DESTINY_STONE_REMOVECS res = new CMD_DESTINY_STONE_REMOVECS();
            res.Cmd = (ushort)CmdID.NTF_DESTINY_STONE_REMOVE;
            res.m_dwRoleID = monsterId;
            res.m_bDestinyStoneAstrolabeType = type;
            // The same byte narrowing as in SendInster applies to position here.
            res.m_bDestinyStoneItemPosition = (byte)position;
            GameOnlineManager.MainConnection.SendMsg(res);
        }
        /// <summary>
        /// 发送合成命运石给服务器
        /// </summary>
        /// <param name="itemId"></param>
        public void SendMix(uint itemId)
        {
            CMD_DESTINY_STONE_COMPOUNDCS res = new CMD_DESTINY_STONE_COMPOUNDCS();
            res.Cmd = (ushort)CmdID.NTF_DESTINY_STONE_COMPOUND;
            // Only the object ID is sent; the reply comes back through OnCompositeInfo and
            // Event_Destinybuy.
            res.m_dwObjectID = itemId;
            GameOnlineManager.MainConnection.SendMsg(res);
        }
        /// <summary>
        /// 发送卖出命运石给服务器
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="number"></param>
        public void SendSellStone(uint itemId, uint number)
        {
            CMD_DESTINY_STONE_SELLCS res = new CMD_DESTINY_STONE_SELLCS();
            res.Cmd = (ushort)CmdID.NTF_DESTINY_STONE_SELL;
            res.m_dwItemID = itemId;
            // number is sent as the count, and the count in the reply reaches
            // Event_DestinySellStone.
            res.m_dwCounts = number;
            GameOnlineManager.MainConnection.SendMsg(res);
        }
        /// <summary>
        /// Public, so a screen that opens late can raise the latest snapshot again; before any info
        /// notification it passes null to subscribers.
        /// </summary>
        public void sendInfoData()
        {
            if (Event_DestinyInfo != null)
            {
                Event_DestinyInfo(_currentDestinyInfo);
            }
        }
        private void sendInsterData()
        {
            if (Event_DestinyInster != null)
            {
                Event_DestinyInster(_currentDestinyInster);
            }
        }
        private void sendRemoveData()
        {
            if (Event_DestinyRemove != null)
            {
                Event_DestinyRemove(_currentDestinyRemove);
            }
        }
        private void sendbuyData(byte re)
        {
            if (Event_Destinybuy != null)
            {
                Event_Destinybuy(re);
            }
        }
        private void sendSellData(byte re, uint number)
        {
            if (Event_DestinySellStone != null)
            {
                Event_DestinySellStone(re, number);
            }
        }
    }
}
