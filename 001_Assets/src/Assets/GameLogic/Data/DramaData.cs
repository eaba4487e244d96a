/*
 * Decodes a record of a 16-bit ID followed by two length-prefixed UTF-16 strings, drameName then
 * stageName. Key returns the ID after Decode has read it.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class DramaData : DataBase
    {
        public Int16 ID;
        public string drameName;
        public string stageName;
        

        public DramaData()
        {
        }
        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
        	byte[] int16Block= new byte[2];
        		s.Read(int16Block, 0, 2);
		ID = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		// Lengths count UTF-16 code units, so a prefix of 5 reads 10 bytes. stageName's prefix
		// comes straight after those bytes, so the two reads cannot swap places.
		Int16 drameNameLen = BitConverter.ToInt16(int16Block, 0);
		byte[] drameNameBlock = new byte[drameNameLen * 2];
		s.Read(drameNameBlock, 0, drameNameLen * 2);
		drameName = Encoding.GetEncoding("unicode").GetString(drameNameBlock);
		s.Read(int16Block, 0, 2);
		Int16 stageNameLen = BitConverter.ToInt16(int16Block, 0);
		byte[] stageNameBlock = new byte[stageNameLen * 2];
		s.Read(stageNameBlock, 0, stageNameLen * 2);
		stageName = Encoding.GetEncoding("unicode").GetString(stageNameBlock);
    
        }
    }
}
