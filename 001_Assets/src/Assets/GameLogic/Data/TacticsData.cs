using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// One tactic row: ID, name, description (a format string taking the effect), list icon, star map
    /// title icon, and the effect one level adds.
    /// </summary>
    public class TacticsData : DataBase
    {
        public Int16 ID;
        public string name;
        public string description;
        public string scriptName;
        public string titleIcon;
        public Int32 effect;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            name = TableReader.String(s);
            description = TableReader.String(s);
            scriptName = TableReader.String(s);
            titleIcon = TableReader.String(s);
            effect = TableReader.Int32(s);
        }
    }
}
