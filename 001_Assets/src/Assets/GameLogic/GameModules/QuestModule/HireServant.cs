/*
 * Quest target for hiring a servant. Initialize marks the host quest not finished (2). update sets
 * it to finished (0) when the server reports a count of 1 for this target type, and can show a
 * localized "quest_accomplish" message with the quest name. getTarget returns the configured
 * description. isQuestEvent always returns false.
 */
using System.Text;
using System;
using Assets.Core;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.DataModule;
using Assets.GameLogic.GameModules.DungeonModule;

namespace Assets.GameLogic.GameModules.QuestModule
{
    class HireServant : IQuestTarget
    {
        private Quest _host;

        public HireServant()
        {
        }

        public void update(stTargetParam target, bool needNofity)
        {
            if (target._qTarget.bTargetType != (byte)CProto.QuestTargetType.QUEST_STT_HIRESERVANT)
            {
                return;
            }
            // A count other than exactly 1, including a larger one, leaves Accomplish unchanged.
            if (target._accomplishCount == 1)
            {
                _host.Accomplish = 0;
                if (needNofity == true)
                {
                    String stringToDisplay = Localization.GetString("quest_accomplish") + ": " + _host.getName();
                    UIMsgCenter.Notify(stringToDisplay);
                }
            }


        }

        public void Initialize(Quest host, CProto.QuestTarget questTarget)
        {
            _host = host;

            _host.Accomplish = 2;
        }

        public string getTarget()
        {
            QuestData questData = Module<QuestDataManager>.Instance.GetQuestData(_host.QuestDataObject.ID);
            string target = questData.targetDesc;

            return target;
        }

        public bool isQuestEvent(LinkEvent le)
        {
            return false;
        }
    }
}
