using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// A guild battle fight buff: its name, what it does and its icon.
    /// </summary>
    public class FightBuffData : DataBase
    {
        public Int16 ID;
        public string name;
        public string describe;
        public string icon;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            name = TableReader.String(s);
            describe = TableReader.String(s);
            icon = TableReader.String(s);
        }
    }
}
