using System;

namespace CProto
{
    /// <summary>
    /// Request to redeem a gift code; the code travels as its bytes after their count.
    /// </summary>
    public class CMD_GIFTCODECS : ProtocolHead
    {
        public short m_szCode_arraylen;
        public byte[] m_szCode;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackShort(m_szCode_arraylen);
            tpack.PackByteArray(ref m_szCode);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_szCode_arraylen = tpack.UnPackShort();
            m_szCode = tpack.UnPackByteArray(m_szCode_arraylen);

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
