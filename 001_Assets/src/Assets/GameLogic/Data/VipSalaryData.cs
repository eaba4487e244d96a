using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// The daily salary of a VIP level, keyed by the level: stamina and coins.
    /// </summary>
    public class VipSalaryData : DataBase
    {
        public Int16 ID;
        public Int32 spReward;
        public Int32 coinReward;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            spReward = TableReader.Int32(s);
            coinReward = TableReader.Int32(s);
        }
    }
}
