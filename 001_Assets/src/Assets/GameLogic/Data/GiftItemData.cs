/*
 * One gift pack record. Decode reads the 16-bit ID used as its key, then cost, costCystalCount and
 * fifteen item ID and count pairs, 32 Int32 values in all, in declaration order. The field order
 * is the table layout itself, so adding, removing or reordering a field shifts every value read
 * after it.
 */
using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// A gift pack keyed by its item ID: how it is paid for (cost, a GameDefines.CostItemType, and
    /// costCystalCount), then up to fifteen item and count pairs.
    /// </summary>
    public class GiftItemData : DataBase
    {
        public Int16 ID;
        public Int32 cost;
        public Int32 costCystalCount;
        /// <summary>
        /// Slot n holds itemN, the item ID, and itemNCount, how many of that item; the slots run
        /// from 1 to 15.
        /// </summary>
        public Int32 item1;
        public Int32 item1Count;
        public Int32 item2;
        public Int32 item2Count;
        public Int32 item3;
        public Int32 item3Count;
        public Int32 item4;
        public Int32 item4Count;
        public Int32 item5;
        public Int32 item5Count;
        public Int32 item6;
        public Int32 item6Count;
        public Int32 item7;
        public Int32 item7Count;
        public Int32 item8;
        public Int32 item8Count;
        public Int32 item9;
        public Int32 item9Count;
        public Int32 item10;
        public Int32 item10Count;
        public Int32 item11;
        public Int32 item11Count;
        public Int32 item12;
        public Int32 item12Count;
        public Int32 item13;
        public Int32 item13Count;
        public Int32 item14;
        public Int32 item14Count;
        public Int32 item15;
        public Int32 item15Count;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            // Each call consumes the next value from the stream, so these lines must stay in this
            // order. If a read comes up short, DataManager.Load drops the record.
            ID = TableReader.Int16(s);
            cost = TableReader.Int32(s);
            costCystalCount = TableReader.Int32(s);
            // Each pair is read item first and count second, matching the field pairs above.
            item1 = TableReader.Int32(s);
            item1Count = TableReader.Int32(s);
            item2 = TableReader.Int32(s);
            item2Count = TableReader.Int32(s);
            item3 = TableReader.Int32(s);
            item3Count = TableReader.Int32(s);
            item4 = TableReader.Int32(s);
            item4Count = TableReader.Int32(s);
            item5 = TableReader.Int32(s);
            item5Count = TableReader.Int32(s);
            item6 = TableReader.Int32(s);
            item6Count = TableReader.Int32(s);
            item7 = TableReader.Int32(s);
            item7Count = TableReader.Int32(s);
            item8 = TableReader.Int32(s);
            item8Count = TableReader.Int32(s);
            item9 = TableReader.Int32(s);
            item9Count = TableReader.Int32(s);
            item10 = TableReader.Int32(s);
            item10Count = TableReader.Int32(s);
            item11 = TableReader.Int32(s);
            item11Count = TableReader.Int32(s);
            item12 = TableReader.Int32(s);
            item12Count = TableReader.Int32(s);
            item13 = TableReader.Int32(s);
            item13Count = TableReader.Int32(s);
            item14 = TableReader.Int32(s);
            item14Count = TableReader.Int32(s);
            // This is the last pair read; nothing follows it in a record.
            item15 = TableReader.Int32(s);
            item15Count = TableReader.Int32(s);
        }
    }
}
