/*
 * Quest target for reaching a given map node. Initialize copies the map ID and the node from the
 * server target and marks the host quest not finished (2). update sets Accomplish to 0 only when a
 * report of this type has a count of 1 and names the same map and node, and can then show a
 * localized completion message. getTarget returns the configured description. isQuestEvent always
 * returns false.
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
    class GotoMapTarget : IQuestTarget
    {
        private uint _mapID;
        private uint _node;
        private Quest _host;
        
        public GotoMapTarget()
        {
        }

        public void update(stTargetParam target, bool needNofity)
        {
            if (target._qTarget.bTargetType != (byte)CProto.QuestTargetType.QUEST_STT_GOTOMAP)
            {
                return;
            }
            // All three conditions must hold. A report with the right map but another node, or
            // with a count other than 1, leaves the quest unfinished.
            if (target._accomplishCount == 1 &&
                _mapID == target._qTarget.gotoMap.m_dwMapID &&
                _node == target._qTarget.gotoMap.m_dwNode)
            {
                _host.Accomplish = 0;
                if (needNofity == true)
                {
                    String stringToDisplay = Localization.GetString("quest_accomplish")+": "+ _host.getName();
                    UIMsgCenter.Notify(stringToDisplay);
                }
            }
            
        }

        public void Initialize(Quest host, CProto.QuestTarget questTarget)
        {
            _mapID = questTarget.gotoMap.m_dwMapID;
            _node = questTarget.gotoMap.m_dwNode;
            _host = host;

            // The quest is reset to not finished whenever a target is initialized, whatever value
            // Accomplish held before.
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
