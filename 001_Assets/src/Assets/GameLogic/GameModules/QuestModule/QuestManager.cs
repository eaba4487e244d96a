/*
 * Keeps the master's quest list as the server last sent it: a lookup by quest id, the quests in
 * arrival order and the set of handed-in ids. The constructor registers the two message handlers.
 * The quest-list message replaces all three collections at once, and the target message forwards
 * one quest's goal progress to that quest's target. Queries read only these collections and send
 * nothing.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.QuestModule
{
    /// <summary>
    /// The master's quests by id and the ids handed in, kept from the server's quest list; goal
    /// progress goes to the quest's target. clear drops them all when the server resets the master.
    /// </summary>
    public class QuestManager
    {
        /// <summary>
        /// Quests by id; if one list message holds the same id twice, the later quest wins here.
        /// </summary>
        private Dictionary<uint, Quest> _quests = new Dictionary<uint, Quest>();
        /// <summary>
        /// Same quests in message order, which getQuestList copies; a duplicated id appears here
        /// twice.
        /// </summary>
        private List<Quest> _order = new List<Quest>();
        private HashSet<uint> _submitted = new HashSet<uint>();

        public QuestManager()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_QUEST_LIST, OnQuestList);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_QUEST_TARGET, OnQuestTarget);
        }

        public void clear()
        {
            _quests.Clear();
            _order.Clear();
            _submitted.Clear();
        }

        private void OnQuestList(ref byte[] data, int msgLen)
        {
            CMD_QUEST_LISTSC msg = new CMD_QUEST_LISTSC();
            msg.Decode(ref data, 0, msgLen);
            // The list message is a full snapshot, so everything from before is dropped, handed-in
            // ids included.
            clear();
            for (int i = 0; i < msg.m_QuestList_arraylen; i++)
            {
                Quest quest = new Quest();
                quest.Initialize(msg.m_QuestList[i]);
                _quests[msg.m_QuestList[i].m_dwQuestID] = quest;
                _order.Add(quest);
            }
            for (int i = 0; i < msg.m_SubmittedIDs_arraylen; i++)
            {
                _submitted.Add((uint)msg.m_SubmittedIDs[i]);
            }
        }

        private void OnQuestTarget(ref byte[] data, int msgLen)
        {
            CMD_QUEST_TARGETSC msg = new CMD_QUEST_TARGETSC();
            msg.Decode(ref data, 0, msgLen);
            // Progress for a quest not in the current list, or for one without a target, is
            // ignored.
            Quest quest = getQuestbyID(msg.m_dwQuestID);
            if (quest != null && quest.Target != null)
            {
                stTargetParam param = new stTargetParam();
                param._qTarget = msg.m_QuestTarget;
                param._accomplishCount = msg.m_dwAccomplishCount;
                quest.Target.update(param, true);
            }
        }

        public Quest getQuestbyID(uint id)
        {
            Quest quest;
            return _quests.TryGetValue(id, out quest) ? quest : null;
        }

        public void getQuestList(ref List<Quest> questList, bool sort = true)
        {
            // The caller's list is replaced by a fresh copy, so sorting it never reorders _order.
            questList = new List<Quest>(_order);
            if (sort)
            {
                questList.Sort((first, second) => first.Priority - second.Priority);
            }
        }

        public bool isSubmittedQuest(uint id)
        {
            return _submitted.Contains(id);
        }

        public bool isAcceptedQuest(uint id)
        {
            return _quests.ContainsKey(id);
        }

        public bool isAccomplishedQuest(uint id)
        {
            Quest quest = getQuestbyID(id);
            // True only for a quest in the current list whose Accomplish is 0.
            return quest != null && quest.Accomplish == 0;
        }
    }
}
