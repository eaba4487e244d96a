/*
 * Serializes two requests that name a player: one for the player's details and, by inheriting the
 * same body, one to add them as a friend. The body is the name's length as a short, then its
 * bytes. Encode writes the header after the body once Len is known. Decode returns only the body
 * size.
 */
using System;

namespace CProto
{
    /// <summary>
    /// Asks for the details of the player named m_szName.
    /// </summary>
    public class CMD_RELATION_PLAYERINFOCS : ProtocolHead
    {
        public short m_szName_arraylen;
        public byte[] m_szName = new byte[0];

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The count is sent as stored, so it must equal m_szName.Length for Decode to read
            // back the same name.
            tpack.PackShort(m_szName_arraylen);
            tpack.PackByteArray(ref m_szName);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_szName_arraylen = tpack.UnPackShort();
            m_szName = tpack.UnPackByteArray(m_szName_arraylen);
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Asks to make the player named m_szName a friend.
    /// </summary>
    public class CMD_RELATION_ADDFRIENDCS : CMD_RELATION_PLAYERINFOCS
    {
    }
}
