/*
 * Decodes a record that mixes fixed and variable fields: an ID, two length-prefixed UTF-16
 * strings, two 16-bit integers, then a third string. Key returns the ID after Decode.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class ConductData : DataBase
    {
        public Int16 ID;
        public string name;
        public string desc;
        public Int16 timeConsume;
        public Int16 iconId;
        public string resPath;
        

        public ConductData()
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
		Int16 nameLen = BitConverter.ToInt16(int16Block, 0);
		byte[] nameBlock = new byte[nameLen * 2];
		s.Read(nameBlock, 0, nameLen * 2);
		name = Encoding.GetEncoding("unicode").GetString(nameBlock);
		s.Read(int16Block, 0, 2);
		Int16 descLen = BitConverter.ToInt16(int16Block, 0);
		byte[] descBlock = new byte[descLen * 2];
		s.Read(descBlock, 0, descLen * 2);
		desc = Encoding.GetEncoding("unicode").GetString(descBlock);
		s.Read(int16Block, 0, 2);
		// These two 16-bit values sit between strings, so any change to the read order moves the
		// position of the final string.
		timeConsume = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		iconId = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		// This prefix reuses the two-byte buffer, which this Read has just overwritten. A length
		// of 0 gives an empty resPath.
		Int16 resPathLen = BitConverter.ToInt16(int16Block, 0);
		byte[] resPathBlock = new byte[resPathLen * 2];
		s.Read(resPathBlock, 0, resPathLen * 2);
		resPath = Encoding.GetEncoding("unicode").GetString(resPathBlock);
    
        }
    }
}
