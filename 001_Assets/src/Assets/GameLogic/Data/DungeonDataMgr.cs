/*
 * Defines the dungeon kinds, numbered from 1, and a shared holder whose first Instance access
 * loads Data/DungeonData.
 */
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    public enum DUNGEONTYPE
    {
        Normal = 1,
        Elite = 2,
        Treasure = 3,
        ArmyRank = 4,
        Newbie = 5,
    }

    /// <summary>
    /// The dungeon table, loaded once and shared.
    /// </summary>
    public class DungeonDataMgr
    {
        private static DungeonDataMgr _instance;
        public DataManager<DungeonData> _dungeonDataMgr = new DataManager<DungeonData>();

        public static DungeonDataMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DungeonDataMgr();
                    // The table is loaded once, on first access; a missing asset leaves it empty,
                    // and the load is not retried.
                    _instance._dungeonDataMgr.Load("Data/DungeonData");
                }
                return _instance;
            }
        }
    }
}
