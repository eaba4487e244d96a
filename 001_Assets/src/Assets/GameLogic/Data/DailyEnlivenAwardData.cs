/*
 * Decodes a fixed six-byte record, a 16-bit ID followed by one 32-bit integer, and exposes the ID
 * through Key.
 */
using System;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class DailyEnlivenAwardData : DataBase
    {
        public Int16 ID;
        public Int32 itemID;
        

        public DailyEnlivenAwardData()
        {
        }
        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
        	byte[] int16Block= new byte[2];
        	byte[] int32Block= new byte[4];
        		s.Read(int16Block, 0, 2);
		ID = BitConverter.ToInt16(int16Block, 0);
		// The integer starts at byte 2 of the record and is read in the machine's byte order.
		s.Read(int32Block, 0, 4);
		itemID = BitConverter.ToInt32(int32Block, 0);
    
        }
    }
}
