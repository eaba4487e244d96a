using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// One pet row: ID, name and the prefab its model is built from.
    /// </summary>
    public class MiraclePetData : DataBase
    {
        public Int16 ID;
        public string miracleName;
        public string prefabName;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            miracleName = TableReader.String(s);
            prefabName = TableReader.String(s);
        }
    }
}
