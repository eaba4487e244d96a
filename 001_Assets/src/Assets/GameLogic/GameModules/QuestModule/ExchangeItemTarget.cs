/*
 * Quest target for exchanging a given item a set number of times. Initialize stores the item ID
 * and the required count. update receives server progress, clamps it and marks the host quest
 * finished when the clamped count reaches the required count. getTarget builds a "text  n/m"
 * progress line. isQuestEvent always returns false.
 */
using System;
using Assets.Core;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.DataModule;
using Assets.GameLogic.GameModules.DungeonModule;

namespace Assets.GameLogic.GameModules.QuestModule
{
    class ExchangeItemTarget : IQuestTarget
    {
        private Quest _host;

        private uint _itemID;
        private uint _count;
        private uint _accomplishCount;

        public ExchangeItemTarget()
        {
        }

        public void update(stTargetParam target, bool needNofity)
        {
            if (target._qTarget.bTargetType == (byte)CProto.QuestTargetType.QUEST_STT_EXCHANGE &&
                _itemID == target._qTarget.exchangeItem.m_dwBaseID)
            {
                // Progress is clamped to the required count. With _count 5, a report of 7 is
                // stored as 5. Progress only changes when both the type and the item ID match.
                _accomplishCount = target._accomplishCount < _count ? target._accomplishCount : _count;
            }

            // This check runs even when the target did not match. Because both fields start at
            // zero, a required count of 0 marks the quest finished on the first update.
            if (_count == _accomplishCount)
            {
                _host.Accomplish = 0;
            }
            // The test uses the raw server count, not the clamped one. A report of 7 against 5
            // shows nothing, while a non-matching target with a count at or below _count still
            // shows this target's progress.
            if (needNofity && target._accomplishCount <= _count)
            {
                UIMsgCenter.Notify(getTarget());
            }
        }

        public void Initialize(Quest host, CProto.QuestTarget questTarget)
        {
            _host = host;
            _itemID = questTarget.exchangeItem.m_dwBaseID;
            _count = questTarget.exchangeItem.m_dwCount;
        }

        public string getTarget()
        {
            ConductData conductData = Module<ConductDataManager>.Instance.GetConductData((short)_itemID);
            QuestData questData = _host.QuestDataObject;
            string target;
            // A configured description takes priority, for example "desc  3/5". Otherwise the
            // conduct data's name is used with four spaces. The item ID is cast to short for that
            // lookup.
            if (questData.targetDesc != null && questData.targetDesc != String.Empty)
            {
                target = questData.targetDesc + "  " + _accomplishCount.ToString() + "/" + _count.ToString();
            }
            else
            { 
                target = conductData.name + "    " + _accomplishCount.ToString() + "/" + _count.ToString();
            }
            return target;
        }


        public bool isQuestEvent(LinkEvent le)
        {
            return false;
        }
    }
}
