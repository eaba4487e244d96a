/*
 * Decodes one mixed record: a 16-bit ID, five length-prefixed UTF-16 strings, then three 32-bit
 * integers. Each field is read in turn from where the previous one ended. Key returns the decoded
 * ID, so it reflects the record only after Decode has run.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class BibleData : DataBase
    {
        public Int16 ID;
        public string name;
        public string iconName;
        public string pictName;
        public string describe;
        public string functionUI;
        public Int32 type;
        public Int32 level;
        public Int32 direction;
        

        public BibleData()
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
		s.Read(int16Block, 0, 2);
		// Each string is stored as a 16-bit count of UTF-16 code units followed by twice that many
		// bytes, so a count of 5 reads 10 bytes. The product is computed as int, so even the
		// largest count, 32767, needs 65534 bytes without overflow.
		Int16 nameLen = BitConverter.ToInt16(int16Block, 0);
		byte[] nameBlock = new byte[nameLen * 2];
		s.Read(nameBlock, 0, nameLen * 2);
		// The "unicode" encoding name means UTF-16 little-endian. A count of 0 gives an empty
		// array and an empty string, not null.
		name = Encoding.GetEncoding("unicode").GetString(nameBlock);
		s.Read(int16Block, 0, 2);
		Int16 iconNameLen = BitConverter.ToInt16(int16Block, 0);
		byte[] iconNameBlock = new byte[iconNameLen * 2];
		s.Read(iconNameBlock, 0, iconNameLen * 2);
		iconName = Encoding.GetEncoding("unicode").GetString(iconNameBlock);
		s.Read(int16Block, 0, 2);
		Int16 pictNameLen = BitConverter.ToInt16(int16Block, 0);
		byte[] pictNameBlock = new byte[pictNameLen * 2];
		s.Read(pictNameBlock, 0, pictNameLen * 2);
		pictName = Encoding.GetEncoding("unicode").GetString(pictNameBlock);
		s.Read(int16Block, 0, 2);
		Int16 describeLen = BitConverter.ToInt16(int16Block, 0);
		byte[] describeBlock = new byte[describeLen * 2];
		s.Read(describeBlock, 0, describeLen * 2);
		describe = Encoding.GetEncoding("unicode").GetString(describeBlock);
		s.Read(int16Block, 0, 2);
		Int16 functionUILen = BitConverter.ToInt16(int16Block, 0);
		byte[] functionUIBlock = new byte[functionUILen * 2];
		s.Read(functionUIBlock, 0, functionUILen * 2);
		functionUI = Encoding.GetEncoding("unicode").GetString(functionUIBlock);
		// String lengths vary, so these integers have no fixed offset and are reached only by
		// reading every string before them.
		s.Read(int32Block, 0, 4);
		type = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		level = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		direction = BitConverter.ToInt32(int32Block, 0);
    
        }
    }
}
