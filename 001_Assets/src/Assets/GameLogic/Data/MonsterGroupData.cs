using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// A monster group: its name, the resource it is drawn from and its level.
    /// </summary>
    public class MonsterGroupData : DataBase
    {
        public Int16 ID;
        public string name;
        public string resPath;
        public Int32 level;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            name = TableReader.String(s);
            resPath = TableReader.String(s);
            level = TableReader.Int32(s);
        }
    }
}
