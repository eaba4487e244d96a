/*
 * Decodes a record of a 16-bit ID, one length-prefixed UTF-16 string, three 32-bit integers and
 * two more strings. Each field is read where the previous one ended. Key returns the decoded ID.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class DailyEnlivenQuestData : DataBase
    {
        public Int16 ID;
        public string name;
        public Int32 upperLimit;
        public Int32 value;
        public Int32 level;
        public string icon;
        public string uiName;
        

        public DailyEnlivenQuestData()
        {
        }
        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
        	// The two-byte buffer serves the ID and every string length prefix, and the four-byte
        	// buffer holds each 32-bit field in turn.
        	byte[] int16Block= new byte[2];
        	byte[] int32Block= new byte[4];
        		s.Read(int16Block, 0, 2);
		ID = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		Int16 nameLen = BitConverter.ToInt16(int16Block, 0);
		byte[] nameBlock = new byte[nameLen * 2];
		s.Read(nameBlock, 0, nameLen * 2);
		name = Encoding.GetEncoding("unicode").GetString(nameBlock);
		// With a name of n characters these integers begin at byte 4 + 2n of the record, so for n
		// = 3 that is byte 10.
		s.Read(int32Block, 0, 4);
		upperLimit = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		value = BitConverter.ToInt32(int32Block, 0);
		s.Read(int32Block, 0, 4);
		level = BitConverter.ToInt32(int32Block, 0);
		s.Read(int16Block, 0, 2);
		Int16 iconLen = BitConverter.ToInt16(int16Block, 0);
		byte[] iconBlock = new byte[iconLen * 2];
		s.Read(iconBlock, 0, iconLen * 2);
		icon = Encoding.GetEncoding("unicode").GetString(iconBlock);
		s.Read(int16Block, 0, 2);
		Int16 uiNameLen = BitConverter.ToInt16(int16Block, 0);
		byte[] uiNameBlock = new byte[uiNameLen * 2];
		s.Read(uiNameBlock, 0, uiNameLen * 2);
		uiName = Encoding.GetEncoding("unicode").GetString(uiNameBlock);
    
        }
    }
}
