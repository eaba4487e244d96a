using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// A recharge product slot keyed by its place in the shop: price in hundredths, diamonds gained,
    /// name, icon, discount text and the sale description. The server's product list overwrites all
    /// but the description.
    /// </summary>
    public class RechargeInfoData : DataBase
    {
        public Int16 ID;
        public Int32 Price;
        public Int32 Gain;
        public string Name;
        public string SpriteName;
        public string Discount;
        public string saledescribe;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            Price = TableReader.Int32(s);
            Gain = TableReader.Int32(s);
            Name = TableReader.String(s);
            SpriteName = TableReader.String(s);
            Discount = TableReader.String(s);
            saledescribe = TableReader.String(s);
        }
    }
}
