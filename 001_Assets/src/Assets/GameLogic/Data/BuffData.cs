/*
 * Decodes a record holding a 16-bit ID and three length-prefixed UTF-16 strings, read one after
 * another. Key reports the ID once Decode has filled it.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class BuffData : DataBase
    {
        public Int16 ID;
        public string name;
        public string resPath;
        public string bindPoint;
        

        public BuffData()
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
		// The 16-bit prefix is a character count, and the string takes nameLen * 2 bytes, so a
		// three-character name takes 6. A zero prefix gives an empty string.
		Int16 nameLen = BitConverter.ToInt16(int16Block, 0);
		byte[] nameBlock = new byte[nameLen * 2];
		s.Read(nameBlock, 0, nameLen * 2);
		name = Encoding.GetEncoding("unicode").GetString(nameBlock);
		s.Read(int16Block, 0, 2);
		Int16 resPathLen = BitConverter.ToInt16(int16Block, 0);
		byte[] resPathBlock = new byte[resPathLen * 2];
		s.Read(resPathBlock, 0, resPathLen * 2);
		resPath = Encoding.GetEncoding("unicode").GetString(resPathBlock);
		s.Read(int16Block, 0, 2);
		Int16 bindPointLen = BitConverter.ToInt16(int16Block, 0);
		byte[] bindPointBlock = new byte[bindPointLen * 2];
		s.Read(bindPointBlock, 0, bindPointLen * 2);
		bindPoint = Encoding.GetEncoding("unicode").GetString(bindPointBlock);
    
        }
    }
}
