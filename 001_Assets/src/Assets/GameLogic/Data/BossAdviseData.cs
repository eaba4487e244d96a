/*
 * Decodes a record of a 16-bit ID followed by six length-prefixed UTF-16 strings. They are read
 * strictly in stream order, so each length prefix is taken from where the previous string ended.
 * Key returns the ID taken from the first two bytes.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class BossAdviseData : DataBase
    {
        public Int16 ID;
        public string forge;
        public string star;
        public string practice;
        public string tattoo;
        public string formation;
        public string boss;
        

        public BossAdviseData()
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
		// For example, a prefix of 4 allocates and reads 8 bytes, which the UTF-16 decoder turns
		// into 4 characters. The next prefix then comes from the following two bytes.
		Int16 forgeLen = BitConverter.ToInt16(int16Block, 0);
		byte[] forgeBlock = new byte[forgeLen * 2];
		s.Read(forgeBlock, 0, forgeLen * 2);
		forge = Encoding.GetEncoding("unicode").GetString(forgeBlock);
		s.Read(int16Block, 0, 2);
		Int16 starLen = BitConverter.ToInt16(int16Block, 0);
		byte[] starBlock = new byte[starLen * 2];
		s.Read(starBlock, 0, starLen * 2);
		star = Encoding.GetEncoding("unicode").GetString(starBlock);
		s.Read(int16Block, 0, 2);
		Int16 practiceLen = BitConverter.ToInt16(int16Block, 0);
		byte[] practiceBlock = new byte[practiceLen * 2];
		s.Read(practiceBlock, 0, practiceLen * 2);
		practice = Encoding.GetEncoding("unicode").GetString(practiceBlock);
		s.Read(int16Block, 0, 2);
		Int16 tattooLen = BitConverter.ToInt16(int16Block, 0);
		byte[] tattooBlock = new byte[tattooLen * 2];
		s.Read(tattooBlock, 0, tattooLen * 2);
		tattoo = Encoding.GetEncoding("unicode").GetString(tattooBlock);
		s.Read(int16Block, 0, 2);
		Int16 formationLen = BitConverter.ToInt16(int16Block, 0);
		byte[] formationBlock = new byte[formationLen * 2];
		s.Read(formationBlock, 0, formationLen * 2);
		formation = Encoding.GetEncoding("unicode").GetString(formationBlock);
		s.Read(int16Block, 0, 2);
		Int16 bossLen = BitConverter.ToInt16(int16Block, 0);
		byte[] bossBlock = new byte[bossLen * 2];
		s.Read(bossBlock, 0, bossLen * 2);
		// The last string ends the record, so the stream is left just past it for whatever is read
		// next.
		boss = Encoding.GetEncoding("unicode").GetString(bossBlock);
    
        }
    }
}
