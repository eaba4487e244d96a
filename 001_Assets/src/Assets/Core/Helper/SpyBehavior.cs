/*
 * Sends step-tracking reports as GET requests. Each Post method gathers the device identifier, a
 * step name, up to two arguments and the IDs of current quests, and turns them into the tracking
 * URL with the helper's DataToUrl. It logs that URL and starts a WWW request without waiting for
 * it. PostBehavior and PostCompassBehavior first ask CanSpy, which allows reporting only while the
 * URL manager's flag is "1" and scene map 20004 is not yet open; PostModalState does not consult
 * CanSpy. All three build the quest string the same way.
 */
using System.Collections.Generic;
using Assets.Core;
using Assets.Core.ResMgr;
using Assets.GameLogic;
using Assets.GameLogic.DataDefines;
using static Assets.GameLogic.GameDefines;
using Assets.GameLogic.GameModules.Account;
using Assets.GameLogic.GameModules.Charactor;
using Assets.GameLogic.GameModules.CopySenceModule;
using Assets.GameLogic.GameModules.DrCenter;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.GameProgressModule;
using Assets.GameLogic.GameModules.Guide;
using Assets.GameLogic.GameModules.InstanceModule;
using Assets.GameLogic.GameModules.Inventory;
using Assets.GameLogic.GameModules.ItemModule;
using Assets.GameLogic.GameModules.PropsModule;
using Assets.GameLogic.GameModules.QuestModule;
using Assets.GameLogic.GameModules.ServerTime;
using Assets.GameLogic.GameModules.SoundModule;
using Assets.GameLogic.GameModules.Worldmap;
using Dao;
using UnityEngine;
using CProto;
using Hashtable = System.Collections.Hashtable;

namespace Assets.Core.Helper
{
    class SpyBehavior
    {


        /// <summary>
        /// Time.time captured when PostBehavior receives the "LoadingBegin" step; other steps leave
        /// it unchanged.
        /// </summary>
        public static float fBeginLoadTime;



        /// <summary>
        /// Base address that DataToUrl extends with every report's values.
        /// </summary>
        public static string DRAVEVANSpyBehaviorURL = "http://stat.tracker.example/hehavior.html";

        public SpyBehavior()
        {
        }

        /// <summary>
        /// Reporting is on only while the flag is "1" and stops once the world map module reports
        /// scene 20004 as open. If the module is absent or returns no map, the flag alone decides.
        /// </summary>
        public static bool CanSpy()
        {
            //伪装间谍登陆教学关卡地表
            bool bSpy = false;
            if (UrlMgr.Instance.strSpyBehavior == "1")
                bSpy = true;

            WorldmapModule worldmapModule = Module<WorldmapModule>.Instance;
            if (bSpy && worldmapModule != null)
            {
                SceneMap sceneMap = worldmapModule.GetSceneMap(20004);
                if (sceneMap != null && sceneMap.Open)
                {
                    bSpy = false;
                }
            }
            return bSpy;
        }



        /// <summary>
        /// arg1 and arg2 become the a1 and a2 values. When CanSpy returns false nothing is
        /// recorded, not even fBeginLoadTime.
        /// </summary>
        public static void PostBehavior(string strStep, string arg1 = "", string arg2 = "")
        {
            
            if (!CanSpy())
                return;

            // 不做检查遇到null的情况会有问题!
            arg1 = arg1 ?? string.Empty;
            arg2 = arg2 ?? string.Empty;

            //开始演出时，记录初始时间
            if (strStep == "LoadingBegin")
                fBeginLoadTime = Time.time;

            //取前置任务，如果有的话
            string strPreQst = string.Empty;

            if (QuestModule.Instance != null)
            {
                QuestManager questMgr = QuestModule.Instance.QuestMgr;

                if (questMgr != null)
                {
                    // Only quests whose Accomplish is 2 or QUEST_ACCEPTABLE add their IDs, each
                    // with an underscore in front, so quests 3 and 7 give "_3_7" and no such
                    // quests give an empty string.
                    List<Quest> qstList= new List<Quest>();
                    questMgr.getQuestList(ref qstList, false);
                    foreach (Quest q in qstList)
                    {
                        //已重置、进行中
                        if (q.Accomplish == 2 || q.Accomplish == (int)(Define.QUEST_STATE_TYPE.QUEST_ACCEPTABLE))
                        {
                            if (q.QuestDataObject != null)
                            {
                                strPreQst += "_";
                                strPreQst += q.QuestDataObject.ID.ToString();
                            }
                        }
                    }
                }

            }
            Dictionary<string, string> postData =
                new Dictionary<string, string>
                {
                    {"uuid", DRAVEVANHelper.deviceUniqueIdentifier},   //uuid
                    {"step", strStep},                             //步骤
                    {"a1", arg1},                                  //参数1： 对话id/完成任务id/选择id
                    {"a2", arg2},                                  //参数2：剧情id
                    {"qst", strPreQst },                           //任务id，如有多个用_
                };   //参数
            string url = DRAVEVANHelper.DataToUrl(DRAVEVANSpyBehaviorURL, postData);
            Debug.Log("DRAVEVANSpyBehaviorURL: " + url);
            // The request runs in the background; the WWW object is not kept, so no response or
            // error is read.
            WWW www = new WWW(url);
        }


        /// <summary>
        /// Sends a "compass" report only if one of the collected quests has ID 2, 21 or 41;
        /// otherwise nothing is posted.
        /// </summary>
        public static void PostCompassBehavior()
        {

            if (!CanSpy())
                return;

            //step参数
            string strStep = "compass";

            bool bCombat = false;

            //取前置任务
            string strPreQst = string.Empty;

            if (QuestModule.Instance != null)
            {
                QuestManager questMgr = QuestModule.Instance.QuestMgr;

                if (questMgr != null)
                {
                    List<Quest> qstList = new List<Quest>();
                    questMgr.getQuestList(ref qstList, false);
                    foreach (Quest q in qstList)
                    {
                        //已重置、进行中
                        if (q.Accomplish == 2 || q.Accomplish == (int)(Define.QUEST_STATE_TYPE.QUEST_ACCEPTABLE))
                        {
                            if (q.QuestDataObject != null)
                            {
                                strPreQst += "_";
                                strPreQst += q.QuestDataObject.ID.ToString();

                                //考虑到一个主线任务有拆成多个子任务的情况，有可能获取不到优先级比任务id为1的任务小的前置任务
                                //于是，可能的话，目前先设置只要去取前置任务，且任务id为2/21/41，均认为开战。
                                if (q.QuestDataObject.ID == 2 || q.QuestDataObject.ID == 21 || q.QuestDataObject.ID == 41)
                                {
                                    bCombat = true;
                                    // Breaking here leaves later quests out of qst; for example,
                                    // active quests 5, 21 and 30 give "_5_21".
                                    break;
                                }


                            }
                        }
                    }
                }

            }

            if (bCombat)
            {
                Dictionary<string, string> postData =
                    new Dictionary<string, string>
                {
                    {"uuid", DRAVEVANHelper.deviceUniqueIdentifier},    //uuid
                    {"step", strStep},                              //步骤
                    {"a1", string.Empty},
                    {"a2", string.Empty},
                    {"qst", strPreQst },                             //任务id，如有多个用_
                };        //参数
                string url = DRAVEVANHelper.DataToUrl(DRAVEVANSpyBehaviorURL, postData);
                Debug.Log("DRAVEVANSpyBehaviorURL: " + url);
                WWW www = new WWW(url);
            }
        }

        /// <summary>
        /// Reports a "modaltimeout" step with the command number in a1 and no a2 key. CanSpy is not
        /// checked, so a report goes out on every call.
        /// </summary>
        public static void PostModalState(int nCmd)
        {
            //取前置任务，如果有的话
            string strPreQst = string.Empty;
            if (QuestModule.Instance != null)
            {
                QuestManager questMgr = QuestModule.Instance.QuestMgr;

                if (questMgr != null)
                {
                    List<Quest> qstList = new List<Quest>();
                    questMgr.getQuestList(ref qstList, false);
                    foreach (Quest q in qstList)
                    {
                        //已重置、进行中
                        if (q.Accomplish == 2 || q.Accomplish == (int)(Define.QUEST_STATE_TYPE.QUEST_ACCEPTABLE))
                        {
                            if (q.QuestDataObject != null)
                            {
                                strPreQst += "_";
                                strPreQst += q.QuestDataObject.ID.ToString();
                            }
                        }
                    }
                }

            }

            Dictionary<string, string> postData =
                new Dictionary<string, string>
                {
                    {"uuid", DRAVEVANHelper.deviceUniqueIdentifier},   //uuid
                    {"step", "modaltimeout"},                             //步骤
                    {"a1", nCmd.ToString()},                                  //协议号
                    {"qst", strPreQst },                           //任务id，如有多个用_
                };   //参数

            string url = DRAVEVANHelper.DataToUrl(DRAVEVANSpyBehaviorURL, postData);
            Debug.Log("DRAVEVANSpyBehaviorURL: " + url);
            WWW www = new WWW(url);
        }

        





    }
}
