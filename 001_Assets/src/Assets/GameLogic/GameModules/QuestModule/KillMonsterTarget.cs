/*
 * Quest target for killing a number of monsters of one ID. Initialize stores the monster ID and
 * the required count from the server target. update clamps reported progress and marks the host
 * quest finished when the count is reached, then may show the progress line. getTarget formats
 * that line from the quest description or the monster group name. isQuestEvent tells whether a map
 * link event is an encounter whose group contains this monster, so callers can tell which map
 * events matter to this quest.
 */
using System;
using Assets.Core;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.DataModule;
using Assets.GameLogic.GameModules.DungeonModule;

namespace Assets.GameLogic.GameModules.QuestModule
{
    class KillMonsterTarget : IQuestTarget
    {
        private Quest _host;

        private uint _monsterID;
        private uint _count;
        private uint _accomplishCount;

        public KillMonsterTarget()
        {

        }

        public void update(stTargetParam target, bool needNofity)
        {
            if (target._qTarget.bTargetType == (byte)CProto.QuestTargetType.QUEST_STT_KILLMONSTER &&
                _monsterID == target._qTarget.killMonster.m_dwBaseID)
            {
                // Progress is clamped to the required count. With _count 10, a report of 12 is
                // stored as 10, and a report of 4 as 4. A report for another type or another
                // monster ID leaves progress unchanged.
                _accomplishCount = target._accomplishCount < _count ? target._accomplishCount : _count;
            }

            // This check runs on every update, matching or not. Because both fields start at zero,
            // a required count of 0 completes the quest at once.
            if (_count == _accomplishCount)
            {
                _host.Accomplish = 0;
            }
            // The notice is shown when the raw reported count is at or below _count. That includes
            // reports for other targets, which display this target's unchanged progress. Reports
            // above _count show nothing.
            if (needNofity && target._accomplishCount <= _count)
            {
                UIMsgCenter.Notify(getTarget());
            }
        }

        public void Initialize(Quest host, CProto.QuestTarget questTarget)
        {
            _host = host;
            _monsterID = questTarget.killMonster.m_dwBaseID;
            _count = questTarget.killMonster.m_dwCount;
        }

        public string getTarget()
        {
            // The monster ID is cast to short for the group lookup. The group's name is only read
            // when the quest has no description.
            MonsterGroupData monsterData = Module<MonsterGroupMgr>.Instance.GetMonsterGroupData((short)_monsterID);
            QuestData questData = _host.QuestDataObject;
            
            string target;
            // Example: a description "Slay wolves" with 3 of 10 gives "Slay wolves  3/10". With no
            // description, the group name is followed by four spaces.
            if (questData.targetDesc != null && questData.targetDesc != String.Empty)
            {
                target = questData.targetDesc + "  " + _accomplishCount.ToString() + "/" + _count.ToString();
            }
            else
            {
                target = monsterData.name + "    " + _accomplishCount.ToString() + "/" + _count.ToString();
            }
            return target;
        }


        public bool isQuestEvent(LinkEvent le)
        {
            bool result = false;
            // Only encounter events are checked. Every other event type returns false.
            if (le.EventType == (byte)MapLinkEventType.encounter)
            {
                // The event's BindId is used as a monster group ID. The nine monster slots are
                // then checked in order, and any slot equal to _monsterID gives true.
                MonsterGroupData monsterGroup = Module<MonsterGroupMgr>.Instance.GetMonsterGroupData((short)le.BindId);
                if (monsterGroup.monster1 == _monsterID)
                {
                    result = true;
                }
                else if (monsterGroup.monster2 == _monsterID)
                {
                    result = true;
                }
                else if (monsterGroup.monster3 == _monsterID)
                {
                    result = true;
                }
                else if (monsterGroup.monster4 == _monsterID)
                {
                    result = true;
                }
                else if (monsterGroup.monster5 == _monsterID)
                {
                    result = true;
                }
                else if (monsterGroup.monster6 == _monsterID)
                {
                    result = true;
                }
                else if (monsterGroup.monster7 == _monsterID)
                {
                    result = true;
                }
                else if (monsterGroup.monster8 == _monsterID)
                {
                    result = true;
                }
                else if (monsterGroup.monster9 == _monsterID)
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
