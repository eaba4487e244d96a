using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// One wealth entry of the master's attribute board: ID 1 to 12, name, icon, what it does and
    /// where it comes from.
    /// </summary>
    public class AttributeboardData : DataBase
    {
        public Int16 ID;
        public string attributeName;
        public string iconName;
        public string function;
        public string output;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            attributeName = TableReader.String(s);
            iconName = TableReader.String(s);
            function = TableReader.String(s);
            output = TableReader.String(s);
        }
    }
}
