/*
 * Tracks the server's activity list and its multiplayer dungeon rooms, and passes changes on to UI
 * code through C# events. The constructor registers network handlers, loads the two data tables
 * and sends the first queries; Dispose removes the same handlers. OnActivityInfo rebuilds the
 * activity list from a full snapshot, while OnActivityChange patches one entry; both then run
 * UniqueGangBattleAct and raise _activityStateChange. The multiplayer Send methods build request
 * messages. Their reply handlers update RoomDataList and then either raise an Event_* event, when
 * the room UI is open and not minimized, or change MultiplayerDate and the main UI directly, when
 * it is minimized.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Assets.Core.DataManager;
using Assets.Core.Network;
using Assets.Core.UIManager;
using Assets.Core.Res;
using Assets.Core.Helper;

using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.MessageCenter;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.GameLogic.GameModules.QUAinshowModule;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.ServerTime;
using System;

namespace Assets.GameLogic.GameModules.ActivityModule
{
	/// <summary>
	/// Callers reach the single instance through Instance, which defers to
	/// Assets.Core.Module&lt;ActivityManager&gt;. Each handler that the constructor registers must
	/// be unregistered in Dispose with the same command id and method, or the connection keeps
	/// calling a disposed manager.
	/// </summary>
	public class ActivityManager : System.IDisposable
	{
        /// <summary>
        /// Parameterless delegates back the delayed-reward list events. The multiplayer delegates
        /// below carry fields decoded from server replies, and their byte result codes are passed
        /// on unchanged for subscribers to interpret.
        /// </summary>
        public delegate void OnRequestDelayedRewardActivityListDelegate();
        public delegate void ActivityStateChange( List<STActivityInfo> actInfoData );
        public delegate void DelayedRewardActivityListChangeDelegate();
        /// <summary>
        /// MultiplayerRoomInfo receives the dungeon list array and the daily count decoded by
        /// OnGetMultiyInfo.
        /// </summary>
        public delegate void MultiplayerRoomInfo(int[] info, uint count);
        public delegate void MultiplayerRoomList(List<CProto.RoomInfo> RoomList, List<int> itemID);
        public delegate void MultiplayerDeleteRoom(uint id);
        public delegate void MultiplayerAddRoom(CProto.RoomInfo info);
        public delegate void MultiplayerUpdate(uint id, CProto.RoomInfo roomInfo);
        public delegate void MultiplayerStartGame(byte re, uint id);
        public delegate void MultiplayerLeaveRoom(byte re);
        public delegate void MultiplayerJoinRoom(byte re, uint id);
        public delegate void MultiplayerCreateRoom(byte index, uint id);
        public delegate void MultiplayerTimeOut(uint[] id);
        public delegate void enteredActivity();
        public delegate void requestEnterActivity(STActivityInfo actInfo);

        /// <summary>
        /// Raised with the live _actInfoData list itself, not a copy, after every full rebuild,
        /// single-entry patch or start-state change. Subscribers that keep the reference will see
        /// later changes to the list.
        /// </summary>
        public event ActivityStateChange _activityStateChange;
        /// <summary>
        /// Raised only when an enter reply carries result 0 or 4, after _nActivityId has been
        /// updated to the reply's activity id.
        /// </summary>
        public event enteredActivity _enteredActivity;
        /// <summary>
        /// Raised at the end of RequestEnterActivity once the warp message has been sent. The
        /// argument is null when the requested id is not in _actInfoData.
        /// </summary>
        public event requestEnterActivity _requestEnterActivity;

		/// <summary>
		/// Activity table rows keyed by short id. Rows supply the names, descriptions, icons and
		/// level limits that are copied into each STActivityInfo.
		/// </summary>
		private DataManager<ActivityData> _actData = new DataManager<ActivityData>();
		/// <summary>
		/// Delayed-reward table. It is searched row by row in GetDelayedRewardDataByActivityID,
		/// because rows are matched on their activityID field rather than on their key.
		/// </summary>
		private DataManager<ActivityDelayedRewardData> _delayedRewardData = new DataManager<ActivityDelayedRewardData>();

		/// <summary>
		/// Client view of the server's activities. It is cleared and refilled on every full query,
		/// patched on change notifications, and then gets an extra "gangbattleshow" copy appended
		/// by UniqueGangBattleAct.
		/// </summary>
		private List<STActivityInfo> _actInfoData = new List<STActivityInfo>();
        /// <summary>
        /// Both statics are overwritten from every change notification, just before
        /// GetServerTimeManager.SendActivityTimeMsg is called. Until the first notification arrives
        /// they keep these initial values.
        /// </summary>
        public static UInt32 ActivityID = 100000;
        public static int ActivityStart = 100000;
        /// <summary>
        /// A full query sets this when any entry with a base id above 10000 is open. A change
        /// notification recomputes it from the single changed entry alone.
        /// </summary>
        public static bool b_anctv_juntunazhan;   //军团占领
        /// <summary>
        /// Replaced as a whole by the arrays in the list reply and the claim reply, so it holds the
        /// server's latest snapshot.
        /// </summary>
        private CProto.ActivityRewardRecoveryInfo [] _delayedRewardActivities;
		/// <summary>
		/// Holds the STActivityInfo of the last enter request that actually sent a warp message.
		/// OnEnterActivity uses it to choose a level message when the result is 5.
		/// </summary>
		private STActivityInfo _lastRequestEnterAct = null;
        /// <summary>
        /// Set when a warp request is sent, and set again from the server's reply on a successful
        /// enter. GetActivityId returns it.
        /// </summary>
        public int _nActivityId = 0;
        /// <summary>
        /// Set by OnActivityWarpOut, then read and cleared by OnMonsterEventDispose.
        /// </summary>
        public bool _NeedWarpOut = false;
        /// <summary>
        /// When this is true while MultiplayerDate.UIopen is set, the room handlers skip the
        /// Event_* events. Instead they update MultiplayerDate, _multiPlayerItemUIData and the main
        /// UI restore button themselves.
        /// </summary>
        public bool isMinimized = false;

        //多人副本
        public List<CProto.RoomInfo> RoomDataList;
        /// <summary>
        /// Filled only by the room list reply. The list object stays the same and is cleared and
        /// refilled in place.
        /// </summary>
        public List<int> RoomItemList; //房间奖励的道具信息
        /// <summary>
        /// Its bcheck_AddRoom and bool_captain flags are reset by the minimized-mode branches of
        /// the room handlers when the player ends up outside a room.
        /// </summary>
        public MultiPlayerItemUIData _multiPlayerItemUIData = new MultiPlayerItemUIData();
        public bool MiniEnterMulti = false;  //多人副本自动进入
        /// <summary>
        /// Created on first need from MainUI.Instance.revert's "RevertFlash" component, then
        /// cached. Every use first checks it for null and loads it if needed.
        /// </summary>
        public RevertFlash revert = null;

        public static ActivityManager Instance
        {
            get { return Assets.Core.Module<ActivityManager>.Instance; }
        }

		/// <summary>
		/// The handlers are registered and both tables loaded before the two queries go out, so the
		/// handlers and the ActivityData lookups are ready when the replies come back.
		/// </summary>
		public ActivityManager()
		{
			GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_QUERY_ACTIVITY, OnActivityInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_ENTER_ACTIVITY, OnEnterActivity);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_CHANGE_ACTIVITY, OnActivityChange);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_NEEDWARPOUT_ACTIVITY, OnActivityWarpOut);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_SSID_GANG_BOSS_SETTLE_QUERY, OnQueryGangBossSettle);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_BOSSHITCOUNT, OnGangBossHitCount);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_QUERYSETTLE, OnQueryWorldBossSettle);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_QUERY_ACTIVITY_REWARD_RECOVERY, OnDelayedActivitiesList);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_QUERY_GET_ACTIVITY_REWARD, OnGetDelayedReward);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_QUERY_GET_DAILYMULTIDUNGEON_INFO, OnGetMultiyInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_QUERY_GET_MULTYDUNGEON_ROOMLIST, OnGetMultiyRoomList);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_DELETE_ROOM, OnGetMultiyDeleteRoom);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_ADD_ROOM, OnGetMultiyAddRoom);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_UPDATE_ROOM, OnGetMultiyRefreshRoom);       
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_START_DUNGEON, OnGetMultiyStartGame);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_LEAVE_ROOM, OnGetMultiyLeaveRoom);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_JOIN_ROOM, OnGetMultiyJoinRoom);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_CREATE_ROOM, OnGetMultiyCreateRoom);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_DELETE_TIMEOUT_ROOM, OnGetMultiyTimeOut);
            // Both tables load synchronously here. OnActivityInfo, OnActivityChange and
            // RequestEnterActivity all assume _actData is filled.
            _actData.Load( "Data/ActivityData" );
            _delayedRewardData.Load("Data/ActivityDelayedRewardData");

			QueryActInfo();

            RequestDelayedActivitiesList();

            //test
            _delayedRewardActivities = new CProto.ActivityRewardRecoveryInfo[4];
            CProto.ActivityRewardRecoveryInfo oneAct = new CProto.ActivityRewardRecoveryInfo();
            oneAct.m_BaseID = 2;
            oneAct.m_cHasGot = 0;
            oneAct.m_cState = 2;
            oneAct.m_dwStartTime = 1150;
            oneAct.m_dwEndTime = 1200;

            _delayedRewardActivities[0] = oneAct;

            oneAct = new CProto.ActivityRewardRecoveryInfo();
            oneAct.m_BaseID = 3;
            oneAct.m_cHasGot = 1;
            oneAct.m_cState = 2;
            oneAct.m_dwStartTime = 1250;
            oneAct.m_dwEndTime = 1300;

            _delayedRewardActivities[1] = oneAct;

            oneAct = new CProto.ActivityRewardRecoveryInfo();
            oneAct.m_BaseID = 4;
            oneAct.m_cHasGot = 1;
            oneAct.m_cState = 0;
            oneAct.m_dwStartTime = 1350;
            oneAct.m_dwEndTime = 1400;

            _delayedRewardActivities[2] = oneAct;

            oneAct = new CProto.ActivityRewardRecoveryInfo();
            oneAct.m_BaseID = 5;
            oneAct.m_cHasGot = 0;
            oneAct.m_cState = 1;
            oneAct.m_dwStartTime = 1650;
            oneAct.m_dwEndTime = 1700;

            _delayedRewardActivities[3] = oneAct;
            // The room handlers call Clear, Add and RemoveAt on these two lists without null
            // checks, so they must be created in the constructor.
            RoomDataList = new List<CProto.RoomInfo>();
            RoomItemList = new List<int>();
        }
        //=====================多人副本================================
        //生成协议，获取多人信息
        public void SendMulityplayerGetInfoCS(UInt32 id)
        {
            // Each sender sets Cmd to the same command id that its reply handler is registered
            // under in the constructor. The server's answer then returns through the matching
            // OnGetMultiy* method.
            CProto.CMD_QUERY_GET_DAILYMULTIDUNGEON_INFOCS msg = new CProto.CMD_QUERY_GET_DAILYMULTIDUNGEON_INFOCS();
            msg.m_ActivityID = id;
            msg.Cmd = (UInt16)CProto.CmdID.NTF_QUERY_GET_DAILYMULTIDUNGEON_INFO;
            GameOnlineManager.MainConnection.SendMsg(msg);
            Debug.Log("Send Mulityplayer-GetInfo-CS");
        }
       //生成协议，获取房间列表
        public void SendMulityplayerGetRoomListCS(UInt32 id,UInt32 index)
        {
            // index selects the dungeon within the activity. The reply replaces RoomDataList in
            // OnGetMultiyRoomList.
            CProto.CMD_QUERY_GET_MULTYDUNGEON_ROOMLISTCS msg = new CProto.CMD_QUERY_GET_MULTYDUNGEON_ROOMLISTCS();
            msg.m_ActivityID = id;
            msg.m_nDungeonIdx = index;
            msg.Cmd = (UInt16)CProto.CmdID.NTF_QUERY_GET_MULTYDUNGEON_ROOMLIST;
            GameOnlineManager.MainConnection.SendMsg(msg);
            Debug.Log("Send Mulityplayer-RoomList-CS");
        }
         //生成协议，创建房间
        public void SendMulityplayerCreateRoomsCS(UInt32 id,UInt32 index)
        {
            // The result and the new room id come back through OnGetMultiyCreateRoom, which
            // forwards them whenever the room UI is open.
            CProto.CMD_ACTIVITY_CREATE_ROOMCS msg = new CProto.CMD_ACTIVITY_CREATE_ROOMCS();
            msg.m_ActivityID = id;
            msg.m_nDungeonIdx = index;
            msg.Cmd = (UInt16)CProto.CmdID.NTF_ACTIVITY_CREATE_ROOM;
            GameOnlineManager.MainConnection.SendMsg(msg);
            Debug.Log("Send Mulityplayer-CreateRoom-CS");
        }
        //生成协议，加入房间
        public void SendMulityplayerJoinRoomCS(UInt32 id, UInt32 index, UInt32 roomId)
        {
            // The reply reaches OnGetMultiyJoinRoom. In minimized mode that handler records the
            // room id as the player's roomNumber.
            CProto.CMD_ACTIVITY_JOIN_ROOMCS msg = new CProto.CMD_ACTIVITY_JOIN_ROOMCS();
            msg.m_ActivityID = id;
            msg.m_nDungeonIdx = index;
            msg.m_RoomID = roomId;
            msg.Cmd = (UInt16)CProto.CmdID.NTF_ACTIVITY_JOIN_ROOM;
            GameOnlineManager.MainConnection.SendMsg(msg);
            Debug.Log("Send Mulityplayer-JoinRoom-CS");
        }
        //生成协议，离开房间
        public void SendMulityplayerLeaveRoomCS(UInt32 id, UInt32 index, UInt32 roomId)
        {
            // Also called from OnGetMultiyStartGame, with MultiplayerDate values, to leave the
            // room after the enter message has been sent.
            CProto.CMD_ACTIVITY_LEAVE_ROOMCS msg = new CProto.CMD_ACTIVITY_LEAVE_ROOMCS();
            msg.m_ActivityID = id;
            msg.m_nDungeonIdx = index;
            msg.m_RoomID = roomId;
            msg.Cmd = (UInt16)CProto.CmdID.NTF_ACTIVITY_LEAVE_ROOM;
            GameOnlineManager.MainConnection.SendMsg(msg);
            Debug.Log("Send Mulityplayer-LeaveRoom-CS");
        }
        //生成协议，队长开始副本
        public void SendMulityplayerStartWarCS(UInt32 id, UInt32 index, UInt32 roomId)
        {
            // The server answers through OnGetMultiyStartGame with a start result and a room id.
            CProto.CMD_ACTIVITY_START_DUNGEONCS msg = new CProto.CMD_ACTIVITY_START_DUNGEONCS();
            msg.m_ActivityID = id;
            msg.m_nDungeonIdx = index;
            msg.m_RoomID = roomId;
            msg.Cmd = (UInt16)CProto.CmdID.NTF_ACTIVITY_START_DUNGEON;
            GameOnlineManager.MainConnection.SendMsg(msg);
            Debug.Log("Send Mulityplayer-StartWar-CS");
        }
        //发送解散队伍协议
        public void SendMulityplayerUnTeamCS(UInt32 id,UInt32 type, UInt32 index, UInt32 roomId)
        {
            // The parameter order differs from the other senders: type goes into m_nDungeonIdx and
            // index goes into m_PlayerIndex.
            CProto.CMD_ACTIVITY_KICK_PLAYERCS msg = new CProto.CMD_ACTIVITY_KICK_PLAYERCS();
            msg.m_ActivityID = id;
            msg.m_nDungeonIdx = type;
            msg.m_RoomID = roomId;
            msg.m_PlayerIndex = index;
            msg.Cmd = (UInt16)CProto.CmdID.NTF_ACTIVITY_KICK_PLAYER;
            GameOnlineManager.MainConnection.SendMsg(msg);
            Debug.Log("Send Mulityplayer-UnTeam-CS");
        }
        //发送进入游戏场景协议
        public void SendMulityplayerEnter(UInt32 id)
        {
            Debug.Log("MultiplayerDate.ActiveID===>" + MultiplayerDate.ActiveID);
            Debug.Log("开始游戏的场景房间ID===>" + id);
            // Both MultiplayerDate.ActiveID and roomNumber must be nonzero, or only a log line is
            // written and nothing is sent. roomNumber is only checked here; the room sent is the
            // id argument.
            if (MultiplayerDate.ActiveID == 0 || MultiplayerDate.roomNumber == 0)
            {
                Debug.Log("进入游戏场景失败！");
                return;
            }
            CProto.CMD_ENTER_ACTIVITYCS msgCS = new CProto.CMD_ENTER_ACTIVITYCS();
            // The cast keeps only the low 16 bits of ActiveID. For example, 70000 would be sent as
            // 4464.
            msgCS.m_ActivityID = (UInt16)MultiplayerDate.ActiveID;
            msgCS.m_RoomID = id;
            msgCS.Cmd = (UInt16)CProto.CmdID.NTF_ENTER_ACTIVITY;
            GameOnlineManager.MainConnection.SendMsg(msgCS);
            Debug.Log("Send Multiplayer-Enter-CS");
        }
        //发送关闭房间界面协议
        public void SendMultiplayerClose(UInt32 id,uint typeId)
        {
            // Also sent from OnGetMultiyStartGame, after the leave message, when a minimized room
            // starts its dungeon.
            CProto.CMD_CLOSE_MULTYDUNGEONCS msg = new CProto.CMD_CLOSE_MULTYDUNGEONCS();
            msg.m_ActivityID = id;
            msg.m_nDungeonIdx = typeId;
            msg.Cmd = (UInt16)CProto.CmdID.NTF_ACTIVITY_CLOSE_MULTYDUNGEON;
            GameOnlineManager.MainConnection.SendMsg(msg);
            Debug.Log("Send Multiplayer-Close-CS");
        }

        /// <summary>
        /// Unregisters exactly the command and handler pairs registered in the constructor. Only
        /// _activityStateChange is cleared here; the other events keep their subscribers.
        /// </summary>
        public void Dispose()
        {
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_QUERY_ACTIVITY, OnActivityInfo);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_ENTER_ACTIVITY, OnEnterActivity);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_CHANGE_ACTIVITY, OnActivityChange);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_NEEDWARPOUT_ACTIVITY, OnActivityWarpOut);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_SSID_GANG_BOSS_SETTLE_QUERY, OnQueryGangBossSettle);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_BOSSHITCOUNT, OnGangBossHitCount);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_QUERYSETTLE, OnQueryWorldBossSettle);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_QUERY_ACTIVITY_REWARD_RECOVERY, OnDelayedActivitiesList);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_QUERY_GET_ACTIVITY_REWARD, OnGetDelayedReward);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_QUERY_GET_DAILYMULTIDUNGEON_INFO, OnGetMultiyInfo);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_QUERY_GET_MULTYDUNGEON_ROOMLIST, OnGetMultiyRoomList);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_DELETE_ROOM, OnGetMultiyDeleteRoom);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_ADD_ROOM, OnGetMultiyAddRoom);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_UPDATE_ROOM, OnGetMultiyRefreshRoom);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_START_DUNGEON, OnGetMultiyStartGame);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_LEAVE_ROOM, OnGetMultiyLeaveRoom);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_JOIN_ROOM, OnGetMultiyJoinRoom);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_CREATE_ROOM, OnGetMultiyCreateRoom);
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_ACTIVITY_DELETE_TIMEOUT_ROOM, OnGetMultiyTimeOut);
            _actInfoData.Clear();
            _activityStateChange = null;
        }

        /// <summary>
        /// Returns the live list, so any change a caller makes also changes the manager's state and
        /// what later events report.
        /// </summary>
        public List<STActivityInfo> GetActInfo()
        {
            return _actInfoData;
        }

        /// <summary>
        /// Builds a new list of the entries whose queryString equals the argument under ordinal
        /// string comparison. The result is empty when none match, and a null argument matches only
        /// entries with a null queryString.
        /// </summary>
        public List<STActivityInfo> GetActInfo(string queryString)
        {
            List<STActivityInfo> result = new List<STActivityInfo>();
            foreach (STActivityInfo item in _actInfoData)
            {
                if (item.queryString == queryString)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first entry with a matching base id, or null. A "gangbattleshow" copy shares
        /// its source's id but sits at the end of the list, so the original entry is found first.
        /// </summary>
        public STActivityInfo LookupActInfo(int nId)
        {
            STActivityInfo info = null;
            foreach (STActivityInfo item in _actInfoData)
            {
                if (item.nBaseId == nId)
                {
                    info = item;
                    break;
                }
            }
            return info;
        }

        /// <summary>
        /// The query key is sent with a length of zero and a one-byte zero buffer. OnActivityInfo
        /// replaces the whole activity list from the reply.
        /// </summary>
        public void QueryActInfo()
        {
            CProto.CMD_QUERY_ACTIVITYCS msg = new CProto.CMD_QUERY_ACTIVITYCS();
            msg.Cmd = (UInt16)CProto.CmdID.NTF_QUERY_ACTIVITY;
            msg.m_queryKey_arraylen = 0;
            msg.m_queryKey = new byte[1];
            msg.m_queryKey[0] = 0;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        //多人副本刷新回调函数
        public event MultiplayerRoomInfo Event_RoomInfo;
        public event MultiplayerRoomList Event_RoomList;
        public event MultiplayerDeleteRoom Event_DeleteRoom;
        public event MultiplayerAddRoom Event_AddRoom;
        public event MultiplayerUpdate Event_Update;
        public event MultiplayerStartGame Event_StartGame;
        public event MultiplayerLeaveRoom Event_LeaveRoom;
        public event MultiplayerJoinRoom Event_JoinRoom;
        public event MultiplayerCreateRoom Event_CreateRoom;
        public event MultiplayerTimeOut Event_TimeOut;
        /// <summary>
        /// Each Send*Event raises its event only when it has subscribers. The reply handlers below
        /// forward through these methods, and they are public so other code can raise the same
        /// events.
        /// </summary>
        public void SendRoomInfoEvent(int[] info, uint count)
        {
            if (Event_RoomInfo != null)
                Event_RoomInfo(info, count);
        }
        public void SendRoomListEvent(List<CProto.RoomInfo> RoomList, List<int> itemID)
        {
            if (Event_RoomList != null)
                Event_RoomList(RoomList, itemID);
        }
        public void SendRoomDeleteEvent(uint id)
        {
            if (Event_DeleteRoom != null)
                Event_DeleteRoom(id);
        }
        public void SendRoomAddEvent(CProto.RoomInfo info)
        {
            if (Event_AddRoom != null)
                Event_AddRoom(info);
        }
        public void SendRoomUpdateEvent(uint id,CProto.RoomInfo roomInfo)
        {
            if (Event_Update != null)
                Event_Update(id, roomInfo);
        }

        public void SendRoomStartGameEvent(byte re, uint id)
        {
            if (Event_StartGame != null)
                Event_StartGame(re, id);
        }

        public void SendRoomLeaveEvent(byte re)
        {
            if (Event_LeaveRoom != null)
                Event_LeaveRoom(re);
        }

        public void SendRoomJoinEvent(byte re, uint id)
        {
            if (Event_JoinRoom != null)
                Event_JoinRoom(re, id);
        }

        public void SendRoomCreateEvent(byte index,uint id)
        {
            if (Event_CreateRoom != null)
                Event_CreateRoom(index, id);
        }

        public void SendTimeOutEvent(uint[] id)
        {
            if (Event_TimeOut != null)
                Event_TimeOut(id);
        }
        //多人副本回调函数
        private void OnGetMultiyInfo( ref byte[] data, int msgLen )
        {
            // The reply is forwarded whatever the state of MultiplayerDate.UIopen and isMinimized.
            // Convert.ToUInt32 throws OverflowException if the daily count is negative.
            CProto.CMD_QUERY_GET_DAILYMULTIDUNGEON_INFOSC msg = new CProto.CMD_QUERY_GET_DAILYMULTIDUNGEON_INFOSC();
            msg.Decode( ref data, 0, msgLen );
            int length = msg.m_DungeonList_arraylen;
            Debug.Log("服务器返回多人索引信息消息长度---> " + length);
            SendRoomInfoEvent(msg.m_DungeonList,Convert.ToUInt32(msg.m_DailyCount));
        }

        private void OnGetMultiyRoomList(ref byte[] data, int msgLen)
        {
            CProto.CMD_QUERY_GET_MULTYDUNGEON_ROOMLISTSC msg = new CProto.CMD_QUERY_GET_MULTYDUNGEON_ROOMLISTSC();
            msg.Decode(ref data, 0, msgLen);
            int length = msg.m_RoomList_arraylen;
            List<int> RoomItemList_1 = new List<int>();  //房间奖励的道具信息
            // Both lists are cleared and refilled in place, so subscribers that kept them from an
            // earlier event see the new rooms.
            RoomDataList.Clear();
            RoomItemList.Clear();
            
            // Only the first m_RoomList_arraylen rooms are copied, while the item list is copied
            // for the full length of its array.
            for (int i = 0; i < length; i++)
            {
                RoomDataList.Add(msg.m_RoomList[i]); 
            }
            for (int j = 0; j < msg.m_ItemList.Length; j++)
            {
                RoomItemList.Add(msg.m_ItemList[j]);
            }
            Debug.Log("服务器返回房间列表长度： " + msg.m_RoomList.Length + "   道具长度："+ RoomItemList_1.Count);
            // The rooms are stored in every case. The event goes out only when the room UI is open
            // and not minimized.
            if (MultiplayerDate.UIopen)
            {
                if (!isMinimized)//只有打开界面状态下操作才会有效
                    SendRoomListEvent(RoomDataList, RoomItemList);
            }
            else
            {
                Debug.Log("房间列表包被档掉了");
            }
        }
        private void OnGetMultiyRefreshRoom(ref byte[] data, int msgLen)
        {
            CProto.CMD_ACTIVITY_UPDATE_ROOMSC msg = new CProto.CMD_ACTIVITY_UPDATE_ROOMSC();
            msg.Decode(ref data, 0, msgLen);
            // Works as an upsert keyed on m_RoomID: every matching entry is overwritten, and the
            // room is appended when no entry matched.
            bool isNotUpDate = false;
            for (int i = 0; i < RoomDataList.Count; i++)
            {               
                if (RoomDataList[i].m_RoomID == msg.m_RoomID)
                {
                    // Shows the member-left notice only for the player's own room and only when
                    // its player count fell. For example, going from 3 players to 2 triggers it,
                    // but going from 2 to 3 does not.
                    if ((MultiplayerDate.roomNumber == msg.m_RoomID) && ((int)RoomDataList[i].m_PlayerList_arraylen > (int)msg.m_RoomInfo.m_PlayerList_arraylen))
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("Multi_Minimize_MemberLeft")), false);
                    }
                    RoomDataList[i] = msg.m_RoomInfo;
                    isNotUpDate = true;
                }
            }
            if (!isNotUpDate)
            {
                RoomDataList.Add(msg.m_RoomInfo);
            }

            if (MultiplayerDate.UIopen)
            {
                if (!isMinimized)//只有打开界面状态下操作才会有效
                {
                    SendRoomUpdateEvent(msg.m_RoomID, msg.m_RoomInfo);
                }
                else
                {
                    // While minimized, an update for room id 1 resets the player's room state,
                    // stops the restore-button flash and closes the minimized panel.
                    if (msg.m_RoomID == 1)
                    {
                        MultiplayerDate.roomNumber = 0;
                        _multiPlayerItemUIData.bcheck_AddRoom = true;
                        UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_YesUnTeam")), false);
                        if (revert == null)
                        {
                            revert = (RevertFlash)(MainUI.Instance.revert.GetComponent("RevertFlash"));
                        }
                        this.revert.Flash(false);
                        MainUI.Instance.MiniMultiClose();
                    }
                    else if((msg.m_RoomID == MultiplayerDate.roomNumber))
                    {                      
                        if (revert == null)
                        {
                            revert = (RevertFlash)(MainUI.Instance.revert.GetComponent("RevertFlash"));
                        }
                        // For the player's own room, two or more players make the restore button
                        // flash. With a single player (arraylen 1) the flash stops.
                        if (msg.m_RoomInfo.m_PlayerList_arraylen >= 2)
                        {
                            revert.Flash(true);
                        }
                        else
                        {
                            revert.Flash(false);
                        }
                        
                    }
                }
            }
        }
        private void OnGetMultiyDeleteRoom(ref byte[] data, int msgLen)
        {
            CProto.CMD_ACTIVITY_DELETE_ROOMSC msg = new CProto.CMD_ACTIVITY_DELETE_ROOMSC();
            msg.Decode(ref data, 0, msgLen);
            // Every entry whose id matches the deleted room is removed from the stored list.
            for (int i = 0; i < RoomDataList.Count; i++)
            {
                if (RoomDataList[i].m_RoomID == msg.m_RoomID)
                {
                    RoomDataList.RemoveAt(i);
                }
            }

            Debug.Log("<----收到服务器发来的删除房间的消息 房间ID：" + msg.m_RoomID+ "当前界面是否打开："+ MultiplayerDate.UIopen);
            if (MultiplayerDate.UIopen)
            {
                // While minimized, the deletion matters only when it is the player's own room.
                // Then roomNumber is cleared, joining is allowed again, the flash stops, the panel
                // closes and the leader-left notice is shown.
                if (!isMinimized)
                    SendRoomDeleteEvent(msg.m_RoomID);
                else if (msg.m_RoomID == MultiplayerDate.roomNumber)
                {
                    MultiplayerDate.roomNumber = 0;
                    _multiPlayerItemUIData.bcheck_AddRoom = true;
                    if (revert == null)
                    {
                        revert = (RevertFlash)(MainUI.Instance.revert.GetComponent("RevertFlash"));
                    }
                    this.revert.Flash(false);
                    MainUI.Instance.MiniMultiClose();
                    UIMsgCenter.Notify(string.Format(Localization.GetString("Multi_Minimize_LeaderLeft")), false);
                }
            }
        }
        private void OnGetMultiyAddRoom(ref byte[] data, int msgLen)
        {
            CProto.CMD_ACTIVITY_ADD_ROOMSC msg = new CProto.CMD_ACTIVITY_ADD_ROOMSC();
            msg.Decode(ref data, 0, msgLen);
            // No check is made for an id that is already stored. A repeated room is added again,
            // and OnGetMultiyRefreshRoom later overwrites every entry with that id.
            RoomDataList.Add(msg.m_RoomInfo);
            Debug.Log("加入房间消息：" + msg.m_RoomInfo.m_PlayerList[0].m_dwBaseID);
            Debug.Log("加入房间消息：" + msg.m_RoomInfo.m_RoomID);
            if (MultiplayerDate.UIopen)
            {
                if (!isMinimized)
                    SendRoomAddEvent(msg.m_RoomInfo);
            }
        }
        //服务器返回战斗开始协议
        private void OnGetMultiyStartGame(ref byte[] data, int msgLen)
        {
            CProto.CMD_ACTIVITY_START_DUNGEONSC msg = new CProto.CMD_ACTIVITY_START_DUNGEONSC();
            msg.Decode(ref data, 0, msgLen);
            if (MultiplayerDate.UIopen)
            {
                // When the UI is open the result goes to subscribers. When minimized, only result
                // 0 acts, and any other result is ignored.
                if (!isMinimized)
                    SendRoomStartGameEvent(msg.m_startResult, msg.m_RoomID);
                else
                {                   
                    if (msg.m_startResult == 0)
                    {
                        // The order matters. SendMulityplayerEnter refuses to send when roomNumber
                        // is 0, and the leave message reads roomNumber, so both are sent before
                        // roomNumber is cleared further down.
                        SendMulityplayerEnter(msg.m_RoomID);
                        SendMulityplayerLeaveRoomCS(MultiplayerDate.ActiveID, MultiplayerDate.typeRoomID, MultiplayerDate.roomNumber);
                        SendMultiplayerClose(MultiplayerDate.ActiveID,MultiplayerDate.typeRoomID);
                        _multiPlayerItemUIData.bcheck_AddRoom = true;
                        MultiplayerDate.UIopen = false;
                        _multiPlayerItemUIData.bool_captain = false;
                        isMinimized = false;
                        // Once the dungeon starts, the manager returns to its no-room state: UI
                        // flags are reset, the restore button is hidden, both room lists are
                        // emptied and a pending message box is closed.
                        MainUI.Instance.revert.SetActive(false);  //隐藏还原按钮
                        RoomDataList.Clear();
                        RoomItemList.Clear();
                        MultiplayerDate.roomNumber = 0;
                        if (!MainUI.Instance.IsMiniCloseUIEventNull())
                        {
                            MainUI.Instance.TriggerEvent();
                        }
                        UIMsgCenter.Instance.MessageBox.Show(false);
                    }
                }
            }
        }
        //服务器返回离开消息
        private void OnGetMultiyLeaveRoom(ref byte[] data, int msgLen)
        {
            CProto.CMD_ACTIVITY_LEAVE_ROOMSC msg = new CProto.CMD_ACTIVITY_LEAVE_ROOMSC();
            msg.Decode(ref data, 0, msgLen);
            if (MultiplayerDate.UIopen)
            {
                if (!isMinimized)
                    SendRoomLeaveEvent(msg.m_LeaveResult);
                else
                {                   
                    // While minimized, only results 0 and 4 clear the player's room and captain
                    // state. Other results leave that state unchanged.
                    if ((msg.m_LeaveResult == 0)||(msg.m_LeaveResult == 4))
                    {
                        MultiplayerDate.roomNumber = 0;//玩家自己的房间编号置为0
                        _multiPlayerItemUIData.bcheck_AddRoom = true;
                        _multiPlayerItemUIData.bool_captain = false;
                    }
                }
            }
        }
        //服务器返回加入消息
        private void OnGetMultiyJoinRoom(ref byte[] data, int msgLen)
        {
            CProto.CMD_ACTIVITY_JOIN_ROOMSC msg = new CProto.CMD_ACTIVITY_JOIN_ROOMSC();
            msg.Decode(ref data, 0, msgLen);
            if (MultiplayerDate.UIopen)
            {
                if (!isMinimized)
                    SendRoomJoinEvent(msg.m_JoinResult, msg.m_RoomID);
                else
                {
                    // While minimized, the reply's room id becomes the player's roomNumber and
                    // bcheck_AddRoom is cleared. m_JoinResult is passed on only in the open-UI
                    // path.
                    MultiplayerDate.roomNumber = msg.m_RoomID;
                    _multiPlayerItemUIData.bcheck_AddRoom = false;
                }
            }
        }
        //服务器返回创建房间协议
        private void OnGetMultiyCreateRoom(ref byte[] data, int msgLen)
        {
            CProto.CMD_ACTIVITY_CREATE_ROOMSC msg = new CProto.CMD_ACTIVITY_CREATE_ROOMSC();
            msg.Decode(ref data, 0, msgLen);
            // Unlike the other room replies, this one is forwarded whenever the UI is open, even
            // when minimized.
            if (MultiplayerDate.UIopen)
            {
                Debug.Log("<----房间创建成功 已经锁定自己所在房间---> " + msg.m_createResult + " 房间编号:"+msg.m_RoomID);
                SendRoomCreateEvent(msg.m_createResult, msg.m_RoomID);
            }
        }
        //服务器返回踢人协议或时间到协议
        private void OnGetMultiyTimeOut(ref byte[] data, int msgLen)
        {
            CProto.CMD_ACTIVITY_DELETE_TIMEOUT_ROOMSC msg = new CProto.CMD_ACTIVITY_DELETE_TIMEOUT_ROOMSC();
            msg.Decode(ref data, 0, msgLen);
            Debug.Log("<---踢人时间达到 服务器返回索引:" + msg.m_nDungeonIdx);
            Debug.Log("<---当前玩家所在服务器索引:" + MultiplayerDate.typeRoomID);
            int length = msg.m_RoomID.Length;
            bool isLessInRoom = false;
            // Removes every stored room listed in the message and notes whether the player's own
            // room was among them. For example, stored [5, 7, 9] with ids [7] and roomNumber 7
            // leaves [5, 9] with isLessInRoom set to true.
            for (int i = 0; i < RoomDataList.Count; i++)
            {
                for (int j = 0; j < length; j++)
                {
                    if (RoomDataList[i].m_RoomID == msg.m_RoomID[j])
                    {
                        // Removing at i and stepping i back keeps the scan on the element that
                        // slid into slot i; the inner loop stops after the removal so no later id
                        // is compared against a shifted or missing slot.
                        RoomDataList.RemoveAt(i);
                        i--;
                        if (msg.m_RoomID[j] == MultiplayerDate.roomNumber)
                        {
                            isLessInRoom = true;
                        }
                        break;
                    }
                }
            }
            // The stored rooms are pruned for any dungeon index, but the UI is updated only when
            // the message's index matches the dungeon the player is browsing.
            if (MultiplayerDate.typeRoomID == msg.m_nDungeonIdx)
            {
                if (MultiplayerDate.UIopen)
                {
                    if (!isMinimized)
                        SendTimeOutEvent(msg.m_RoomID);
                    else
                    {
                        // While minimized, only the loss of the player's own room resets state,
                        // closes the panel and shows the timeout notice.
                        if (isLessInRoom)
                        {
                            MultiplayerDate.roomNumber = 0;
                            _multiPlayerItemUIData.bcheck_AddRoom = true;
                            if (revert == null)
                            {
                                revert = (RevertFlash)(MainUI.Instance.revert.GetComponent("RevertFlash"));
                            }
                            this.revert.Flash(false);
                            MainUI.Instance.MiniMultiClose();
                            UIMsgCenter.Notify(string.Format(Localization.GetString("Multi_Minimize_TimeOut")), false);
                        }
                    }
                }
                
            }
        }
        //=====================多人副本================================
        private void OnActivityInfo( ref byte[] data, int msgLen )
		{
			CProto.CMD_QUERY_ACTIVITYSC msg = new CProto.CMD_QUERY_ACTIVITYSC();
			msg.Decode( ref data, 0, msgLen );
            int length = msg.m_activityInfo_arraylen;

            // The flag is cleared before the scan, so it ends true only if an open entry in this
            // snapshot sets it.
            b_anctv_juntunazhan = false;

            // A full snapshot replaces everything, including any "gangbattleshow" copy, which
            // UniqueGangBattleAct adds back afterwards.
            _actInfoData.Clear();

			for ( int i = 0; i < length; ++i )
			{
                //判断军团占领是否开启
                if (msg.m_activityInfo[i].m_BaseID > 10000 && msg.m_activityInfo[i].m_cOpen == 1)
                {
                    b_anctv_juntunazhan = true;
                }

                STActivityInfo info = new STActivityInfo();
                info.nBaseId = msg.m_activityInfo[i].m_BaseID;
                info.nStartTime = msg.m_activityInfo[i].m_dwStartTime;
                info.nEndTime = msg.m_activityInfo[i].m_dwEndTime;
                info.bOpen = msg.m_activityInfo[i].m_cOpen == 1;
                info.bAllDay = msg.m_activityInfo[i].m_cAllDay == 1;
                info.nStartState = msg.m_activityInfo[i].m_cStart;
                info.nHPPercent = (int)msg.m_activityInfo[i].m_dwBlossHP;
				// The id is cast to short for the table lookup. Without a table row, the name,
				// icon, level and queryString fields keep their defaults.
				ActivityData actData = _actData.GetData( (short)info.nBaseId ) as ActivityData;
				if ( actData != null )
				{
					info.strName = actData.activityName;
					info.strDesc = actData.desc;
					info.strIcon = actData.activityIcon;
                    info.minLevel = actData.minLevel;
                    info.maxLevel = actData.maxLevel;
                    info.dontShowInMainUI = actData.dontShowInMainUI;
                    info.queryString = actData.queryString;
				}

                // Ids of 10000 and above always get queryString "gangbattle" and are hidden from
                // the main UI, whatever the table row says. Id 10000 itself gets this override but
                // does not set the flag above, which needs an id greater than 10000.
                if (info.nBaseId >= 10000)
                {
                    info.queryString = "gangbattle";
                    info.dontShowInMainUI = 1;
                }
				_actInfoData.Add( info );
			}
            // Runs before the event so that subscribers see the list together with its single
            // visible gang battle entry.
            UniqueGangBattleAct();
			if ( _activityStateChange != null )
			{
				_activityStateChange( _actInfoData );
			}
		}
        /// <summary>
        /// The old "gangbattleshow" entries are first collected and then removed, so the list is
        /// not changed while it is being indexed. Then the first open entry with an id of 10000 or
        /// more gets a copy appended, with texts from table row 100 and visible in the main UI. For
        /// example, [A(5), B(10001, closed), C(10002, open)] becomes [A, B, C, C'(10002,
        /// "gangbattleshow")].
        /// </summary>
        private void UniqueGangBattleAct()
        {
            //remove GangBattleShow
            List<STActivityInfo> removeList = new List<STActivityInfo>();
            for (int i = 0; i < _actInfoData.Count; i++)
            {
                STActivityInfo info = _actInfoData[i];
                if (info.queryString == "gangbattleshow")
                {
                    removeList.Add(info);
                }
            }
            for (int i = 0; i < removeList.Count; i++)
            {
                _actInfoData.Remove(removeList[i]);
            }
            //resume gangbattle in list
            for (int i = 0; i < _actInfoData.Count; i++)
            {
                STActivityInfo info = _actInfoData[i];
                if (info != null && info.nBaseId >= 10000)
                {
                    if (!info.bOpen)
                    {
                        continue;
                    }
                    ActivityData actData = this._actData.GetData(100) as ActivityData;

                    STActivityInfo newInfo = new STActivityInfo();
                    newInfo.nBaseId = info.nBaseId;
                    newInfo.nStartTime = info.nStartTime;
                    newInfo.nEndTime = info.nEndTime;
                    newInfo.bOpen = info.bOpen;
                    newInfo.bAllDay = info.bAllDay;
                    newInfo.nStartState = info.nStartState;
                    newInfo.nHPPercent = info.nHPPercent;
                    // When row 100 is not in the table, only the id, time, state and HP fields are
                    // copied, and the name, icon and queryString fields keep their defaults.
                    if (actData != null)
                    {
                        newInfo.strName = actData.activityName;
                        newInfo.strDesc = actData.desc;
                        newInfo.strIcon = actData.activityIcon;
                        newInfo.minLevel = actData.minLevel;
                        newInfo.maxLevel = actData.maxLevel;
                        newInfo.dontShowInMainUI = 0;
                        newInfo.queryString = "gangbattleshow";
                    }
                    _actInfoData.Add(newInfo);
                    // Stopping right after the append means at most one copy is added per call,
                    // and the loop never reaches the new entry.
                    break;
                }
            }
        }
        private void OnActivityWarpOut(ref byte[] data, int msgLen)
        {
            CProto.CMD_NEEDWARPOUT_ACTIVITYSC msg = new CProto.CMD_NEEDWARPOUT_ACTIVITYSC();
            msg.Decode(ref data, 0, msgLen);
            // The message body is decoded but not read. Only the flag matters, and it is acted on
            // in OnMonsterEventDispose.
            _NeedWarpOut = true;
        }

        /// <summary>
        /// The reply is handled by OnQueryGangBossSettle, which opens KillBossRankUI when the
        /// result is 1.
        /// </summary>
        public void QueryGangBossSettle()
        {
            CProto.CMD_SSID_GANG_BOSS_SETTLE_QUERYCS msg = new CProto.CMD_SSID_GANG_BOSS_SETTLE_QUERYCS();
            msg.Cmd = (UInt16)CProto.CmdID.NTF_SSID_GANG_BOSS_SETTLE_QUERY;
            msg.m_dummy = 0;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        /// <summary>
        /// The reply is handled by OnQueryWorldBossSettle, which fills in the player's own rank and
        /// coins before showing the ranking.
        /// </summary>
        public void QueryWorldBossSettle(Int32 nActId)
        {
            CProto.CMD_ACTIVITY_QUERYSETTLECS msg = new CProto.CMD_ACTIVITY_QUERYSETTLECS();
            msg.Cmd = (UInt16)CProto.CmdID.NTF_ACTIVITY_QUERYSETTLE;
            msg.m_ActivityID = nActId;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnGangBossHitCount(ref byte[] data, int msgLen)
        {
            CProto.CMD_ACTIVITY_BOSSHITCOUNTSC msg = new CProto.CMD_ACTIVITY_BOSSHITCOUNTSC();
            msg.Decode(ref data, 0, msgLen);
            // The shown count is 10 minus the server's hit count. For example, 3 hits shows 7.
            string str = string.Format(Localization.GetString("activity_gangbossleftcount"), 10 - msg.m_BossHitCount);
            UIMsgCenter.SystemNotify(str, true);
        }

        private void OnQueryWorldBossSettle(ref byte[] data, int msgLen)
        {
            CProto.CMD_ACTIVITY_QUERYSETTLESC msg = new CProto.CMD_ACTIVITY_QUERYSETTLESC();
            msg.Decode(ref data, 0, msgLen);

            // Only result 1 does anything. The rank defaults to one past the last listed player
            // and the coins to zero, and both are overwritten if the master player's name appears
            // in the list. For example, players [X, me, Y] give rank 2 and the coins from
            // settlement[1]; if the name is absent, the rank is 4 and the coins are 0.
            if (msg.m_cResult == 1)
            {
                string nsLeaderName = CharacterManager.Instance.MasterPlayer().name;
                msg.m_stGangBossSettle.m_wMyRank = (ushort)(msg.m_stGangBossSettle.m_players_arraylen + 1);
                msg.m_stGangBossSettle.m_mySettlement.m_dwGoldCoin = 0;
                msg.m_stGangBossSettle.m_mySettlement.m_dwMineCoin = 0;
                for (int i = 0; i < msg.m_stGangBossSettle.m_players_arraylen; ++i)
                {
                    if (DRAVEVANHelper.ConvertToString(msg.m_stGangBossSettle.m_players[i].m_szName) == nsLeaderName)
                    {
                        msg.m_stGangBossSettle.m_wMyRank = (ushort)(i+1);
                        msg.m_stGangBossSettle.m_mySettlement.m_dwGoldCoin = msg.m_stGangBossSettle.m_settlement[i].m_dwGoldCoin;
                        msg.m_stGangBossSettle.m_mySettlement.m_dwMineCoin = msg.m_stGangBossSettle.m_settlement[i].m_dwMineCoin;
                        break;
                    }
                }

                // The settlement is stored on the view before the UI block is shown, so the view
                // can read it.
                KillBossRankUIView.SettleInfo = msg.m_stGangBossSettle;
                MainUI.Instance.ShowUIBlock("KillBossRankUI", true);
            }
        }

        private void OnQueryGangBossSettle(ref byte[] data, int msgLen)
        {
            CProto.CMD_SSID_GANG_BOSS_SETTLE_QUERYSC msg = new CProto.CMD_SSID_GANG_BOSS_SETTLE_QUERYSC();
            msg.Decode(ref data, 0, msgLen);

            if (msg.m_cResult == 1)
            {
                string nsLeaderName = CharacterManager.Instance.MasterPlayer().name;
                // As in the world boss handler, the rank defaults to one past the last listed
                // player. The own-settlement coins are not zeroed first, so when the name is
                // absent they keep their decoded values.
                msg.m_stGangBossSettle.m_wMyRank = (ushort)(msg.m_stGangBossSettle.m_players_arraylen + 1);
                for (int i = 0; i < msg.m_stGangBossSettle.m_players_arraylen; ++i)
                {
                    if (DRAVEVANHelper.ConvertToString(msg.m_stGangBossSettle.m_players[i].m_szName) == nsLeaderName)
                    {
                        msg.m_stGangBossSettle.m_wMyRank = (ushort)(i + 1);
                        msg.m_stGangBossSettle.m_mySettlement.m_dwGoldCoin = msg.m_stGangBossSettle.m_settlement[i].m_dwGoldCoin;
                        msg.m_stGangBossSettle.m_mySettlement.m_dwMineCoin = msg.m_stGangBossSettle.m_settlement[i].m_dwMineCoin;
                        break;
                    }
                }

                KillBossRankUIView.SettleInfo = msg.m_stGangBossSettle;
                MainUI.Instance.ShowUIBlock("KillBossRankUI", true);
            }
        }

        public void OnMonsterEventDispose()
        {
            // The flag is cleared whether or not a warp was scheduled, so each warp-out notice
            // leads to at most one scheduled attempt.
            if (_NeedWarpOut)
                ResourceMgr.Instance.RunTask(DelayLoadMainCity());
            _NeedWarpOut = false;
        }
        public System.Collections.IEnumerator DelayLoadMainCity()
        {
            // After half a second the main-city warp runs only if the world map is not warping, no
            // scene is loading and the dungeon module exists. If any check fails, nothing happens
            // and there is no retry.
            yield return new WaitForSeconds(0.5f);
            if (WorldmapModule.Instance != null &&
                !WorldmapModule.Instance.InWarping &&
                SceneLoading.Instance != null &&
                !SceneLoading.Instance.IsLoading() &&
                DungeonModule.DungeonModule.Instance != null
                 )
            {
                WorldmapModule.Instance.WarpMainCity();
            }
        }

		private void OnActivityChange( ref byte[] data, int msgLen )
		{
            CProto.CMD_CHANGE_ACTIVITYSC msg = new CProto.CMD_CHANGE_ACTIVITYSC();
            msg.Decode(ref data, 0, msgLen);
            // The entry is found by base id. When none exists, a blank entry is appended first and
            // filled in below, so the change also adds an unknown activity.
            STActivityInfo info = null;
            foreach (STActivityInfo item in _actInfoData)
            {
                if (item.nBaseId == msg.m_activityInfo.m_BaseID)
                {
                    info = item;
                    break;
                }
            }
            if (info == null)
            {
                info = new STActivityInfo();
                _actInfoData.Add(info);
            }
            // The statics are updated before SendActivityTimeMsg is called, so that call can see
            // the changed id and start state.
            ActivityID = msg.m_activityInfo.m_BaseID;
            ActivityStart = msg.m_activityInfo.m_cStart;
            Debug.Log("===> ActivityID" + info.nBaseId);
            GetServerTimeManager.SendActivityTimeMsg();

            // Unlike the full query, the flag is computed from this single entry. A change to any
            // other activity sets it to false.
            if (msg.m_activityInfo.m_BaseID > 10000 && msg.m_activityInfo.m_cOpen == 1)
            {
                b_anctv_juntunazhan = true;
            }
            else
            {
                b_anctv_juntunazhan = false;
            }
            info.nBaseId = msg.m_activityInfo.m_BaseID;
            info.nStartTime = msg.m_activityInfo.m_dwStartTime;
            info.nEndTime = msg.m_activityInfo.m_dwEndTime;
            info.bOpen = msg.m_activityInfo.m_cOpen == 1;
            info.bAllDay = msg.m_activityInfo.m_cAllDay == 1;
            info.nStartState = msg.m_activityInfo.m_cStart;

            // Only the name and description are refreshed from the table. The icon, level limits,
            // queryString, display flag and HP percent keep their earlier values, or their
            // defaults for a new entry.
            ActivityData actData = _actData.GetData((short)info.nBaseId) as ActivityData;
            if (actData != null)
            {
                info.strName = actData.activityName;
                info.strDesc = actData.desc;
            }

            UniqueGangBattleAct();
            if (_activityStateChange != null)
            {
                _activityStateChange(_actInfoData);
            }
		}

		/// <summary>
		/// The level attribute is checked against the table's minimum before anything else. When
		/// the activity has no table row this check is skipped, and the server's result 5 reports
		/// level problems instead.
		/// </summary>
		public void RequestEnterActivity( UInt32 nActId )
		{
            UInt32 level = CharacterManager.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.Version);
            ActivityData actData = GetActivityDataByID((short)nActId);
            if (actData != null && level < actData.minLevel)
            {
                string info = string.Format(Localization.GetString("activity_warning_level_min"), actData.minLevel);
                UIMsgCenter.Notify(info, false);
               
                return;
            }

            CProto.CMD_WORLDMAP_WARPCS msg = new CProto.CMD_WORLDMAP_WARPCS();
            msg.Cmd = (UInt16)CProto.CmdID.NTF_WORLDMAP_WARP;
            // The activity id is cast to ushort, so only its low 16 bits are sent.
            msg.m_dwActivityID = (ushort)nActId;

			STActivityInfo info2 = LookupActInfo( (int)nActId );
            if (info2 != null)
            {
                // Gang battle entries, including the visible "gangbattleshow" copy, open a
                // transition UI and return before any warp is sent. The "newgangbattle" entry does
                // the same with its own UI.
                if (info2.queryString == "gangbattle" || info2.queryString == "gangbattleshow")
                {
                    MainUI.Instance.ShowUIBlock("TransitionAGUI", true);

                    return;
                }
            }

            if(info2 != null && info2.queryString == "newgangbattle")//帝国来袭
            {
                MainUI.Instance.ShowUIBlock("TransitionAGImperialUI", true);

                return;
            }

			// Recorded only on the sending path, so the level message for result 5 refers to the
			// last request that actually went to the server.
			_lastRequestEnterAct = info2;

			GameOnlineManager.MainConnection.SendMsg( msg );
			// UIMsgCenter waits for the matching NTF_ENTER_ACTIVITY reply, which is handled in
			// OnEnterActivity.
			UIMsgCenter.WaitForNetMsg( (UInt16)CProto.CmdID.NTF_ENTER_ACTIVITY, 1.5f, 20f );

			_nActivityId = (int)nActId;

			if ( _requestEnterActivity != null )
			{
				_requestEnterActivity( _lastRequestEnterAct );
			}
		}

        public Int32 GetActivityId()
        {
            return _nActivityId;
        }

        /// <summary>
        /// The result code chooses a single notice. Codes not listed are ignored, and result 9
        /// matters only for activity 99.
        /// </summary>
        private void OnEnterActivity( ref byte[] data, int msgLen )
        {
            CProto.CMD_ENTER_ACTIVITYSC msg = new CProto.CMD_ENTER_ACTIVITYSC();
            msg.Decode( ref data, 0, msgLen );

            Debug.LogError("活动ID-->"+msg.m_ActivityID);
            Debug.LogError("活动结果-->"+msg.m_Result);

            //判断帝国来袭面板需要打开
            if(msg.m_ActivityID == 10 && msg.m_Result == 0)
            {
                 MainUI.Instance.ShowUIBlock("QUAinshowUI", true);
                 QUAinshowManager.Instance.SendOpenUIMessage();
            }

            if (msg.m_Result == 7)
            {
                UIMsgCenter.Notify(Localization.GetString("activity_gangbosscount"), false);
            }
            else if (msg.m_Result == 1)
            {
                // For result 1, an open world map view chooses the gang-close notice before the
                // activity id is checked.
                if (WorldMapView.Instance.Opened())
                {
                    UIMsgCenter.Notify(Localization.GetString("activity_gangclose"), false);
                }
                else if (msg.m_ActivityID == 99)
                {
                    UIMsgCenter.Notify(Localization.GetString("activity_lordboss_close"), false);
                }
                else
                {
                    UIMsgCenter.Notify(Localization.GetString("activity_warning_close"), false);
                }
            }
            else if (msg.m_Result == 8)
            {
                UIMsgCenter.Notify(Localization.GetString("activity_nogang"), false);
            }
            else if (msg.m_Result == 6)
            {
                if (msg.m_ActivityID == 99)
                {
                    UIMsgCenter.Notify(Localization.GetString("activity_lordboss_close"), false);
                }
                else
                {
                    UIMsgCenter.Notify(Localization.GetString("activity_warning_bosskilled"), false);
                }
                // The start state is set to 2 and the list event raised only when the state
                // actually changes, so repeated replies do not notify subscribers again.
                STActivityInfo item = LookupActInfo(msg.m_ActivityID);
                if (item != null && item.nStartState != 2)
                {
                    item.nStartState = 2;
                    if (_activityStateChange != null)
                    {
                        _activityStateChange(_actInfoData);
                    }
                }
            }
            else if (msg.m_Result == 5)
            {
                // For result 5, the message compares the current level with the last request's
                // minimum first, then its maximum. When both are in range, or there was no
                // recorded request, a generic level warning is shown.
                if (_lastRequestEnterAct != null)
                {
                    UInt32 curLevel = CharacterManager.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.Version);
                    if (curLevel < _lastRequestEnterAct.minLevel)
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("activity_warning_level_min"), _lastRequestEnterAct.minLevel), false);
                    }
                    else if (curLevel > _lastRequestEnterAct.maxLevel)
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("activity_warning_level_max"), _lastRequestEnterAct.maxLevel), false);
                    }
                    else
                    {
                        UIMsgCenter.Notify(Localization.GetString("activity_warning_level"), false);
                    }
                }
                else
                {
                    UIMsgCenter.Notify(Localization.GetString("activity_warning_level"), false);
                }
            }
            else if (msg.m_Result == 0 || msg.m_Result == 4)
            {
                // Only results 0 and 4 count as entering. The id then comes from the reply rather
                // than from the request.
                _nActivityId = msg.m_ActivityID;
                if (_enteredActivity != null)
                {
                    _enteredActivity();
                }
            }
            else if (msg.m_Result == 9 && msg.m_ActivityID == 99)
            {
                UIMsgCenter.Notify(Localization.GetString("activity_lordboss_close"), false);
            }
        }


        #region 延时奖励活动
        int _openActivityType;
        public int openActivityType
        {
            get { return _openActivityType; }
            set { _openActivityType = value; }
        }
        /// <summary>
        /// Returns the stored array itself, which is null when the server sent no array.
        /// DelayedRewardActivityAvailable checks for both null and empty.
        /// </summary>
        public CProto.ActivityRewardRecoveryInfo[] DelayedRewardActivities
        {
            get { return _delayedRewardActivities; }
        }
        public event OnRequestDelayedRewardActivityListDelegate OnRequestDelayedRewardActivityListEvent;
        public event DelayedRewardActivityListChangeDelegate DelayedRewardActivityListChangeEvent;

        private void OnDelayedActivitiesList(ref byte[] data, int msgLen)       //打开界面刷新
        {
            CProto.CMD_QUERY_ACTIVITY_REWARD_RECOVERYSC msg = new CProto.CMD_QUERY_ACTIVITY_REWARD_RECOVERYSC();
            msg.Decode(ref data, 0, msgLen);

            // The list reply raises the request event first and the change event second. The claim
            // reply raises only the change event.
            _delayedRewardActivities = msg.m_activityRewardRecoveryInfo;

            FireDelayedRewardActivityListEvent();
            FireDelayedRewardActivityListChangeEvent();
        }

        /// <summary>
        /// The server answers through OnDelayedActivitiesList.
        /// </summary>
        public void RequestDelayedActivitiesList()
        {
            CProto.CMD_QUERY_ACTIVITY_REWARD_RECOVERYCS msg = new CProto.CMD_QUERY_ACTIVITY_REWARD_RECOVERYCS();
            msg.m_dummy = 0;
            msg.Cmd = (UInt16)CProto.CmdID.NTF_QUERY_ACTIVITY_REWARD_RECOVERY;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnGetDelayedReward(ref byte[] data, int msgLen)
        {
            CProto.CMD_QUERY_GET_ACTIVITY_REWARDSC msg = new CProto.CMD_QUERY_GET_ACTIVITY_REWARDSC();
            msg.Decode(ref data, 0, msgLen);

            byte result = msg.m_cResult;
            byte type = msg.m_cType;

            //弹出提示
            List<string> tips = new List<string>();

            // Each nonzero reward adds one line built from the same template, in this order: gold,
            // experience, contribution, then items.
            string template = Localization.GetString("activity_delayedreward_notify_congratulation");
            if (msg.m_nGold != 0)
            {
                string coinTips = string.Format(template, msg.m_nGold, Localization.GetString("activity_delayedreward_coin"));
                tips.Add(coinTips);
            }
            if (msg.m_nExp != 0)
            {
                string expTips = string.Format(template, msg.m_nExp, Localization.GetString("activity_delayedreward_exp"));
                tips.Add(expTips);
            }
            if (msg.m_nContribution != 0)
            {
                string starTips = string.Format(template, msg.m_nContribution, Localization.GetString("activity_delayedreward_star"));
                tips.Add(starTips);
            }
            // Items are paired with counts by index. An item id not found in the pack data, or one
            // without a matching count, is skipped. For example, ids [a, b] with counts [3] show
            // only a.
            if (msg.m_nItemID_arraylen > 0 && msg.m_nItemID != null)
            {
                for (int i = 0; i < msg.m_nItemID.Length; ++i)
                {
                    ItemData idata = PackObjManager.Instance.GetItemData((short)msg.m_nItemID[i]);
                    if (idata != null && msg.m_nItemCnt != null && msg.m_nItemCnt.Length > i)
                    {
                        string itemTips = string.Format(template, msg.m_nItemCnt[i], idata.name);
                        tips.Add(itemTips);
                    }
                }
            }
            if (tips.Count > 0)
            {
                // The header is added only when at least one reward line exists. cType 1, the
                // value RequestDelayedReward sends for a perfect claim, chooses the perfect-reward
                // header.
                string rewardTips = (type == 1 ? Localization.GetString("activity_delayedreward_notify_perfectreward") : Localization.GetString("activity_delayedreward_notify_freereward"));
                tips.Insert(0, rewardTips);
                for (int i = 0; i < tips.Count; ++i)
                {
                    UIMsgCenter.Notify(tips[i], false);
                }
            }


            // Result 0 adds no warning, and codes 1 to 4 each show their own warning. The reward
            // lines above are shown whatever the result.
            if (result == 0)
            {
            }
            else if (result == 1)
            {
                UIMsgCenter.Warning(Localization.GetString("activity_delayedreward_notify_gotten"));
            }
            else if (result == 2)
            {
                UIMsgCenter.Warning(Localization.GetString("activity_delayedreward_notify_bagfull"));
            }
            else if (result == 3)
            {
                UIMsgCenter.Warning(Localization.GetString("activity_delayedreward_notify_lackcrystal"));
            }
            else if (result == 4)
            {
                UIMsgCenter.Warning(Localization.GetString("activity_delayedreward_notify_error"));
            }


            // The reply carries the updated list, which replaces the stored one whatever the
            // result, followed by a change notification.
            _delayedRewardActivities = msg.m_activityRewardRecoveryInfo;
            FireDelayedRewardActivityListChangeEvent();
        }

        public void RequestDelayedReward(int activityID, bool isPerfect)
        {
            CProto.CMD_QUERY_GET_ACTIVITY_REWARDCS msg = new CProto.CMD_QUERY_GET_ACTIVITY_REWARDCS();
            msg.m_nActID = activityID;
            // A perfect claim is sent as 1 and a free claim as 0. These match the header choice in
            // OnGetDelayedReward.
            msg.m_cType = (byte)(isPerfect ? 1 : 0);
            msg.Cmd = (UInt16)CProto.CmdID.NTF_QUERY_GET_ACTIVITY_REWARD;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        /// <summary>
        /// Scans every key in the table and returns the first row whose activityID matches, or
        /// null. Convert.ToInt16 throws if a key is outside the short range.
        /// </summary>
        public ActivityDelayedRewardData GetDelayedRewardDataByActivityID(int activityID)
        {
            ActivityDelayedRewardData data = null;

            List<object> keyList = null;
            _delayedRewardData.GetKeyList(ref keyList);
            for (int i = 0; i < keyList.Count; ++i)
            {
                Int16 key = Convert.ToInt16(keyList[i]);
                ActivityDelayedRewardData d = _delayedRewardData.GetData(key) as ActivityDelayedRewardData;
                if (d != null && d.activityID == activityID)
                {
                    data = d;
                    break;
                }
            }

            return data;
        }

        public ActivityData GetActivityDataByID(short activityID)
        {
            return _actData.GetData(activityID) as ActivityData;
        }

        /// <summary>
        /// False for a null or empty array; true as soon as the server has listed at least one
        /// activity.
        /// </summary>
        public bool DelayedRewardActivityAvailable()
        {
            return (_delayedRewardActivities != null && _delayedRewardActivities.Length > 0);
        }

        /// <summary>
        /// Both helpers raise their event only when it has subscribers.
        /// </summary>
        private void FireDelayedRewardActivityListEvent()
        {
            if (OnRequestDelayedRewardActivityListEvent != null)
            {
                OnRequestDelayedRewardActivityListEvent();
            }
        }

        private void FireDelayedRewardActivityListChangeEvent()
        {
            if (DelayedRewardActivityListChangeEvent != null)
            {
                DelayedRewardActivityListChangeEvent();
            }
        }
        #endregion
    }
}
