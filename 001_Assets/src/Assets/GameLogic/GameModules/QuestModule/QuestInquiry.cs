/*
 * Works out the quest marker state for a building. It combines whether any quest the player holds
 * can be handed in there with whether any new quest can be picked up there. Acceptability scans
 * every quest ID in QuestDataManager. A quest qualifies when it is issued by that building, is not
 * yet submitted, is within the player's level and is not held. No quest along its chain of
 * successors may be held, and any prerequisite quest must already be submitted. Submittability
 * only looks at the quests the player currently holds.
 */
using System.Collections.Generic;
using Assets.Core;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.DataModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.Script;
using UnityEngine;

namespace Assets.GameLogic.GameModules.QuestModule
{  
    public class QuestInquiry
    {
        public QuestInquiry()
        {

        }

        /// <summary>
        /// Of the two states, the one with the lower enum value is returned.
        /// </summary>
        public _HouseState getQuestStateByHouse(int houseID)
        {
            _HouseState state = _HouseState._none;

            _HouseState submitableState = calcSubmitableState(houseID);
            _HouseState acceptableState = calcAcceptableState(houseID);
            state = submitableState < acceptableState ? submitableState : acceptableState;
            return state;
        }

        public _HouseState calcAcceptableState(int houseID)
        {
            // Without a master character, nothing can be accepted, so the method returns _none.
            GameObject player = Module<CharacterManager>.Instance.Master;
            if (player == null)
            {
                return _HouseState._none;
            }

            Player playerInfo = player.GetComponent<Player>();
            // The value read with CProto.CONSTANT.Version as the attribute key is what gets
            // compared with each quest's levelLimit below.
            uint playerLevel = playerInfo.GetAttribute(CProto.CONSTANT.Version);

            _HouseState state = _HouseState._none;
            List<QuestData> belongQuestList = new List<QuestData>();
            List<QuestData> canAcceptQuestList = new List<QuestData>();

            List<object> idList = null;
            // getKeyList fills idList with every quest ID, and each ID is converted to short
            // before its lookup.
            Module<QuestDataManager>.Instance.getKeyList(ref idList);
            foreach (var id in idList)
            {
                short i = System.Convert.ToInt16(id);

                QuestData questData = Module<QuestDataManager>.Instance.GetQuestData(i);
                if (questData != null)
                {
                    bool isSubmMitted = Module<QuestModule>.Instance.QuestMgr.isSubmittedQuest((uint)questData.ID);
                    // A supplyBuildingID of 0 never matches. Only unsubmitted quests issued by
                    // this building move on to the second pass.
                    if (questData.supplyBuildingID != 0 && questData.supplyBuildingID == houseID && !isSubmMitted)
                    {
                        //任务发放方为该建筑(supplyBuildingID)，并且任务未提交
                        belongQuestList.Add(questData);
                    }
                }
            }
            //检查后续任务、前置任务等其他因素，加入到canAcceptQuestList；
            foreach (QuestData questData in belongQuestList)
            {
                bool hasSubmitted = Module<QuestModule>.Instance.QuestMgr.isSubmittedQuest((uint)questData.ID);
                if (hasSubmitted)
                {                   
                    continue;
                }

                // A quest whose levelLimit is above the player's value is skipped. A value equal
                // to the limit passes.
                if (playerLevel < questData.levelLimit)
                {
                    continue;
                }
                //任务未提交
                Quest questStatus = Module<QuestModule>.Instance.QuestMgr.getQuestbyID((uint)questData.ID);
                // A quest the player already holds can never be accepted again here, so only
                // quests not held go on to the chain walk.
                if (questStatus == null)
                {
                    //查找后续任务
                    short templateID = questData.postQuestID;
                    // The loop follows postQuestID links until it finds a held successor, which
                    // ends it with a nonzero ID, or reaches a missing or zero link, which ends it
                    // with 0. For example, with the chain A→B→C and B held, A is not acceptable.
                    while (templateID != 0)
                    {
                        questStatus = Module<QuestModule>.Instance.QuestMgr.getQuestbyID((uint)templateID );
                        if (questStatus != null)
                        {
                            break;
                        }
                        QuestData nextData = Module<QuestDataManager>.Instance.GetQuestData(templateID);
                        if (nextData != null)
                        {
                            templateID = nextData.postQuestID;
                        }
                        else
                        {
                            templateID = 0;
                        }
                    }
                    //没有后续任务
                    if (templateID == 0)
                    {
                        short previousQuest = questData.preQuestID;
                        if (previousQuest == 0)
                        {
                            canAcceptQuestList.Add(questData);
                        } 
                        else
                        {
                            bool isSubmitted = Module<QuestModule>.Instance.QuestMgr.isSubmittedQuest((uint)previousQuest);
                            if (isSubmitted == true)
                            {
                                canAcceptQuestList.Add(questData);
                            }
                        }

                    }
                    
                }
                
            }
            // One acceptable quest is enough to mark the building _acceptable.
            if (canAcceptQuestList.Count > 0)
            {
                state = _HouseState._acceptable;
            }
            return state;
        }

        public _HouseState calcSubmitableState(int houseID)
        {
            _HouseState state = _HouseState._none;

            // Building ID 0 is treated as "no building" and always gives _none.
            if (houseID == 0)
            {
                return _HouseState._none;
            }

            List<Quest> questList = new List<Quest>();
            Module<QuestModule>.Instance.QuestMgr.getQuestList(ref questList);
            foreach (Quest quest in questList)
            {
                // Only held quests whose submitBuildingID is this building affect the result.
                if (quest.QuestDataObject.submitBuildingID == houseID)
                {
                    // A finished quest (Accomplish 0) sets _submitable. Any other held quest for
                    // the building sets _unsubmitable, but only when the current state's numeric
                    // value is above _unsubmitable's.
                    if (quest.Accomplish == 0)
                    {
                        state = _HouseState._submitable;
                    }
                    else if ((int)state > (int)_HouseState._unsubmitable)
                    {
                        state = _HouseState._unsubmitable;
                    }
                }
            }
            
            return state;
        }

    }
}
