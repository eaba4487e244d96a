/*
 * Reacts to two dungeon messages on the main connection, registered when the module is built. A
 * countdown sets the CountDownView timer and then shows the CountDownUI block, and a refresh of
 * the change-owner kind stores the new owner in DungeonOwner. DungeonState holds the scene's link
 * events with lookups by quest and by kind, plus the event being executed and the visible player
 * count, all set by callers.
 */
using System;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.DungeonModule
{
    public class DungeonModule
    {
        public static DungeonModule Instance
        {
            get { return Assets.Core.Module<DungeonModule>.Instance; }
        }

        private DungeonModule()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_DUNGEON_COUNTDOWN, OnCountDown);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_DUNGEON_REFRESH, OnRefresh);
        }

        private void OnCountDown(ref byte[] data, int msgLen)
        {
            CMD_DUNGEON_COUNTDOWNSC msg = new CMD_DUNGEON_COUNTDOWNSC();
            msg.Decode(ref data, 0, msgLen);
            CountDownView.SetCountDownTime(msg.m_dwTime, msg.m_bType);
            MainUI.Instance.ShowUIBlock("CountDownUI", true);
        }

        private void OnRefresh(ref byte[] data, int msgLen)
        {
            CMD_DUNGEON_REFRESHSC msg = new CMD_DUNGEON_REFRESHSC();
            msg.Decode(ref data, 0, msgLen);
            // Other refresh kinds are decoded but ignored.
            if (msg.m_bType == (byte)CONSTANT.DUNGEONREFRESH_CHANGE_OWNER)
            {
                DungeonOwner = msg.m_dwOwner;
            }
        }

        public UnityEngine.Camera LastCamera { get; set; }

        public DungeonState State { get; set; }

        public uint DungeonOwner { get; set; }
    }

    /// <summary>
    /// The running dungeon scene; it shows at most VisiblePlayerCount other players and leads the
    /// player to the link event it executes.
    /// </summary>
    public class DungeonState
    {
        public int VisiblePlayerCount { get; private set; }

        public void AdjustVisiblePlayer(int count)
        {
            VisiblePlayerCount = count;
        }

        public System.Collections.Generic.List<LinkEvent> LinkEvents = new System.Collections.Generic.List<LinkEvent>();

        public LinkEvent ExecutingEvent { get; private set; }

        public UnityEngine.GameObject Current { get; set; }

        public LinkEvent[] GetLinkEventsByQuestId(int questId)
        {
            // Returns an empty array when no event belongs to the quest.
            return LinkEvents.FindAll(e => e.QuestId == questId).ToArray();
        }

        public LinkEvent GetLinkEventByType(int type)
        {
            // Compares the int type with the byte EventType and returns only the first match, or
            // null when none matches.
            return LinkEvents.Find(e => e.EventType == type);
        }

        public void ExecuteEvent(LinkEvent linkEvent)
        {
            // Only records the event for readers of ExecutingEvent.
            ExecutingEvent = linkEvent;
        }
    }
}
