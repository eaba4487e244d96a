/*
 * Decodes a fixed 86-byte record: a 16-bit ID, two 32-bit integers preID and postID, six groups of
 * three 32-bit integers for materials 1 to 6, and a final GoldConsume integer. Each field is read
 * where the previous one ended, so the order of Decode's reads is the record layout. Key returns
 * the ID once decoding is done.
 */
using System;
using Assets.Core.DataManager;
using System.IO;

namespace  Assets.GameLogic.Data
{
    public class EquipAssembleData : DataBase
    {
        public Int16 ID;
        public Int32 preID;
        public Int32 postID;
        public Int32 material1ID;
        public Int32 material1Count;
        public Int32 material1MapID;
        public Int32 material2ID;
        public Int32 material2Count;
        public Int32 material2MapID;
        public Int32 material3ID;
        public Int32 material3Count;
        public Int32 material3MapID;
        public Int32 material4ID;
        public Int32 material4Count;
        public Int32 material4MapID;
        public Int32 material5ID;
        public Int32 material5Count;
        public Int32 material5MapID;
        public Int32 material6ID;
        public Int32 material6Count;
        public Int32 material6MapID;
        public Int32 GoldConsume;
        

        public EquipAssembleData()
        {
        }
        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
        	// The buffers are reused, and each Read refills all of a buffer's bytes before
        	// BitConverter reads them in the machine's byte order.
        	byte[] int16Block= new byte[2];
        	byte[] int32Block= new byte[4];
        		s.Read(int16Block, 0, 2);
		ID = BitConverter.ToInt16(int16Block, 0);
		s.Read(int32Block, 0, 4);
		preID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		postID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		// Each material group is read as ID, Count, MapID. Group k begins at byte 10 + (k − 1) ×
		// 12, so material3ID is at 10 + 24 = 34.
		material1ID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material1Count = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material1MapID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material2ID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material2Count = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material2MapID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material3ID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material3Count = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material3MapID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material4ID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material4Count = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material4MapID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material5ID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material5Count = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material5MapID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material6ID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material6Count = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		material6MapID = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		// GoldConsume is the 21st integer, at byte 2 + 20 × 4 = 82, and ends the 86-byte record.
		GoldConsume = BitConverter.ToInt32(int32Block, 0);
    
        }
    }
}
