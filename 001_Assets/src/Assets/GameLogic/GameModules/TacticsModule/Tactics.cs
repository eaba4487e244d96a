using Assets.GameLogic.Data;
using CProto;

namespace Assets.GameLogic.GameModules.TacticsModule
{
    /// <summary>
    /// A tactic as the views show it: its table row joined with the level, cost and requirement the
    /// server sent.
    /// </summary>
    public class Tactics
    {
        public int ID;
        public string Name;
        public string Description;
        public string ScriptName;
        public int Effect;
        public uint Level;
        public uint Feats;
        public int UpdateLevel;

        public Tactics(TacticsData data, TacticsObj obj)
        {
            ID = obj.m_wTacticsID;
            Name = data.name;
            Description = data.description;
            ScriptName = data.scriptName;
            Effect = data.effect;
            Level = obj.m_wLevel;
            Feats = obj.m_dwFeats;
            UpdateLevel = obj.m_wUpdateLevel;
        }
    }
}
