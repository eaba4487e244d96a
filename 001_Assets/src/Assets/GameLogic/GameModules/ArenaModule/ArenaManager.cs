using Assets.Core;
using Assets.GameLogic.GameModules.QUAinshowModule;
using UnityEngine;

namespace Assets.GameLogic.GameModules.ArenaModule
{
    /// <summary>
    /// The arena cooldown: coolTime is the realtimeSinceStartup moment the role may join again, set
    /// from each join reply.
    /// </summary>
    public class ArenaManager
    {
        public double coolTime;

        public static ArenaManager Instance
        {
            get { return Module<ArenaManager>.Instance; }
        }

        private ArenaManager()
        {
            QUAinshowManager.Instance.QUAinshowWarInfoEvent += OnWarInfo;
        }

        private void OnWarInfo(short date)
        {
            coolTime = Time.realtimeSinceStartup + date;
        }
    }
}
