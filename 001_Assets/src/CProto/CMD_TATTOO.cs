/*
 * Defines the tattoo and soul messages as ProtocolHead subclasses that write their own body fields
 * into a byte buffer and read them back. Every Encode packs the body after a gap the size of the
 * head, sets Len from the body size, then writes the head at index 0. Every Decode reads the body
 * from that same gap, recomputes Len, reads the head and returns only the body size. Nested
 * PackObj values are encoded and decoded in place, and the packer is moved on by the size each one
 * reports. No field is named on the wire, so Encode and Decode must keep the same field order.
 */
using System;

namespace CProto
{
    /// <summary>
    /// The souls caught so far, each with its slot, and the summoner now in use.
    /// </summary>
    public class CMD_TATTOO_SOUL_INFOSC : ProtocolHead
    {
        /// <summary>
        /// Packed before the soul count, so Decode must read it first; moving it would shift every
        /// later field.
        /// </summary>
        public byte m_bCatcher;
        /// <summary>
        /// Starts as an empty array rather than null. Encode reads only the first
        /// m_astSoul_arraylen entries, so the array must hold at least that many non-null PackObj
        /// values.
        /// </summary>
        public PackObj[] m_astSoul = new PackObj[0];
        /// <summary>
        /// This is the count written to the wire. Encode loops to it rather than to
        /// m_astSoul.Length, and Decode sizes a fresh array from it. A negative count read back
        /// makes the array allocation throw OverflowException.
        /// </summary>
        public short m_astSoul_arraylen;

        /// <summary>
        /// buffersize comes in as the buffer's capacity and goes out as head plus body length. The
        /// body is packed from startIndex + ProtocolHead.Size, which leaves room for the head.
        /// </summary>
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bCatcher);
            tpack.PackShort(m_astSoul_arraylen);
            for (int i = 0; i < m_astSoul_arraylen; i++)
            {
                // Each soul is encoded at the packer's current position and is given the space
                // left (capacity minus position). It reports the bytes it wrote through objSize,
                // and that count goes to SetPointOffset so the next soul is packed after it. For
                // example, capacity 100 at position 20 passes in 80; a soul that writes 9 bytes
                // sends back 9.
                int pointSave = tpack.GetCurrentPosition();
                int objSize = buffersize - pointSave;
                m_astSoul[i].Encode(ref buffer, ref objSize, pointSave);
                tpack.SetPointOffset(objSize);
            }
            // Here buffersize is the body length alone. A 10-byte body gives Len = 10 +
            // ProtocolHead.Size, and buffersize is then raised to the same total for the caller.
            // The total is cast to UInt16, so it must stay within 65535 to be stored intact.
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            // The head is written last because it carries Len, which is known only once the body
            // is packed. It goes at index 0, with the head size passed as its buffer length.
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            // Reading starts ProtocolHead.Size bytes past startIndex, which skips the head, and
            // must not go beyond tailIndex.
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bCatcher = tpack.UnPackByte();
            m_astSoul_arraylen = tpack.UnPackShort();
            // A fresh array replaces whatever the instance held, so a reused object never keeps
            // souls from an earlier message.
            m_astSoul = new PackObj[m_astSoul_arraylen];
            for (int i = 0; i < m_astSoul_arraylen; i++)
            {
                m_astSoul[i] = new PackObj();
                // Each PackObj decodes from the packer's current position and returns the bytes it
                // consumed. That count moves the packer on, so the next soul starts right after
                // it.
                tpack.SetPointOffset(m_astSoul[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            // objsize counts the body only. The head is read separately and is never part of the
            // return value.
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            // The head is read from index 0 after the body, in the same order that Encode uses.
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The whole body is one byte, m_bAll. CMD_TATTOO_DROP_SOULCS, CMD_TATTOO_CONVERTCS and
    /// CMD_TATTOO_UNLOCKCS share this body layout, differing only in the field name.
    /// </summary>
    public class CMD_TATTOO_CATCH_SOULCS : ProtocolHead
    {
        public byte m_bAll;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bAll);
            // After the single byte, buffersize holds just that body's length; it is then grown by
            // ProtocolHead.Size before the head is written.
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bAll = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// A summon's answer: result (0 for success), the summoner it passed to and the soul caught.
    /// </summary>
    public class CMD_TATTOO_CATCH_SOULSC : ProtocolHead
    {
        public byte m_bResult;
        public byte m_bCatcher;
        /// <summary>
        /// Initialised to an empty PackObj so that Encode never meets a null. Decode replaces it
        /// with a new instance before filling it.
        /// </summary>
        public PackObj m_stSoul = new PackObj();

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bResult);
            tpack.PackByte(m_bCatcher);
            {
                // The soul follows both one-byte fields, so it is encoded at the packer's current
                // position with the capacity left. Its reported size moves the packer on before
                // the body length is taken.
                int pointSave = tpack.GetCurrentPosition();
                int objSize = buffersize - pointSave;
                m_stSoul.Encode(ref buffer, ref objSize, pointSave);
                tpack.SetPointOffset(objSize);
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
            // The two bytes are read in the order they were packed. Swapping them would still
            // decode without error but would give each field the other's value.
            m_bResult = tpack.UnPackByte();
            m_bCatcher = tpack.UnPackByte();
            m_stSoul = new PackObj();
            // The soul's own Decode is bounded by the same tailIndex as the whole message. The
            // bytes it reports feed SetPointOffset so that GetSize includes them.
            tpack.SetPointOffset(m_stSoul.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The body is a single slot byte, m_bPos. CMD_TATTOO_DROP_SOULSC carries a field of the same
    /// name and type after its result byte.
    /// </summary>
    public class CMD_TATTOO_DROP_SOULCS : ProtocolHead
    {
        public byte m_bPos;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The slot is the only body field, so the body length is whatever this one byte packs
            // to.
            tpack.PackByte(m_bPos);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bPos = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// A soul taken into the tattoo bag: result (0 for success) and the soul slot emptied.
    /// </summary>
    public class CMD_TATTOO_DROP_SOULSC : ProtocolHead
    {
        /// <summary>
        /// The result is packed before the slot, so a reader takes the first body field as the
        /// result.
        /// </summary>
        public byte m_bResult;
        public byte m_bPos;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bResult);
            tpack.PackByte(m_bPos);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            // Read in the packed order: result first, then slot.
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bResult = tpack.UnPackByte();
            m_bPos = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Has no body fields. Encode packs nothing after the head gap, so Len and buffersize reduce to
    /// ProtocolHead.Size plus what GetSize reports for an empty body. Decode reads only the head.
    /// </summary>
    public class CMD_TATTOO_CONVERT_SOULSCS : ProtocolHead
    {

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
            // With nothing unpacked, the returned body size is whatever the unpacker reports for
            // an empty read.
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The body is one byte, m_bResult, with no other fields.
    /// </summary>
    public class CMD_TATTOO_CONVERT_SOULSSC : ProtocolHead
    {
        public byte m_bResult;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The single result byte is the whole body.
            tpack.PackByte(m_bResult);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bResult = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Like CMD_TATTOO_CONVERT_SOULSCS, it carries no body fields, so only the head is sent, with
    /// Len computed from an empty body.
    /// </summary>
    public class CMD_TATTOO_HIRE_CATCHERCS : ProtocolHead
    {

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

    /// <summary>
    /// The body is two bytes, m_bResult then m_bCatcher. CMD_TATTOO_CATCH_SOULSC starts with the
    /// same two fields before its soul.
    /// </summary>
    public class CMD_TATTOO_HIRE_CATCHERSC : ProtocolHead
    {
        public byte m_bResult;
        public byte m_bCatcher;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // Order is result then m_bCatcher; Decode reads them back in the same sequence.
            tpack.PackByte(m_bResult);
            tpack.PackByte(m_bCatcher);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bResult = tpack.UnPackByte();
            m_bCatcher = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The body is a single slot byte, m_bPos.
    /// </summary>
    public class CMD_TATTOO_CONVERTCS : ProtocolHead
    {
        public byte m_bPos;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bPos);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            // The one slot byte is the whole body, read from just past the head.
            m_bPos = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Moves a tattoo between two slots: both in the bag (role 0) or both worn by the role.
    /// </summary>
    public class CMD_TATTOO_MOVECS : ProtocolHead
    {
        public byte m_bSrcPos;
        public byte m_bDstPos;
        /// <summary>
        /// Packed as a signed int and cast back to uint on Decode, which reinterprets the bits in
        /// the default unchecked context. The full uint range therefore round-trips: 4294967295
        /// goes out as -1 and comes back as 4294967295.
        /// </summary>
        public uint m_dwRoleID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The source is packed before the destination, and the role follows both. Decode reads
            // them in that order.
            tpack.PackByte(m_bSrcPos);
            tpack.PackByte(m_bDstPos);
            tpack.PackInt((int)m_dwRoleID);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bSrcPos = tpack.UnPackByte();
            m_bDstPos = tpack.UnPackByte();
            // The cast restores the unsigned value that Encode reinterpreted as signed.
            m_dwRoleID = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Puts a bag tattoo on (m_bOn 1) or takes a worn one off (0); a position of 255 lets the server choose.
    /// </summary>
    public class CMD_TATTOO_WEARCS : ProtocolHead
    {
        public byte m_bOn;
        public byte m_bBagPos;
        public byte m_bWearPos;
        /// <summary>
        /// Sent as a signed int by the same bit-preserving cast used in CMD_TATTOO_MOVECS, so large
        /// role values survive the round trip.
        /// </summary>
        public uint m_dwRoleID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // Both positions are packed whatever m_bOn holds, so the body has the same size and
            // layout in both directions.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bOn);
            tpack.PackByte(m_bBagPos);
            tpack.PackByte(m_bWearPos);
            tpack.PackInt((int)m_dwRoleID);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bOn = tpack.UnPackByte();
            m_bBagPos = tpack.UnPackByte();
            m_bWearPos = tpack.UnPackByte();
            // The three bytes come before the role, so the int is read only after all of them.
            m_dwRoleID = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The body is a single slot byte, m_bPos, the same body layout as CMD_TATTOO_CONVERTCS.
    /// </summary>
    public class CMD_TATTOO_UNLOCKCS : ProtocolHead
    {
        public byte m_bPos;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bPos);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            // Only one byte is read, so the returned body size is the size of that field.
            m_bPos = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
