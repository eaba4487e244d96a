/*
 * Decodes a fixed 58-byte record: a 16-bit ID, seven 32-bit integers rank1 to rank7, then seven
 * more, rank1Crystal to rank7Crystal. All fourteen integers are read one after another in that
 * order, and Key returns the ID after Decode.
 */
using System;
using Assets.Core.DataManager;
using System.IO;

namespace  Assets.GameLogic.Data
{
    public class EquipForgeData : DataBase
    {
        public Int16 ID;
        public Int32 rank1;
        public Int32 rank2;
        public Int32 rank3;
        public Int32 rank4;
        public Int32 rank5;
        public Int32 rank6;
        public Int32 rank7;
        public Int32 rank1Crystal;
        public Int32 rank2Crystal;
        public Int32 rank3Crystal;
        public Int32 rank4Crystal;
        public Int32 rank5Crystal;
        public Int32 rank6Crystal;
        public Int32 rank7Crystal;
        

        public EquipForgeData()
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
		s.Read(int32Block, 0, 4);
		// The plain rank values take bytes 2 to 29, so rankN starts at byte 2 + (N − 1) × 4 and
		// rank7 is at 26.
		rank1 = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		rank2 = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		rank3 = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		rank4 = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		rank5 = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		rank6 = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		rank7 = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		// The crystal values are not interleaved with the ranks: rank1Crystal starts at byte 30
		// and rank7Crystal at 54, ending the record at byte 57.
		rank1Crystal = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		rank2Crystal = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		rank3Crystal = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		rank4Crystal = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		rank5Crystal = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		rank6Crystal = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		rank7Crystal = BitConverter.ToInt32(int32Block, 0);
    
        }
    }
}
