/*
 * One rank record: Decode reads its 16-bit ID, which is the key, then its name.
 */
using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// A military rank and its name.
    /// </summary>
    public class ArmyRankData : DataBase
    {
        public Int16 ID;
        public string rankName;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            // The order must match the table: ID comes before the name.
            ID = TableReader.Int16(s);
            rankName = TableReader.String(s);
        }
    }
}
