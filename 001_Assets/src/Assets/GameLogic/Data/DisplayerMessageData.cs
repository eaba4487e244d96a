/*
 * Decodes a record of a 16-bit ID, five length-prefixed UTF-16 strings and six 32-bit integers, in
 * that order. Each string is read as a character count followed by twice that many bytes. The
 * integers can only be reached after all five strings are read, and Key returns the ID afterwards.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class DisplayerMessageData : DataBase
    {
        public Int16 ID;
        public string name;
        public string iconName;
        public string buttonName;
        public string describe;
        public string functionUI;
        public Int32 gift;
        public Int32 starLevel;
        public Int32 stopLevel;
        public Int32 control;
        public Int32 showAllPlace;
        public Int32 showType;
        

        public DisplayerMessageData()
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
		// For a name of 4 characters the prefix is 4, nameBlock gets 8 bytes, and the next prefix
		// is read from byte 2 + 2 + 8 = 12 of the record.
		Int16 nameLen = BitConverter.ToInt16(int16Block, 0);
		byte[] nameBlock = new byte[nameLen * 2];
		s.Read(nameBlock, 0, nameLen * 2);
		name = Encoding.GetEncoding("unicode").GetString(nameBlock);
		s.Read(int16Block, 0, 2);
		Int16 iconNameLen = BitConverter.ToInt16(int16Block, 0);
		byte[] iconNameBlock = new byte[iconNameLen * 2];
		s.Read(iconNameBlock, 0, iconNameLen * 2);
		iconName = Encoding.GetEncoding("unicode").GetString(iconNameBlock);
		s.Read(int16Block, 0, 2);
		Int16 buttonNameLen = BitConverter.ToInt16(int16Block, 0);
		byte[] buttonNameBlock = new byte[buttonNameLen * 2];
		s.Read(buttonNameBlock, 0, buttonNameLen * 2);
		buttonName = Encoding.GetEncoding("unicode").GetString(buttonNameBlock);
		s.Read(int16Block, 0, 2);
		Int16 describeLen = BitConverter.ToInt16(int16Block, 0);
		byte[] describeBlock = new byte[describeLen * 2];
		s.Read(describeBlock, 0, describeLen * 2);
		describe = Encoding.GetEncoding("unicode").GetString(describeBlock);
		s.Read(int16Block, 0, 2);
		Int16 functionUILen = BitConverter.ToInt16(int16Block, 0);
		byte[] functionUIBlock = new byte[functionUILen * 2];
		s.Read(functionUIBlock, 0, functionUILen * 2);
		// A zero prefix creates an empty block and an empty string, so missing text decodes as ""
		// rather than null.
		functionUI = Encoding.GetEncoding("unicode").GetString(functionUIBlock);
		// The six integers form a fixed 24-byte tail after the last string, read with the reused
		// four-byte buffer.
		s.Read(int32Block, 0, 4);
		gift = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		starLevel = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		stopLevel = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		control = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		showAllPlace = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		showType = BitConverter.ToInt32(int32Block, 0);
    
        }
    }
}
