/*
 * Sends relation requests to the server and turns its answers into lists for the views. The public
 * methods only send, and the handlers registered in the constructor decode the replies. The
 * relation list type last requested is kept, so a successful operation re-requests that same list,
 * and a list answer of another type raises no event. Nearby players arrive page by page and are
 * gathered in one list, which is reset when page 0 comes back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.RelationshipModule
{
    /// <summary>
    /// The master's relations with other players: asking about a player and befriending one.
    /// </summary>
    public class RelationshipManager
    {
        public static RelationshipManager Instance
        {
            get { return Assets.Core.Module<RelationshipManager>.Instance; }
        }

        public delegate void RefreshRelationList(List<PlayerInfoFriend> list);
        public delegate void RefreshNearbyList(List<PlayerInfoNearby> list, bool clear);

        public event RefreshRelationList RefreshRelationListEventHandler;
        /// <summary>
        /// Subscribers get the module's own gathered nearby list, not a copy, plus whether it was
        /// just restarted.
        /// </summary>
        public event RefreshNearbyList RefreshNearbyListEventHandler;

        private List<PlayerInfoNearby> _nearby = new List<PlayerInfoNearby>();
        /// <summary>
        /// Type of the last relation list asked for; RequestRelationList sets it before sending.
        /// </summary>
        private byte _listType;

        /// <summary>
        /// Page of the last nearby answer accepted; the next accepted page must be this plus one,
        /// or 0.
        /// </summary>
        public int CurNearbyPage { get; private set; }

        public int NearbyPageCnt { get; private set; }

        private RelationshipManager()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_RELATION_OP, OnRelationOp);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_RELATION_LIST, OnRelationList);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_RELATION_GETNEAR, OnPlayersNearby);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_RELATION_INVITATION_ACK, OnInvitation);
        }

        public void RequestPlayerInfos(string name, string receiver)
        {
            CMD_RELATION_PLAYERINFOCS msg = new CMD_RELATION_PLAYERINFOCS();
            msg.Cmd = (UInt16)CmdID.NTF_RELATION_PLAYERINFO;
            // The name goes out as UTF-8 bytes and the length is the byte count, so "abc" gives 3,
            // while a name with multi-byte characters gives more than its character count.
            msg.m_szName = Encoding.UTF8.GetBytes(name);
            msg.m_szName_arraylen = (short)msg.m_szName.Length;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void AddFriend(string name)
        {
            CMD_RELATION_ADDFRIENDCS msg = new CMD_RELATION_ADDFRIENDCS();
            msg.Cmd = (UInt16)CmdID.NTF_RELATION_ADDFRIEND;
            msg.m_szName = Encoding.UTF8.GetBytes(name);
            msg.m_szName_arraylen = (short)msg.m_szName.Length;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void SendOp(uint guid, string name, byte op)
        {
            CMD_RELATION_OPCS msg = new CMD_RELATION_OPCS();
            msg.Cmd = (UInt16)CmdID.NTF_RELATION_OP;
            msg.m_dwGUID = guid;
            msg.m_bOp = op;
            msg.m_szName = Encoding.UTF8.GetBytes(name);
            msg.m_szName_arraylen = (short)msg.m_szName.Length;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void RequestRelationList(byte type)
        {
            // Stored before sending, so OnRelationList can match the answer against it and
            // OnRelationOp can re-request the same type.
            _listType = type;
            CMD_RELATION_LISTCS msg = new CMD_RELATION_LISTCS();
            msg.Cmd = (UInt16)CmdID.NTF_RELATION_LIST;
            msg.m_bType = type;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void RequestPlayersNearby(int page)
        {
            CMD_RELATION_GETNEARCS msg = new CMD_RELATION_GETNEARCS();
            msg.Cmd = (UInt16)CmdID.NTF_RELATION_GETNEAR;
            // Asking for page 0 makes the answer restart the gathered list in OnPlayersNearby.
            msg.m_wPage = (ushort)page;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnRelationOp(ref byte[] data, int msgLen)
        {
            CMD_RELATION_OPSC reply = new CMD_RELATION_OPSC();
            reply.Decode(ref data, 0, msgLen);
            // The result byte picks the message key: result 3 shows the text for
            // "relationship_opresult_3". Failures are shown as well as success.
            UIMsgCenter.Notify(Localization.GetString("relationship_opresult_" + reply.m_bResult));
            if (reply.m_bResult == (byte)CONSTANT.RELATIONOPRESULT_OK)
            {
                // The list is refreshed only on success, using the type last requested.
                RequestRelationList(_listType);
            }
        }

        private void OnRelationList(ref byte[] data, int msgLen)
        {
            CMD_RELATION_LISTSC reply = new CMD_RELATION_LISTSC();
            reply.Decode(ref data, 0, msgLen);
            List<PlayerInfoFriend> list = new List<PlayerInfoFriend>();
            foreach (RelationInfo role in reply.m_astList)
            {
                PlayerInfoFriend info = new PlayerInfoFriend();
                info.GUID = role.m_dwGUID;
                info.Name = DRAVEVANHelper.ConvertToString(role.m_szName);
                info.Level = role.m_wLevel;
                // The base id is cast to short to look up the role row; with no row, the
                // profession is left empty.
                RoleBaseParam baseInfo = CharacterManager.Instance.GetPlayerData((short)role.m_dwBaseID);
                info.Profession = baseInfo != null ? baseInfo.roleName : "";
                info.Army = DRAVEVANHelper.ConvertToString(role.m_szGangName);
                info.Mood = DRAVEVANHelper.ConvertToString(role.m_szMood);
                info.Online = role.m_bOnline != 0;
                // InList is set only for the mutual friend type.
                info.InList = role.m_bFriendType == (byte)CONSTANT.FRIENDTYPE_MUTUAL;
                list.Add(info);
            }
            // The list is built either way, but only an answer of the type last requested reaches
            // the view, so a late answer for a list the view has left is dropped.
            if (reply.m_bType == _listType && RefreshRelationListEventHandler != null)
            {
                RefreshRelationListEventHandler(list);
            }
        }

        private void OnPlayersNearby(ref byte[] data, int msgLen)
        {
            CMD_RELATION_GETNEARSC reply = new CMD_RELATION_GETNEARSC();
            reply.Decode(ref data, 0, msgLen);
            // Drops failed answers and pages out of order: with CurNearbyPage at 2, page 3 is
            // taken and page 5 is dropped, while page 0 is taken at any time.
            if (reply.m_bResult != (byte)CONSTANT.RELATIONGETNEAR_OK || reply.m_wPage != 0 && reply.m_wPage != CurNearbyPage + 1)
            {
                return;
            }
            if (reply.m_wPage == 0)
            {
                // Page 0 starts a new gathering, so earlier pages are discarded.
                _nearby.Clear();
            }
            CurNearbyPage = reply.m_wPage;
            NearbyPageCnt = reply.m_wPageCnt;
            foreach (NearRoleInfo role in reply.m_astList)
            {
                PlayerInfoNearby info = new PlayerInfoNearby();
                info.Name = DRAVEVANHelper.ConvertToString(role.m_szName);
                info.Level = role.m_wLevel;
                info.Army = DRAVEVANHelper.ConvertToString(role.m_szGangName);
                info.ArenaRank = role.m_dwArenaRank;
                info.Icon = CharacterManager.GetCharacterIcon(role.m_wIconID);
                _nearby.Add(info);
            }
            if (RefreshNearbyListEventHandler != null)
            {
                // The second argument is true when the list was just restarted at page 0.
                RefreshNearbyListEventHandler(_nearby, reply.m_wPage == 0);
            }
        }

        private void OnInvitation(ref byte[] data, int msgLen)
        {
            CMD_RELATION_INVITATION_ACKSC invitation = new CMD_RELATION_INVITATION_ACKSC();
            invitation.Decode(ref data, 0, msgLen);
            // The decoded invitation is handed to the invitation view as it is.
            InvitationUIView.SetInvitation(invitation);
        }
    }
}
