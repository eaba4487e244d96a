/*
 * Tracks the daily activity state the server sends. The constructor registers the query and award
 * handlers, loads the award and quest tables, then sends the first query. Query answers replace
 * EnlivenValue, Quests and Awards wholesale and raise RefreshViewEventHandler. Award answers mark
 * the matching award as accepted and raise RefreshGetAwardCellEventHandler with that award's item
 * ID from the table. The handlers are registered before the first request goes out, so its answer
 * has a handler waiting.
 */
using System;
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.DailyGoalModule
{
    /// <summary>
    /// The daily goals: today's activity points, the quests that give them and the awards they
    /// unlock. Asks the server when first made and again on EnlivenQuestQuery.
    /// </summary>
    public class DailyGoalManager
    {
        public delegate void RefreshView();
        public delegate void RefreshGetAwardCell(uint itemID);

        public event RefreshView RefreshViewEventHandler;
        public event RefreshGetAwardCell RefreshGetAwardCellEventHandler;

        /// <summary>
        /// Empty arrays until the first answer, so views can iterate before any data arrives.
        /// </summary>
        public SDailyQuest[] Quests = new SDailyQuest[0];
        public SDailyAward[] Awards = new SDailyAward[0];

        private DataManager<DailyEnlivenAwardData> _awardData = new DataManager<DailyEnlivenAwardData>();
        private DataManager<DailyEnlivenQuestData> _questData = new DataManager<DailyEnlivenQuestData>();

        public uint EnlivenValue { get; private set; }

        public uint OldLevel { get; private set; }

        public static DailyGoalManager Instance
        {
            get { return Module<DailyGoalManager>.Instance; }
        }

        private DailyGoalManager()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_ENLIVEN_QUEST_QUERY, OnQuestQuery);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_ENLIVEN_AWARD_GET, OnAwardGet);
            _awardData.Load("Data/DailyEnlivenAwardData");
            _questData.Load("Data/DailyEnlivenQuestData");
            EnlivenQuestQuery();
        }

        public void EnlivenQuestQuery()
        {
            OldLevel = CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.Version);
            CMD_ENLIVEN_QUEST_QUERYCS msg = new CMD_ENLIVEN_QUEST_QUERYCS();
            msg.Cmd = (UInt16)CmdID.NTF_ENLIVEN_QUEST_QUERY;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void GetAward(uint id)
        {
            CMD_ENLIVEN_AWARD_GETCS msg = new CMD_ENLIVEN_AWARD_GETCS();
            msg.m_uiID = id;
            msg.Cmd = (UInt16)CmdID.NTF_ENLIVEN_AWARD_GET;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public uint AwardItemID(uint id)
        {
            // The ID is cast to short for the table lookup. The direct cast throws if the stored
            // row is another type, and a null row gives item ID 0.
            DailyEnlivenAwardData data = (DailyEnlivenAwardData)_awardData.GetData((short)id);
            return data == null ? 0 : (uint)data.itemID;
        }

        public DailyEnlivenQuestData QuestData(uint id)
        {
            return (DailyEnlivenQuestData)_questData.GetData((short)id);
        }

        private void OnQuestQuery(ref byte[] data, int msgLen)
        {
            CMD_ENLIVEN_QUEST_QUERYSC info = new CMD_ENLIVEN_QUEST_QUERYSC();
            info.Decode(ref data, 0, msgLen);
            EnlivenValue = info.m_uiEnlivenValue;
            Quests = info.m_stQuest;
            Awards = info.m_stAward;
            if (RefreshViewEventHandler != null)
            {
                RefreshViewEventHandler();
            }
        }

        private void OnAwardGet(ref byte[] data, int msgLen)
        {
            CMD_ENLIVEN_AWARD_GETSC result = new CMD_ENLIVEN_AWARD_GETSC();
            result.Decode(ref data, 0, msgLen);
            // A failed claim changes nothing and raises no event.
            if (result.m_cResult != (byte)CONSTANT.RESPONSE_SUCCESS)
            {
                return;
            }
            // Awards are changed in place, so arrays the views already hold see the new flag.
            // Every award with a matching ID is marked, not just the first.
            foreach (SDailyAward award in Awards)
            {
                if (award.m_uiID == result.m_uiID)
                {
                    award.m_uiAcceptFlag = 1;
                }
            }
            if (RefreshGetAwardCellEventHandler != null)
            {
                // Listeners get the award's item ID, or 0 when the table has no row for it.
                RefreshGetAwardCellEventHandler(AwardItemID(result.m_uiID));
            }
        }
    }
}
