/*
 * Loads the quest table once when constructed. GetQuestData returns a row by short ID, or null
 * when it is not a QuestData, and getKeyList fills the caller's list with the table's keys.
 */
using System.Collections.Generic;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.DataModule
{
    public class QuestDataManager
    {
        private DataManager<QuestData> _questData = new DataManager<QuestData>();

        private QuestDataManager()
        {
            _questData.Load("Data/QuestData");
        }

        public QuestData GetQuestData(short id)
        {
            return _questData.GetData(id) as QuestData;
        }

        public void getKeyList(ref List<object> keyList)
        {
            _questData.GetKeyList(ref keyList);
        }
    }
}
