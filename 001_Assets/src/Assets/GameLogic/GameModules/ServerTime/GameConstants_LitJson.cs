/*
 * Keeps client state that the server pushes over the main connection: server and activity times,
 * the VIP-hidden switch, the bulletin board and a player's guild info. The constructor registers
 * one handler per notification command, and Dispose unregisters them. Each handler decodes the
 * bytes into the matching CProto message, then raises an event or updates static state. Bulletin
 * messages live in the static PlacardInfo dictionary, keyed by message ID. The flags b_newMessage
 * and b_MessageClear, and the last cleared ID in id, tell readers what changed. The two static
 * Send methods request fresh times, and the replies come back through the same handlers.
 */
using System.Xml.Serialization;
using System.Text;
using System;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.GameOnlineModule;
using UnityEngine;


namespace Assets.GameLogic.GameModules.ServerTime
{
    /// <summary>
    /// Plain holder for one guild's summary as shown in chat, filled from a decoded server record
    /// by OnChatArmyInfo.
    /// </summary>
    public class ChatArmyClass
    {
        public int ArmyID;      //公会ID
        public int Ranking;     //排名
        public string ArmyName; //名称
        public int ArmyFlagID;  //军旗ID
        public int FlagColor;   //军旗颜色
        public int Level;       //公会等级
        public string LeaderName;   //会长名称
        public int Member;          //成员数量
        public int Occupy;          //占领数量
        public int State;           // 0:表示已加入公会   1:表示未加入公会

        /// <summary>
        /// Stores each argument in the field in the same position, without checks.
        /// </summary>
        public ChatArmyClass(int armyId, int ranking, string armyName, int armyFlagid, int flagColor, int level, string leaderName, int member, int occupy, int state)
        {
            ArmyID = armyId;
            Ranking = ranking;
            ArmyName = armyName;
            ArmyFlagID = armyFlagid;
            FlagColor = flagColor;
            Level = level;
            LeaderName = leaderName;
            Member = member;
            Occupy = occupy;
            State = state;
        }
    }

    /// <summary>
    /// 获取所有活动的时间进度
    /// 获取活动开始时间
    /// 公告信息
    /// VIP开关
    /// </summary>
    public class GetServerTimeManager : IDisposable
    {
        /// <summary>
        /// Handlers receive the activity list object itself, which the next activity-time message
        /// clears and refills.
        /// </summary>
        public delegate void ActivityServerTime(List<CProto.ActTimeInfo> Time);
        public delegate void InstanceServerTime(uint Time);
        public delegate void RePlacard();
        public delegate void ArmyInfo(ChatArmyClass objects);//聊天公会信息

        /// <summary>
        /// Static, so all instances and readers share it; OnBulletinBoardMessage adds or replaces
        /// entries and OnClearBulletinBoard removes them.
        /// </summary>
        static public Dictionary<int, string> PlacardInfo = new Dictionary<int, string>();

        /// <summary>
        /// ID from the most recent clear notification, stored whether or not that ID was on the
        /// board; starts at -10.
        /// </summary>
        static public int id = -10;
        /// <summary>
        /// Set true when a message arrives and false once the board becomes empty. Each time either
        /// handler changes the two flags, b_MessageClear is set to the opposite value.
        /// </summary>
        static public bool b_newMessage = false;
        static public bool b_MessageClear = false;
        List<CProto.ActTimeInfo> avtivityTimeInfo = new List<CProto.ActTimeInfo>();
        public event InstanceServerTime Event_ServerTime_Update;// 更新服务器时间事件
        public event ActivityServerTime Event_ActivytyTime;//更新活动服务器时间事件
        public event RePlacard Event_RePlacard;
        public event ArmyInfo event_ChatArmyInfo;           //聊天天界信息

        /// <summary>
        /// Reads GameOnlineManager.MainConnection directly at construction and ties one handler to
        /// each notification command.
        /// </summary>
        public GetServerTimeManager()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_SYNC_ACTIVITY_TIME,new Core.Network.PkgMsgEventHandler(OnGetServerInfo)); //获取服务器时间
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_SYNC_ACTIVITY_REST_TIME, new Core.Network.PkgMsgEventHandler(OnGetActivityTimeInfo));//获取活动开始时间

            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_HIDE_VIP_STATUS, new Core.Network.PkgMsgEventHandler(OnVip)); //vip开关
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_BULLETIN_BOARD_INFO, new Core.Network.PkgMsgEventHandler(OnBulletinBoardMessage)); //公告信息
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_QUERY_PLAYER_GANG_INFO, new Core.Network.PkgMsgEventHandler(OnChatArmyInfo));         //处理公会信息
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CProto.CmdID.NTF_STOP_BULLETIN_BOARD, new Core.Network.PkgMsgEventHandler(OnClearBulletinBoard));
        }

        public void Dispose()
        {
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_SYNC_ACTIVITY_TIME, new Core.Network.PkgMsgEventHandler(OnGetServerInfo));
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_QUERY_PLAYER_GANG_INFO, new Core.Network.PkgMsgEventHandler(OnChatArmyInfo));
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_SYNC_ACTIVITY_REST_TIME, new Core.Network.PkgMsgEventHandler(OnGetActivityTimeInfo));
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_HIDE_VIP_STATUS, new Core.Network.PkgMsgEventHandler(OnVip));
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_BULLETIN_BOARD_INFO, new Core.Network.PkgMsgEventHandler(OnBulletinBoardMessage));
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CProto.CmdID.NTF_STOP_BULLETIN_BOARD, new Core.Network.PkgMsgEventHandler(OnClearBulletinBoard));
        }

        /// <summary>
        /// Reads only the timestamp and passes it to Event_ServerTime_Update through
        /// SendUpdateTimeEvent.
        /// </summary>
        void OnGetServerInfo(ref byte[] data, int msgLen)
        {
            CProto.CMD_SYNC_ACTIVITY_TIMESC k = new CProto.CMD_SYNC_ACTIVITY_TIMESC();
            k.Decode(ref data, 0, msgLen);
            SendUpdateTimeEvent(k.m_dwTimeStamp);
        }

        void OnChatArmyInfo(ref byte[] data, int msgLen)
        {
            CProto.CMD_QUERY_PLAYER_GANG_INFOSC k = new CProto.CMD_QUERY_PLAYER_GANG_INFOSC();
            k.Decode(ref data, 0, msgLen);
            if(event_ChatArmyInfo != null)
            {
                // Ranking is filled from the reputation field and State from the result byte, and
                // both name byte arrays are decoded as UTF-8. The object is built only when
                // someone has subscribed.
                ChatArmyClass objClass = new ChatArmyClass(  (int)k.m_stGangInfo.m_dwGangId,
                                                            (int)k.m_stGangInfo.m_dwReputation,
                                                            Encoding.UTF8.GetString(k.m_stGangInfo.m_szGangName),
                                                            (int)k.m_stGangInfo.m_dwFlagId,
                                                            (int)k.m_stGangInfo.m_dwFlagColor,
                                                            (int)k.m_stGangInfo.m_dwLvl,
                                                            Encoding.UTF8.GetString(k.m_stGangInfo.m_szLeaderName),
                                                             (int)k.m_stGangInfo.m_dwRoleCnt, (int)k.m_stGangInfo.m_dwAreaCnt, k.m_cResult);
                event_ChatArmyInfo(objClass);
            }
        }

        void OnGetActivityTimeInfo(ref byte[] data, int msgLen)
        {
            CProto.CMD_SYNC_ACTIVITY_REST_TIMESC k = new CProto.CMD_SYNC_ACTIVITY_REST_TIMESC();
            k.Decode(ref data, 0, msgLen);
            // Clearing first keeps only this message's entries; the remaining seconds of each
            // entry are logged.
            avtivityTimeInfo.Clear();
            foreach (var v in k.m_astActIdList)
            {
                Debug.Log("活动剩余秒数---->" + v.m_dwRestTime);
                avtivityTimeInfo.Add(v);
            }
            SendActivityTimeEvent(avtivityTimeInfo);
        }

        //VIP开关
        void OnVip(ref byte[] data, int msgLen)
        {
            CProto.CMD_HIDE_VIP_STATUSSC rm = new CProto.CMD_HIDE_VIP_STATUSSC();
            rm.Decode(ref data, 0, msgLen);
            Debug.Log("====> >>>>>>>  VIP状态" + rm.m_bHideStatus);
            // The decoded flag goes straight into a static setting, and no event is raised.
            GameSettingView.c_VIP = rm.m_bHideStatus;
        }

        //公告栏
        void OnBulletinBoardMessage(ref byte[] data, int msgLen)
        {
            CProto.CMD_BULLETIN_BOARD_INFOSC rm = new CProto.CMD_BULLETIN_BOARD_INFOSC();
            rm.Decode(ref data, 0, msgLen);

            // Removing first lets a repeated message ID replace its old text, since Add throws on
            // an existing key.
            if (PlacardInfo.ContainsKey((int)rm.m_messageId))
            {
                PlacardInfo.Remove((int)rm.m_messageId);
            }

            PlacardInfo.Add((int)rm.m_messageId, System.Text.Encoding.UTF8.GetString(rm.m_szMessage));
            Debug.Log("MESSAGE =====> " + System.Text.Encoding.UTF8.GetString(rm.m_szMessage) + "  id===> " + rm.m_messageId);
            SendRePlacard();
            b_newMessage = true;
            b_MessageClear = false;
        }

        /// <summary>
        /// A known ID removes that one message, and the flags switch to cleared only if it was the
        /// last. An unknown ID of -1 empties the whole board, and any other unknown ID only updates
        /// id. For example, with messages 3 and 5 on the board, clearing 3 leaves 5 and the flags
        /// as they were; clearing 5 afterwards sets b_MessageClear.
        /// </summary>
        void OnClearBulletinBoard(ref byte[] data, int msgLen)
        {
            CProto.CMD_STOP_BULLETIN_BOARDSC rm = new CProto.CMD_STOP_BULLETIN_BOARDSC();
            rm.Decode(ref data, 0, msgLen);
            id = rm.m_messageId;
            if (PlacardInfo.ContainsKey(id))
            {
                PlacardInfo.Remove(id);
                SendRePlacard();
                if (PlacardInfo.Count == 0)
                {
                    b_newMessage = false;
                    b_MessageClear = true;
                }
            }
            else
            {
                // -1 clears everything only when it is not itself a key on the board.
                if (rm.m_messageId == -1)
                {
                    PlacardInfo.Clear();
                    SendRePlacard();
                    b_newMessage = false;
                    b_MessageClear = true;
                }
            }

        }

        /// <summary>
        /// Logs an error instead of failing when nobody listens; SendActivityTimeEvent does the
        /// same, while SendRePlacard stays silent.
        /// </summary>
        public void SendUpdateTimeEvent(uint Time)
        {
            if (Event_ServerTime_Update != null)
            {
                Event_ServerTime_Update(Time);
            }
            else
            {
                Debug.LogError("服务器时间事件为空");
            }
        }

        public void SendRePlacard()
        {
            if (Event_RePlacard != null)
            {
                Event_RePlacard();
            }
        }

        public void SendActivityTimeEvent(List<CProto.ActTimeInfo> Time)
        {
            if (Event_ActivytyTime != null)
            {
                Event_ActivytyTime(Time);
            }
            else
            {
                Debug.LogError("活动服务器时间事件为空");
            }
        }
        /// <summary>
        /// Sends the request under the same command ID that OnGetServerInfo is registered for.
        /// </summary>
        static public void SendServerTimeMsg()
        {
            Debug.Log("发送请求服务器时间消息");
            CProto.CMD_SYNC_ACTIVITY_TIMECS cmd = new CProto.CMD_SYNC_ACTIVITY_TIMECS();
            cmd.Cmd = (UInt16)CProto.CmdID.NTF_SYNC_ACTIVITY_TIME;
            GameOnlineManager.MainConnection.SendMsg(cmd);
        }
        /// <summary>
        /// Same pattern for activity times, under the command ID that OnGetActivityTimeInfo is
        /// registered for; the request is logged at error level.
        /// </summary>
        static public void SendActivityTimeMsg()
        {
            Debug.LogError("发送请求活动服务器时间消息");
            CProto.CMD_SYNC_ACTIVITY_REST_TIMECS cmd = new CProto.CMD_SYNC_ACTIVITY_REST_TIMECS();
            cmd.Cmd = (UInt16)CProto.CmdID.NTF_SYNC_ACTIVITY_REST_TIME;
            GameOnlineManager.MainConnection.SendMsg(cmd);
        }
    }
}
