using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// A world map tile: its name and the dungeon (serverID) it leads to.
    /// </summary>
    public class WorldMapData : DataBase
    {
        public Int16 ID;
        public string name;
        public Int16 serverID;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            name = TableReader.String(s);
            serverID = TableReader.Int16(s);
        }
    }
}
