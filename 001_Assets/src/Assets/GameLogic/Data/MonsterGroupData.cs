using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// A monster group: its name, the resource it is drawn from, its level and the monsters in its
    /// nine slots (0 is an empty slot).
    /// </summary>
    public class MonsterGroupData : DataBase
    {
        public Int16 ID;
        public string name;
        public string resPath;
        public Int32 level;
        public Int16 monster1;
        public Int16 monster2;
        public Int16 monster3;
        public Int16 monster4;
        public Int16 monster5;
        public Int16 monster6;
        public Int16 monster7;
        public Int16 monster8;
        public Int16 monster9;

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
            monster1 = TableReader.Int16(s);
            monster2 = TableReader.Int16(s);
            monster3 = TableReader.Int16(s);
            monster4 = TableReader.Int16(s);
            monster5 = TableReader.Int16(s);
            monster6 = TableReader.Int16(s);
            monster7 = TableReader.Int16(s);
            monster8 = TableReader.Int16(s);
            monster9 = TableReader.Int16(s);
        }
    }
}
