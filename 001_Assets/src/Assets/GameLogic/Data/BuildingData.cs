/*
 * Decodes a record with a 16-bit ID, two length-prefixed UTF-16 strings and five more 16-bit
 * integers, in that order from the stream's current position. Key returns the ID once Decode has
 * run.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class BuildingData : DataBase
    {
        public Int16 ID;
        public string name;
        public string icon;
        public Int16 npcID;
        public Int16 function1;
        public Int16 function2;
        public Int16 function3;
        public Int16 function4;
        

        public BuildingData()
        {
        }
        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
        	// A two-byte buffer is enough here because every numeric field and length prefix in
        	// this record is 16 bits wide.
        	byte[] int16Block= new byte[2];
        		s.Read(int16Block, 0, 2);
		ID = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		Int16 nameLen = BitConverter.ToInt16(int16Block, 0);
		byte[] nameBlock = new byte[nameLen * 2];
		s.Read(nameBlock, 0, nameLen * 2);
		name = Encoding.GetEncoding("unicode").GetString(nameBlock);
		s.Read(int16Block, 0, 2);
		Int16 iconLen = BitConverter.ToInt16(int16Block, 0);
		byte[] iconBlock = new byte[iconLen * 2];
		s.Read(iconBlock, 0, iconLen * 2);
		icon = Encoding.GetEncoding("unicode").GetString(iconBlock);
		// The five trailing 16-bit values take a fixed 10 bytes, but where they start depends on
		// the two string lengths before them, so both strings must be read first.
		s.Read(int16Block, 0, 2);
		npcID = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		function1 = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		function2 = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		function3 = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		function4 = BitConverter.ToInt16(int16Block, 0);
    
        }
    }
}
