/*
 * Decodes a record with a 16-bit ID, two length-prefixed UTF-16 strings and seven 16-bit integers,
 * the last five named mongrp1 to mongrp5. Fields are read in declaration order from the stream's
 * current position, and Key returns the ID.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class DungeonData : DataBase
    {
        public Int16 ID;
        public string name;
        public string desc;
        public Int16 dungeonType;
        public Int16 chapter;
        public Int16 mongrp1;
        public Int16 mongrp2;
        public Int16 mongrp3;
        public Int16 mongrp4;
        public Int16 mongrp5;
        

        public DungeonData()
        {
        }
        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
        	// One two-byte buffer is enough because every number in this record is 16 bits. It
        	// holds the ID, both string lengths and all seven integers in turn.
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
		// The integers fill a fixed 14-byte tail. With name and desc of 3 and 10 characters, the
		// tail begins at byte 2 + 2 + 6 + 2 + 20 = 32.
		dungeonType = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		chapter = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		mongrp1 = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		mongrp2 = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		mongrp3 = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		mongrp4 = BitConverter.ToInt16(int16Block, 0);
		s.Read(int16Block, 0, 2);
		mongrp5 = BitConverter.ToInt16(int16Block, 0);
    
        }
    }
}
