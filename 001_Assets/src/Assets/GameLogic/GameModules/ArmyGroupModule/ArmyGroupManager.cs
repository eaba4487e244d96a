/*
 * Sends guild requests over the main connection and builds local guild state from the two replies
 * it registers for. A list reply merges each guild into new_AGInfos, replacing any entry with the
 * same ID, and stores it in the by-id cache. An info reply makes a new ArmyGroupInfo the master's
 * guild, fills its members and join requests, and replaces the shared role times. Each reply
 * raises its refresh event only after state is updated, so listeners read the new values. The
 * leave, transfer, invite and promote requests only send; local state changes only when a list or
 * info reply arrives.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.ArmyGroupModule
{
    /// <summary>
    /// The guild list, the master's own guild with its members, every guild seen so far by id, and
    /// the requests that manage them.
    /// </summary>
    public class ArmyGroupManager
    {
        public delegate void RefreshEventHandler();

        public event RefreshEventHandler RefreshAGListEvent;
        public event RefreshEventHandler RefreshAGInfoEvent;

        public static int re_SendList;
        public static List<GangRoleTime> list_gangRoleTime = new List<GangRoleTime>();

        /// <summary>
        /// The size of new_AGInfos after the last list reply; SendListRequest uses it as the start
        /// offset for the next page.
        /// </summary>
        public int AGInfos_Count;
        public bool OpenAGList;
        public List<ArmyGroupInfo> new_AGInfos = new List<ArmyGroupInfo>();
        public ArmyGroupInfo CurrentAGInfo;
        private DataManager<GangBuffData> _gangBuffData;
        /// <summary>
        /// Every guild decoded from a list or info reply, keyed by guild ID. A later reply for the
        /// same ID overwrites the entry, so GetAGInfo returns the most recent copy.
        /// </summary>
        private Dictionary<int, ArmyGroupInfo> _knownAGInfos = new Dictionary<int, ArmyGroupInfo>();

        public static ArmyGroupManager Instance
        {
            get { return Assets.Core.Module<ArmyGroupManager>.Instance; }
        }

        /// <summary>
        /// Reads the table that OnWelfareBuff loads; before that call _gangBuffData has not been
        /// created.
        /// </summary>
        public IEnumerable<GangBuffData> GangBuffs
        {
            get { return _gangBuffData.Data.Values; }
        }

        private ArmyGroupManager()
        {
            // Handlers are registered under the same command IDs the requests use, so replies to
            // SendListRequest and RefreshInfo land in OnAGList and OnAGInfo.
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_GANG_LIST, OnAGList);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_GANG_INFO, OnAGInfo);
        }

        public void SendListRequest(int page)
        {
            CMD_GANG_LISTCS msg = new CMD_GANG_LISTCS();
            msg.Cmd = (UInt16)CmdID.NTF_GANG_LIST;
            // Page 0 starts from the top, and any other page value continues from the guilds
            // already held. For example, after 20 guilds have been merged the request starts at
            // 20. The page number itself is not sent.
            msg.m_dwStart = page == 0 ? 0u : (uint)AGInfos_Count;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void OnWelfareBuff()
        {
            // The buff table is loaded on the first call and then kept. Every call then requests
            // guild info, whose reply replaces the CurrentAGInfo that GetQuestBuff compares
            // against.
            if (_gangBuffData == null)
            {
                _gangBuffData = new DataManager<GangBuffData>();
                _gangBuffData.Load("Data/GangBuffData");
            }
            RefreshInfo();
        }

        /// <summary>
        /// The daily quest experience perk of guild gangId, once the master's guild has reached the
        /// level the perk's ID names; null otherwise.
        /// </summary>
        public string GetQuestBuff(int gangId)
        {
            // Also returns null before OnWelfareBuff has loaded the table. For example, with a
            // perk ID of 3, a guild at level 2 gets null and a guild at level 3 gets the
            // description.
            GangBuffData buff = _gangBuffData == null ? null : _gangBuffData.GetData((short)CONSTANT.GANG_BUFF_DAILYQUEST_EXP) as GangBuffData;
            if (buff == null || CurrentAGInfo == null || CurrentAGInfo.ID != gangId || CurrentAGInfo.AGLevel < buff.ID)
            {
                return null;
            }
            return buff.description;
        }

        public void RefreshInfo()
        {
            CMD_GANG_INFOCS msg = new CMD_GANG_INFOCS();
            msg.Cmd = (UInt16)CmdID.NTF_GANG_INFO;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void SendLeaveRequest(uint roleId)
        {
            CMD_GANG_LEAVECS msg = new CMD_GANG_LEAVECS();
            msg.Cmd = (UInt16)CmdID.NTF_GANG_LEAVE;
            msg.m_dwRoleId = roleId;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void SendTransferRequest(uint roleId)
        {
            CMD_GANG_TRANSFERCS msg = new CMD_GANG_TRANSFERCS();
            msg.Cmd = (UInt16)CmdID.NTF_GANG_TRANSFER;
            msg.m_dwRoleId = roleId;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void InviteRole(int roleId)
        {
            CMD_GANG_INVITECS msg = new CMD_GANG_INVITECS();
            msg.Cmd = (UInt16)CmdID.NTF_GANG_INVITE;
            msg.m_dwRoleId = (uint)roleId;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void SendPromoteRequest(uint roleId, uint roleType)
        {
            CMD_GANG_PROMOTECS msg = new CMD_GANG_PROMOTECS();
            msg.Cmd = (UInt16)CmdID.NTF_GANG_PROMOTE;
            msg.m_dwRoleId = roleId;
            msg.m_dwRoleType = roleType;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public GangRole GetAGRoleData(int roleId)
        {
            if (CurrentAGInfo == null)
            {
                return null;
            }
            // Searches only the master guild's members from the last info reply. The result is
            // null when no info has arrived or the role is not a member.
            return CurrentAGInfo.memberList.Find(r => r.m_dwRoleId == (uint)roleId);
        }

        public ArmyGroupInfo GetMasterAGInfo()
        {
            return CurrentAGInfo;
        }

        public ArmyGroupInfo GetAGInfo(int id)
        {
            ArmyGroupInfo info;
            // TryGetValue leaves info null for an unknown ID, so this returns null instead of
            // throwing.
            _knownAGInfos.TryGetValue(id, out info);
            return info;
        }

        public string ConvertToString(byte[] bytes)
        {
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        private void OnAGList(ref byte[] data, int msgLen)
        {
            CMD_GANG_LISTSC msg = new CMD_GANG_LISTSC();
            msg.Decode(ref data, 0, msgLen);
            foreach (GangInfo gang in msg.m_stGangs)
            {
                // Any earlier entry with this ID is dropped before appending. A guild seen on two
                // pages therefore appears once, moved to the end of the list.
                new_AGInfos.RemoveAll(info => info.ID == (int)gang.m_dwGangId);
                // The same new object goes into both the list and the by-id cache.
                new_AGInfos.Add(_knownAGInfos[(int)gang.m_dwGangId] = new ArmyGroupInfo(gang));
            }
            AGInfos_Count = new_AGInfos.Count;
            if (RefreshAGListEvent != null)
            {
                RefreshAGListEvent();
            }
        }

        private void OnAGInfo(ref byte[] data, int msgLen)
        {
            CMD_GANG_INFOSC msg = new CMD_GANG_INFOSC();
            msg.Decode(ref data, 0, msgLen);
            // A new ArmyGroupInfo is built on each reply before members and join requests are
            // added to it. The same object replaces the cached entry for that guild.
            CurrentAGInfo = _knownAGInfos[(int)msg.m_stGang.m_dwGangId] = new ArmyGroupInfo(msg.m_stGang);
            CurrentAGInfo.memberList.AddRange(msg.m_stRoles);
            CurrentAGInfo.JoinList.AddRange(msg.m_stJoinRoles);
            // Role times are replaced as a whole, in a static list shared through the class.
            list_gangRoleTime = new List<GangRoleTime>(msg.m_stRoleTimes);
            if (RefreshAGInfoEvent != null)
            {
                RefreshAGInfoEvent();
            }
        }
    }
}
