using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// The three stat gains of a drug item, keyed by the item ID.
    /// </summary>
    public class drugData : DataBase
    {
        public Int16 ID;
        public Int32 StrengthAdd;
        public Int32 IntelAdd;
        public Int32 SkillAdd;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            StrengthAdd = TableReader.Int32(s);
            IntelAdd = TableReader.Int32(s);
            SkillAdd = TableReader.Int32(s);
        }
    }
}
