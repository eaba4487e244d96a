using System;
using System.IO;
using System.Text;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// Reads the little-endian fields of a table record: Int16, Int32, and strings stored as an Int16
    /// character count followed by UTF-16 text.
    /// </summary>
    public static class TableReader
    {
        public static Int16 Int16(MemoryStream s)
        {
            byte[] block = new byte[2];
            s.Read(block, 0, 2);
            return BitConverter.ToInt16(block, 0);
        }

        public static Int32 Int32(MemoryStream s)
        {
            byte[] block = new byte[4];
            s.Read(block, 0, 4);
            return BitConverter.ToInt32(block, 0);
        }

        public static string String(MemoryStream s)
        {
            int len = Int16(s);
            byte[] block = new byte[Math.Max(len, 0) * 2];
            s.Read(block, 0, block.Length);
            return Encoding.Unicode.GetString(block);
        }
    }
}
