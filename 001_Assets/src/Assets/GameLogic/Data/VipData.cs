using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// A VIP level keyed by the level: the recharge it needs, the privileges it grants and their
    /// description.
    /// </summary>
    public class VipData : DataBase
    {
        public Int16 ID;
        public Int32 levelRequest;
        public Int32 welfareTimes;
        public Int32 refreshActivity;
        public Int32 openTattooOnekey;
        public Int32 openTattooHire;
        public string description;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            levelRequest = TableReader.Int32(s);
            welfareTimes = TableReader.Int32(s);
            refreshActivity = TableReader.Int32(s);
            openTattooOnekey = TableReader.Int32(s);
            openTattooHire = TableReader.Int32(s);
            description = TableReader.String(s);
        }
    }
}
