using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// An imperial war map keyed by its world map tile: its name, what it yields, the real map it leads to
    /// and the army group level it asks for.
    /// </summary>
    public class PVPImperialMapInfoData : DataBase
    {
        public Int16 ID;
        public string name;
        public string output;
        public Int32 realMapID;
        public Int16 legionLevel;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            name = TableReader.String(s);
            output = TableReader.String(s);
            realMapID = TableReader.Int32(s);
            legionLevel = TableReader.Int16(s);
        }
    }
}
