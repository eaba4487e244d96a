/*
 * Decodes a record made of a 16-bit ID and one length-prefixed UTF-16 string, in that order. Key
 * returns the ID once Decode has read it.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class BibleLevelData : DataBase
    {
        public Int16 ID;
        public string describe;
        

        public BibleLevelData()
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
		// The prefix counts characters, so the byte block is twice its value.
		Int16 describeLen = BitConverter.ToInt16(int16Block, 0);
		byte[] describeBlock = new byte[describeLen * 2];
		s.Read(describeBlock, 0, describeLen * 2);
		describe = Encoding.GetEncoding("unicode").GetString(describeBlock);
    
        }
    }
}
