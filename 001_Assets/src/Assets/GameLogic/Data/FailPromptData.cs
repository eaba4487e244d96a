/*
 * Decodes a fixed 22-byte record, a 16-bit ID followed by five 32-bit integers, reading each where
 * the previous one ended. Key returns the ID once Decode has run.
 */
using System;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class FailPromptData : DataBase
    {
        public Int16 ID;
        public Int32 trainingPoints;
        public Int32 equipQuality;
        public Int32 equipCount;
        public Int32 ForgePoints;
        public Int32 bossAdvice;
        

        public FailPromptData()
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
		// The integers start at byte 2 and take 4 bytes each, so bossAdvice, the last, is at 2 + 4
		// × 4 = 18.
		s.Read(int32Block, 0, 4);
		trainingPoints = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		equipQuality = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		equipCount = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		ForgePoints = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		bossAdvice = BitConverter.ToInt32(int32Block, 0);
    
        }
    }
}
