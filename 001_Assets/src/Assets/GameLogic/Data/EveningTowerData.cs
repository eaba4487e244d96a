using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// One floor of the evening tower (Data/GodTower): its number, its monster group and its name.
    /// </summary>
    public class EveningTowerData : DataBase
    {
        public Int16 ID;
        public Int32 monsterGroup;
        public string name;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            monsterGroup = TableReader.Int32(s);
            name = TableReader.String(s);
        }
    }
}
