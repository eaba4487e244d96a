/*
 * Packs and unpacks one chat message: two single-byte fields, then the sender name and the
 * content. Each of the two is written as a short count followed by its bytes. The body goes after
 * the space kept for the protocol header, and the header is written afterwards, once Len is known.
 */
using System;

namespace CProto
{
    /// <summary>
    /// A chat message from m_szName on channel m_bChannel (CHAT_CHANNEL_); m_bMsgType is a CHAT_MESSAGE_TYPE_ value.
    /// </summary>
    public class CMD_CHATCS : ProtocolHead
    {
        public byte m_bMsgType;
        public byte m_bChannel;
        public short m_szName_arraylen;
        /// <summary>
        /// Starts as an empty array rather than null, matching a count of 0.
        /// </summary>
        public byte[] m_szName = new byte[0];
        public short m_szContent_arraylen;
        public byte[] m_szContent = new byte[0];

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bMsgType);
            tpack.PackByte(m_bChannel);
            tpack.PackShort(m_szName_arraylen);
            // The count packed before each array is what Decode uses to read that many bytes back.
            // So m_szName_arraylen and m_szContent_arraylen must stay equal to what PackByteArray
            // writes.
            tpack.PackByteArray(ref m_szName);
            tpack.PackShort(m_szContent_arraylen);
            tpack.PackByteArray(ref m_szContent);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bMsgType = tpack.UnPackByte();
            m_bChannel = tpack.UnPackByte();
            m_szName_arraylen = tpack.UnPackShort();
            m_szName = tpack.UnPackByteArray(m_szName_arraylen);
            m_szContent_arraylen = tpack.UnPackShort();
            m_szContent = tpack.UnPackByteArray(m_szContent_arraylen);
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
