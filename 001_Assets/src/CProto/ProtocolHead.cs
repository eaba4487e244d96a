using System;

namespace CProto
{
    /// <summary>
    /// The header every message starts with: total length, a flag byte and the command id,
    /// Size bytes in all. Each CMD_ class packs its body first and then calls the base Encode to
    /// write this header at the front of the buffer.
    /// </summary>
    public class ProtocolHead
    {
        public const uint Size = sizeof(ushort) + sizeof(byte) + sizeof(int);

        public UInt16 Len;
        public byte Flag;
        public int Cmd;

        public virtual void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackShort((short)Len);
            tpack.PackByte(Flag);
            tpack.PackInt(Cmd);
            buffersize = tpack.GetSize();
        }

        public virtual int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            Len = (UInt16)tpack.UnPackShort();
            Flag = tpack.UnPackByte();
            Cmd = tpack.UnPackInt();
            return tpack.GetSize();
        }
    }
}
