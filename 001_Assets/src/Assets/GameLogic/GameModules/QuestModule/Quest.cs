/*
 * Holds one quest's runtime state: its static QuestData, the target object that tracks progress,
 * an accomplishment code and a copy of the reward. Initialize loads the data by quest ID, asks
 * QuestTargetFactory for a target matching the server's target type and lets that target
 * initialize against this quest. Targets later write Accomplish back through the public setter.
 * Priority combines that code, the quest theme and the ID into one number.
 */
using Assets.GameLogic.GameModules.DataModule;
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;
using CProto;
using UnityEngine;

namespace Assets.GameLogic.GameModules.QuestModule
{
    public class Quest
    {
        /// <summary>
        /// The numeric values match the codes stored in _accomplish, where Completed is 0, Failed
        /// is 1 and InCompleted is 2.
        /// </summary>
        public enum Status
        {
            Completed = 0,
            Failed = 1,
            InCompleted = 2,
            Unaccepted = 3,
        }

        //interface
        private IQuestTarget _target;
        private Assets.GameLogic.Data.QuestData _questData;
        private QuestTargetFactory creator = new QuestTargetFactory();
        
        //about sever Info
        private byte _accomplish = 2;// 0 end, 1 fail, 2 not end
        private QuestAward _award = new QuestAward();

        public Quest()
        {
        }

        public Assets.GameLogic.Data.QuestData QuestDataObject
        {
            get
            {
                return _questData;
            }
        }

        /// <summary>
        /// The result is the accomplishment factor times the theme factor times the ID. A finished
        /// main quest with ID 120 gives 1*1*120 = 120. An unfinished daily quest with ID 120 gives
        /// 2*3*120 = 720. Unknown codes or themes use 100.
        /// </summary>
        public int Priority
        { 
            get
            {
                int temp = 0;
                switch(_accomplish)
                {
                    case 0: //end
                        temp = 1;
                        break;
                    case 2: //not end
                        temp = 2;
                        break;
                    case 1: //fail
                        temp = 3;
                        break;
                    default:
                        temp = 100;
                        break;
                }

                int pri = 0;
                switch(_questData.theme)
                {
                    case (int)CProto.EnumQuestConstellationType.QUEST_CONSTELLATION_TYPE_MAIN: //main
                        pri = 1;
                        break;
                    case (int)CProto.EnumQuestConstellationType.QUEST_CONSTELLATION_TYPE_SIDE: //side
                        pri = 2;
                        break;
                    case (int)CProto.EnumQuestConstellationType.QUEST_CONSTELLATION_TYPE_DAILY: //daily
                        pri = 3;
                        break;
                    case (int)CProto.EnumQuestConstellationType.QUEST_CONSTELLATION_TYPE_LEVEL: //level
                        pri = 4;
                        break;
                    case (int)CProto.EnumQuestConstellationType.QUEST_CONSTELLATION_TYPE_FESTIVAL: //festival
                        pri = 5;
                        break;
                    default:
                        pri = 100;
                        break;
                }

                return temp * pri * _questData.ID;
            }
        }

        public void Initialize(SimpleQuestInfo questInfo)
        {
            _questData = Module<QuestDataManager>.Instance.GetQuestData((short)questInfo.m_dwQuestID);

            // The factory chooses the target class from the target type. If no target is created,
            // nothing writes Accomplish and it stays 2.
            _target = creator.createTarget(questInfo.m_QuestTarget.bTargetType);
            if (_target != null)
            {
                _target.Initialize(this, questInfo.m_QuestTarget);
            }

			// The reward is copied field by field into the quest's own QuestAward. If the server
			// sends no reward, the empty default object is kept.
			if (questInfo.m_QuestAward != null)
			{
                _award.m_experience = questInfo.m_QuestAward.m_experience;
                _award.m_money = questInfo.m_QuestAward.m_money;
                _award.m_contribution = questInfo.m_QuestAward.m_contribution;
                _award.m_reputation = questInfo.m_QuestAward.m_reputation;

				_award.m_AwardItem_arraylen = questInfo.m_QuestAward.m_AwardItem_arraylen;
				_award.m_AwardItem = new Item[_award.m_AwardItem_arraylen];

				for(int i =0; i< questInfo.m_QuestAward.m_AwardItem_arraylen; ++i)
				{
					_award.m_AwardItem[i] = new Item();
					// Copying stops at the first item whose base ID is 0 or less, and the count is
					// lowered to that index. For example, with 3 items where item 1 has ID 0, the
					// count becomes 1, the array keeps length 3, slot 1 holds an empty Item and
					// slot 2 stays null.
					if(questInfo.m_QuestAward.m_AwardItem[i].m_wBaseID <= 0)
					{
						_award.m_AwardItem_arraylen = (byte)i;
						break;
					}

					_award.m_AwardItem[i].m_wBaseID = questInfo.m_QuestAward.m_AwardItem[i].m_wBaseID;
					_award.m_AwardItem[i].m_bCount = questInfo.m_QuestAward.m_AwardItem[i].m_bCount;
				}
			}
        }

        public string getName()
        {
            return _questData.name;
        }

        public IQuestTarget Target
        {
            get { return _target; }
        }

        public byte Accomplish
        {
            get { return _accomplish; }
            set { _accomplish = value; }
        }

        public QuestAward Award
        {
            get { return _award; }
        }
    }
}
