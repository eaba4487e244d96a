/*
 * Decodes one fixed-size binary record into public fields: a 16-bit ID, then eleven 32-bit
 * integers, read in declaration order from the stream's current position. Key returns the decoded
 * ID, so it reflects the record only after Decode has run.
 */
using System;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class BenefitData : DataBase
    {
        public Int16 ID;
        public Int32 coin;
        public Int32 gold;
        public Int32 sp;
        public Int32 item1;
        public Int32 item1Count;
        public Int32 item2;
        public Int32 item2Count;
        public Int32 item3;
        public Int32 item3Count;
        public Int32 item4;
        public Int32 item4Count;
        

        public BenefitData()
        {
        }
        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
        	// Both buffers are reused, and each Read refills the whole buffer. BitConverter then
        	// reads it in the machine's byte order, which is little-endian on common platforms.
        	byte[] int16Block= new byte[2];
        	byte[] int32Block= new byte[4];
        		s.Read(int16Block, 0, 2);
		ID = BitConverter.ToInt16(int16Block, 0);
		s.Read(int32Block, 0, 4);
		// A record takes 2 + 11 × 4 = 46 bytes, so a full decode leaves the stream 46 bytes
		// further on.
		coin = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		gold = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		sp = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		item1 = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		item1Count = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		item2 = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		item2Count = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		item3 = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		item3Count = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		item4 = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		item4Count = BitConverter.ToInt32(int32Block, 0);
    
        }
    }
}
