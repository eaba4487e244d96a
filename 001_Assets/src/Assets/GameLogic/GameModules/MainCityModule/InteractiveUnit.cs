/*
 * Main city units register themselves by ID in Awake; the manager then finds them by ID or tells
 * all of them that quest state changed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.GameLogic.GameModules.MainCityModule
{
    /// <summary>
    /// A building or NPC of the main city the player can walk to; it registers itself by ID.
    /// </summary>
    public class InteractiveUnit : MonoBehaviour
    {
        public int ID;

        void Awake()
        {
            MainCityModule.Instance.InteractiveUnitMgr.Register(this);
        }
    }

    public class InteractiveUnitManager
    {
        private Dictionary<int, InteractiveUnit> _units = new Dictionary<int, InteractiveUnit>();

        public void Register(InteractiveUnit unit)
        {
            // Indexer assignment, so a later unit with the same ID replaces the earlier one
            // instead of throwing.
            _units[unit.ID] = unit;
        }

        public void updateQuestState()
        {
            foreach (InteractiveUnit unit in _units.Values)
            {
                // Destroyed Unity objects compare equal to null, so they are skipped here, though
                // they stay in the dictionary.
                if (unit != null)
                {
                    // DontRequireReceiver lets units without an OnQuestStateChanged handler pass
                    // without an error.
                    unit.SendMessage("OnQuestStateChanged", SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        public InteractiveUnit GetUnit(int id)
        {
            InteractiveUnit unit;
            return _units.TryGetValue(id, out unit) ? unit : null;
        }
    }
}
