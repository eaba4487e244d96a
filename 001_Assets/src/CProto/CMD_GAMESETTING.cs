/*
 * Defines the account-setting, phone-binding and role-deletion messages, each framed as a
 * ProtocolHead header followed by a body. Every Encode packs the body starting ProtocolHead.Size
 * bytes into the buffer and measures it. It then stores header plus body in Len, hands that total
 * back through buffersize, and only then has the base class write the header at index 0. Every
 * Decode mirrors this: it unpacks the body from the same offset, sets Len the same way, reads the
 * header from the first ProtocolHead.Size bytes and returns the body size alone. Variable-length
 * fields travel as a short count followed by that many elements.
 */
using System;

namespace CProto
{
    /// <summary>
    /// Asks for the account's setting switches; the message has no body.
    /// </summary>
    public class CMD_QUERY_GAME_SETTINGCS : ProtocolHead
    {
        /// <summary>
        /// Nothing is packed here, so only the header is written. The packer still opens
        /// ProtocolHead.Size bytes past startIndex so that the size it reports is measured the same
        /// way as in the classes that do carry a body.
        /// </summary>
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            buffersize = tpack.GetSize();
            // Len covers header plus body. The cast to UInt16 keeps only the low 16 bits, so in
            // the default unchecked context a total above 65535 would wrap rather than fail.
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            // The header goes last because Len is only known once the body has been measured. It
            // is written from index 0 with ProtocolHead.Size as its room, whatever startIndex was.
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        /// <summary>
        /// Returns the body size only, while Encode reports header plus body through buffersize. A
        /// caller advancing through a stream must add ProtocolHead.Size itself.
        /// </summary>
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            // Len is assigned before the header is read, so any value the base Decode takes from
            // the header replaces the one computed from the body.
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The account's setting switches: whether a phone is bound, and one open flag per optional function.
    /// </summary>
    public class CMD_QUERY_GAME_SETTINGSC : ProtocolHead
    {
        public byte m_cRegPhone;
        /// <summary>
        /// This count, not m_OpenFunction.Length, is what both loops run on and what goes on the
        /// wire. A count larger than the array makes Encode index past its end.
        /// </summary>
        public short m_OpenFunction_arraylen;
        public uint[] m_OpenFunction;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_cRegPhone);
            tpack.PackShort(m_OpenFunction_arraylen);
            // For example, three flags with a byte, a short and ints of 1, 2 and 4 bytes give a
            // body of 1 + 2 + 3 × 4 = 15 bytes and a Len of 15 + ProtocolHead.Size.
            for (int i = 0; i < m_OpenFunction_arraylen; i++)
            {
                // A flag above int.MaxValue is sent as a negative int with the same bits, and the
                // (uint) cast on the reading side restores it.
                tpack.PackInt((int)m_OpenFunction[i]);
            }

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_cRegPhone = tpack.UnPackByte();
            m_OpenFunction_arraylen = tpack.UnPackShort();
            // A count of zero leaves an empty array and skips the loop. A negative count makes the
            // array allocation throw OverflowException before any flag is read.
            m_OpenFunction = new uint[m_OpenFunction_arraylen];
            for (int i = 0; i < m_OpenFunction_arraylen; i++)
            {
                m_OpenFunction[i] = (uint)tpack.UnPackInt();
            }

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Asks for a verification code to be sent to the phone number.
    /// </summary>
    public class CMD_BIND_PHONECS : ProtocolHead
    {
        public short m_szPhone_arraylen;
        public byte[] m_szPhone;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The count is taken from m_szPhone_arraylen while the bytes come from the array
            // itself. Decode reads back exactly that many bytes, so the two must agree for the
            // message to round-trip.
            tpack.PackShort(m_szPhone_arraylen);
            tpack.PackByteArray(ref m_szPhone);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_szPhone_arraylen = tpack.UnPackShort();
            // The phone number stays as raw bytes; no text decoding happens here.
            m_szPhone = tpack.UnPackByteArray(m_szPhone_arraylen);

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Reply to a phone number: 0 when the code was sent.
    /// </summary>
    public class CMD_BIND_PHONESC : ProtocolHead
    {
        public byte m_cResult;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // A result of 0 reports success; other values are passed through unchanged for the
            // caller to interpret.
            tpack.PackByte(m_cResult);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_cResult = tpack.UnPackByte();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The verification code the player received.
    /// </summary>
    public class CMD_BIND_PHONE_CODECS : ProtocolHead
    {
        public short m_szCode_arraylen;
        public byte[] m_szCode;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackShort(m_szCode_arraylen);
            // Packed the same way as the phone number: count first, then the code bytes.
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

    /// <summary>
    /// Reply to a verification code: 0 when the phone is bound.
    /// </summary>
    public class CMD_BIND_PHONE_CODESC : ProtocolHead
    {
        public byte m_cResult;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_cResult);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_cResult = tpack.UnPackByte();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Asks to delete the player's character; the message has no body.
    /// </summary>
    public class CMD_DELETE_ROLECS : ProtocolHead
    {
        /// <summary>
        /// Same framing as the setting query: a header with an empty body.
        /// </summary>
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
