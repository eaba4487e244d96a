/*
 * Decodes one row of the item table from a byte stream into public fields, reading each value with
 * TableReader in a fixed order; Key returns the row's ID.
 */
using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// One item row: ID, name and description, then the Int16 kind and limit fields, then the Int32
    /// effect and price fields.
    /// </summary>
    public class ItemData : DataBase
    {
        public Int16 ID;
        public string name;
        public string description;
        public Int16 type;
        public Int16 quality;
        public Int16 iconID;
        public Int16 levelLimit;
        public Int16 vipLimit;
        public Int16 useEffectType;
        public Int16 useTenItems;
        public Int16 isDestroy;
        public Int16 sellCurrency;
        public Int32 useEffect;
        public Int32 sellPrice;
        public Int32 buyPrice;
        public Int32 goldReplace;

        public Int16 Key()
        {
            return ID;
        }

        /// <summary>
        /// Reads the fields strictly in declaration order, which must match each row's byte layout:
        /// an Int16 takes 2 bytes, an Int32 takes 4, and a string takes a 2-byte count plus two
        /// bytes per character. Swapping or skipping one read shifts every later field.
        /// </summary>
        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            name = TableReader.String(s);
            description = TableReader.String(s);
            type = TableReader.Int16(s);
            quality = TableReader.Int16(s);
            iconID = TableReader.Int16(s);
            levelLimit = TableReader.Int16(s);
            vipLimit = TableReader.Int16(s);
            useEffectType = TableReader.Int16(s);
            useTenItems = TableReader.Int16(s);
            isDestroy = TableReader.Int16(s);
            sellCurrency = TableReader.Int16(s);
            useEffect = TableReader.Int32(s);
            sellPrice = TableReader.Int32(s);
            buyPrice = TableReader.Int32(s);
            goldReplace = TableReader.Int32(s);
        }
    }
}
