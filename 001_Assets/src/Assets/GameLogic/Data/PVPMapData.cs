using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// A guild territory map keyed by its map ID: its name and the lowest bid it takes.
    /// </summary>
    public class PVPMapData : DataBase
    {
        public Int16 ID;
        public string name;
        public Int32 baseBid;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            name = TableReader.String(s);
            baseBid = TableReader.Int32(s);
        }
    }
}
