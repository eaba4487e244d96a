/*
 * Loads the monster group table once when constructed and returns rows by short ID, or null
 * through the as cast when the entry is not a MonsterGroupData.
 */
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.DataModule
{
    public class MonsterGroupMgr
    {
        private DataManager<MonsterGroupData> _monsterGroupData = new DataManager<MonsterGroupData>();

        private MonsterGroupMgr()
        {
            _monsterGroupData.Load("Data/MonsterGroupData");
        }

        public MonsterGroupData GetMonsterGroupData(short id)
        {
            return _monsterGroupData.GetData(id) as MonsterGroupData;
        }
    }
}
