using System.Collections.Generic;

namespace Assets.GameLogic.GameModules.QuestModule
{
    /// <summary>
    /// The master's quests by id; clear drops them all when the server resets the master.
    /// </summary>
    public class QuestManager
    {
        private Dictionary<uint, object> _quests = new Dictionary<uint, object>();

        public void clear()
        {
            _quests.Clear();
        }
    }
}
