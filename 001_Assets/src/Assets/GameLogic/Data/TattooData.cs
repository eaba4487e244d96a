using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// One tattoo row, keyed by the tattoo's item ID: its name, the attribute it raises, the value at
    /// level 1 and per further level, and the souls' worth one level-up costs per current level.
    /// </summary>
    public class TattooData : DataBase
    {
        public Int16 ID;
        public string desc;
        public Int16 attribute;
        public Int32 baseValue;
        public Int32 levelValue;
        public Int32 upgradeCost;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            desc = TableReader.String(s);
            attribute = TableReader.Int16(s);
            baseValue = TableReader.Int32(s);
            levelValue = TableReader.Int32(s);
            upgradeCost = TableReader.Int32(s);
        }
    }
}
