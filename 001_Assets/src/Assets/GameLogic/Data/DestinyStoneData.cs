/*
 * Decodes a fixed-size record: a 16-bit ID followed by twenty-seven 32-bit integers, read strictly
 * in the order the fields are declared. Twelve of the field pairs are named Min and Max, and each
 * Min is read just before its Max. Key returns the ID once Decode has filled it.
 */
using System;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class DestinyStoneData : DataBase
    {
        public Int16 ID;
        /// <summary>
        /// Read right after ID, at byte 2, before any of the Min/Max pairs.
        /// </summary>
        public Int32 Attributes;
        public Int32 AttackMin;
        public Int32 AttackMax;
        public Int32 DefMin;
        public Int32 DefMax;
        public Int32 MagicMin;
        public Int32 MagicMax;
        public Int32 MagicDefMin;
        public Int32 MagicDefMax;
        public Int32 SkillAttackMin;
        public Int32 SkillAttackMax;
        public Int32 SkillDefAttackMin;
        public Int32 SkillDefAttackMax;
        public Int32 HitLevelMin;
        public Int32 HitLevelMax;
        public Int32 HitDefLevelMin;
        public Int32 HitDefLevelMax;
        public Int32 AccuateLevelMin;
        public Int32 AccuateLevelMax;
        public Int32 MissLevelMin;
        public Int32 MissLevelMax;
        public Int32 HPMin;
        public Int32 HPMax;
        public Int32 HitValueMin;
        public Int32 HitValueMax;
        public Int32 buy;
        public Int32 sell;
        

        public DestinyStoneData()
        {
        }
        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
        	// Both buffers are reused and refilled by each Read before conversion. BitConverter
        	// reads them in the machine's byte order.
        	byte[] int16Block= new byte[2];
        	byte[] int32Block= new byte[4];
        		s.Read(int16Block, 0, 2);
		ID = BitConverter.ToInt16(int16Block, 0);
		s.Read(int32Block, 0, 4);
		Attributes = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		// The record is 2 + 27 × 4 = 110 bytes. AttackMin starts at byte 6 and each later field 4
		// bytes further on, so HPMin, the 22nd integer, starts at 2 + 21 × 4 = 86.
		AttackMin = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		AttackMax = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		DefMin = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		DefMax = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		MagicMin = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		MagicMax = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		MagicDefMin = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		MagicDefMax = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		SkillAttackMin = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		SkillAttackMax = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		SkillDefAttackMin = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		SkillDefAttackMax = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		// Decode never compares a Min with its Max, so the values are stored in whatever order
		// they arrive.
		HitLevelMin = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		HitLevelMax = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		HitDefLevelMin = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		HitDefLevelMax = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		AccuateLevelMin = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		AccuateLevelMax = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		MissLevelMin = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		MissLevelMax = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		HPMin = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		HPMax = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		HitValueMin = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		HitValueMax = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		// buy and sell are the last two integers, at bytes 102 and 106, and the stream ends up 110
		// bytes past where Decode began.
		buy = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		sell = BitConverter.ToInt32(int32Block, 0);
    
        }
    }
}
