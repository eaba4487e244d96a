/*
 * Requests activity board data from the server and keeps the latest replies: the activity list,
 * the blocks of the selected activity, and whether the board text has arrived. The private
 * constructor registers three handlers on the main connection, and each Request method sends on
 * the same command ID that its handler listens to. Each reply replaces the stored data, then
 * raises the matching event. _listRequested tells a list the client asked for apart from one the
 * server pushed, and only a pushed list can turn IsFlash on.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.ActivityBoardModule
{
    /// <summary>
    /// The activity board: the list of board activities, the content of the one selected and the
    /// board's notice. A list the server pushes unasked makes the board button flash until the
    /// board is opened.
    /// </summary>
    public class ActivityBoardManager
    {
        public delegate void RefreshABList();
        public delegate void RefreshABDetail();
        public delegate void RefreshText(CMD_ACTIVITYBOARD_TEXTSC info);

        public event RefreshABList RefreshABListEvent;
        public event RefreshABDetail RefreshABDetailEvent;
        public event RefreshText RefreshTextEvent;

        public static ActivityBoardManager Instance
        {
            get { return Assets.Core.Module<ActivityBoardManager>.Instance; }
        }

        public List<ActivityBoardInfo> ABList = new List<ActivityBoardInfo>();
        public List<ActivityBoardBlock> ABDetail = new List<ActivityBoardBlock>();

        public bool IsFlash { get; private set; }
        public bool HasShowedText { get; private set; }

        /// <summary>
        /// RequestList sets this and the next OnList clears it, so the reply to a request never
        /// turns flashing on.
        /// </summary>
        private bool _listRequested;

        private ActivityBoardManager()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_ACTIVITYBOARD_LIST, OnList);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_ACTIVITYBOARD_DETAIL, OnDetail);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_ACTIVITYBOARD_TEXT, OnText);
        }

        public void RequestList()
        {
            _listRequested = true;
            // Flashing stops as soon as the list is asked for, not when the reply arrives.
            IsFlash = false;
            CMD_ACTIVITYBOARD_LISTCS msg = new CMD_ACTIVITYBOARD_LISTCS();
            msg.Cmd = (UInt16)CmdID.NTF_ACTIVITYBOARD_LIST;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void RequestInfoDetail(uint activityID)
        {
            CMD_ACTIVITYBOARD_DETAILCS msg = new CMD_ACTIVITYBOARD_DETAILCS();
            msg.m_dwActivityID = activityID;
            msg.Cmd = (UInt16)CmdID.NTF_ACTIVITYBOARD_DETAIL;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void RequestText()
        {
            CMD_ACTIVITYBOARD_TEXTCS msg = new CMD_ACTIVITYBOARD_TEXTCS();
            msg.Cmd = (UInt16)CmdID.NTF_ACTIVITYBOARD_TEXT;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnList(ref byte[] data, int msgLen)
        {
            CMD_ACTIVITYBOARD_LISTSC msg = new CMD_ACTIVITYBOARD_LISTSC();
            msg.Decode(ref data, 0, msgLen);
            // Copies the received array into a new list, so a screen still holding the old ABList
            // keeps its earlier contents.
            ABList = new List<ActivityBoardInfo>(msg.m_list);
            if (!_listRequested)
            {
                // A pushed empty list clears flashing, and a pushed non-empty list starts it.
                IsFlash = ABList.Count > 0;
            }
            _listRequested = false;
            // Runs on every list reply, after IsFlash has been settled for that reply.
            ActivityBoardBtn.Instance.ResetBtn();
            if (RefreshABListEvent != null)
            {
                RefreshABListEvent();
            }
        }

        private void OnDetail(ref byte[] data, int msgLen)
        {
            CMD_ACTIVITYBOARD_DETAILSC msg = new CMD_ACTIVITYBOARD_DETAILSC();
            msg.Decode(ref data, 0, msgLen);
            ABDetail = new List<ActivityBoardBlock>(msg.m_blocks);
            if (RefreshABDetailEvent != null)
            {
                RefreshABDetailEvent();
            }
        }

        private void OnText(ref byte[] data, int msgLen)
        {
            CMD_ACTIVITYBOARD_TEXTSC msg = new CMD_ACTIVITYBOARD_TEXTSC();
            msg.Decode(ref data, 0, msgLen);
            // Set before the event fires and never cleared in this class, so it stays true for the
            // life of the manager.
            HasShowedText = true;
            if (RefreshTextEvent != null)
            {
                RefreshTextEvent(msg);
            }
        }
    }
}
