/*
 * Quest target for a gift exchange. It only records whether the server has reported any progress
 * for this target type. The first report with a count above zero marks the host quest finished
 * (Accomplish 0). Initialize only stores the host and does not reset Accomplish. getTarget returns
 * the quest's configured description. isQuestEvent always returns false.
 */
using Assets.Core;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.DataModule;
using Assets.GameLogic.GameModules.DungeonModule;

namespace Assets.GameLogic.GameModules.QuestModule
{
    public class GiftExchangeTarget : IQuestTarget
    {
        private Quest _host;

        private uint _itemID;
        private bool _complete;

        public GiftExchangeTarget()
        {

        }

        public void update(stTargetParam target, bool needNofity)
        {
            if (target._qTarget.bTargetType != (byte)CProto.QuestTargetType.QUEST_STT_GIFTEXCHANGE)
            {
                return;
            }

            // Any positive count completes the quest, for example 1 or 3. The examine, map and
            // hire targets, by contrast, need exactly 1.
            if (target._accomplishCount > 0)
            {
                _complete = true;
                _host.Accomplish = 0;
            }
        }

        public void Initialize(Quest host, CProto.QuestTarget questTarget)
        {
            _host = host;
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
