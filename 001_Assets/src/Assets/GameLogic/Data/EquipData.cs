/*
 * Decodes a fixed 52-byte record: a 16-bit ID, eleven 32-bit integers from equipPos to levelPlus,
 * then three 16-bit integers, rank, ocupation and maxForgeLevel. Fields are read in that exact
 * order, using the two-byte or four-byte buffer to match each field's width. Key returns the ID.
 */
using System;
using Assets.Core.DataManager;
using System.IO;

namespace  Assets.GameLogic.Data
{
    public class EquipData : DataBase
    {
        public Int16 ID;
        public Int32 equipPos;
        public Int32 attack;
        public Int32 skillAttack;
        public Int32 physicalDef;
        public Int32 magicDef;
        public Int32 skillDef;
        public Int32 HP;
        public Int32 actionSpeed;
        public Int32 dodge;
        public Int32 accurate;
        public Int32 levelPlus;
        public Int16 rank;
        public Int16 ocupation;
        public Int16 maxForgeLevel;
        

        public EquipData()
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
		// The 32-bit fields take bytes 2 to 45. Reading a 16-bit field with the four-byte buffer,
		// or the reverse, would shift every later field.
		s.Read(int32Block, 0, 4);
		equipPos = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		attack = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		skillAttack = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		physicalDef = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		magicDef = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		skillDef = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		HP = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		actionSpeed = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		dodge = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		accurate = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		levelPlus = BitConverter.ToInt32(int32Block, 0);
		// The 16-bit tail starts at byte 46 after the eleven integers, giving 46 + 3 × 2 = 52
		// bytes in all.
		s.Read(int16Block, 0, 2);
		rank = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		ocupation = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		maxForgeLevel = BitConverter.ToInt16(int16Block, 0);
    
        }
    }
}
