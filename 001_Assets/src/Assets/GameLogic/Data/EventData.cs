/*
 * Decodes a record of a 16-bit ID, two length-prefixed UTF-16 strings, widget and gizmo, and a
 * trailing 16-bit trait. Key returns the ID.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace  Assets.GameLogic.Data
{
    public class EventData : DataBase
    {
        public Int16 ID;
        public string widget;
        public string gizmo;
        public Int16 trait;
        

        public EventData()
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
		// Each prefix is a count of UTF-16 code units, and the block holds twice that many bytes.
		// A zero count decodes to an empty string.
		Int16 widgetLen = BitConverter.ToInt16(int16Block, 0);
		byte[] widgetBlock = new byte[widgetLen * 2];
		s.Read(widgetBlock, 0, widgetLen * 2);
		widget = Encoding.GetEncoding("unicode").GetString(widgetBlock);
		s.Read(int16Block, 0, 2);
		Int16 gizmoLen = BitConverter.ToInt16(int16Block, 0);
		byte[] gizmoBlock = new byte[gizmoLen * 2];
		s.Read(gizmoBlock, 0, gizmoLen * 2);
		gizmo = Encoding.GetEncoding("unicode").GetString(gizmoBlock);
		s.Read(int16Block, 0, 2);
		// trait has no fixed offset and is reached only after both strings are read.
		trait = BitConverter.ToInt16(int16Block, 0);
    
        }
    }
}
