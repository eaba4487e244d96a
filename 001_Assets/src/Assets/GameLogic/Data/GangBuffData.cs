using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// A guild perk keyed by its ID: its name, icon sprite and description.
    /// </summary>
    public class GangBuffData : DataBase
    {
        public Int16 ID;
        public string name;
        public string iconName;
        public string description;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            name = TableReader.String(s);
            iconName = TableReader.String(s);
            description = TableReader.String(s);
        }
    }
}
