/*
 * Encodes and decodes destiny-stone data and the messages that query, place, remove, compound and
 * sell stones. The data nests three deep: a package holds astrolabes, and an astrolabe holds item
 * slots. Each level writes a short count, then encodes each child at the packer's current position
 * and uses the child's returned byte count to move on. The message classes put their body after
 * room kept for the protocol header and set Len from the body size; only then do they write the
 * header at the buffer's start. Decode reads the body first and returns its size without the
 * header. Each Encode and its Decode handle fields in the same order.
 */
using System;

namespace CProto
{
    /// <summary>
    /// One slot of an astrolabe: the stone's item id (0 for none), its attribute and the value it adds.
    /// </summary>
    public class DestinyStoneItemObj
    {
        public uint m_dwObjID;
        public ushort m_wAttr;
        public int m_wAttrAddValue;

        /// <summary>
        /// Packs the slot at startIndex. buffersize comes in as the space available and goes out as
        /// the bytes written, which the caller feeds to SetPointOffset.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            // The uint id is cast to int so it can be packed, and the round trip keeps every bit:
            // 4000000000 is written as -294967296 and read back as 4000000000.
            tpack.PackInt((int)m_dwObjID);
            // The attribute works the same way: 65535 is packed as the short -1 and comes back as
            // 65535 through the ushort cast in Decode.
            tpack.PackShort((short)m_wAttr);
            tpack.PackInt(m_wAttrAddValue);
            buffersize = tpack.GetSize();
        }

        /// <summary>
        /// Reads the three fields in the order Encode wrote them and returns the bytes consumed, so
        /// a parent can place its next child after this one.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_dwObjID = (uint)tpack.UnPackInt();
            m_wAttr = (ushort)tpack.UnPackShort();
            m_wAttrAddValue = tpack.UnPackInt();
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// One wheel of a role's destiny stones: its slots in order.
    /// </summary>
    public class DestinyStoneAstrolabe
    {
        /// <summary>
        /// Starts empty rather than null. With m_items_arraylen at 0, Encode writes only the count.
        /// </summary>
        public DestinyStoneItemObj[] m_items = new DestinyStoneItemObj[0];
        /// <summary>
        /// Drives both loops. When encoding it must not exceed m_items.Length, or m_items[i] throws
        /// IndexOutOfRangeException.
        /// </summary>
        public short m_items_arraylen;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackShort(m_items_arraylen);
            for (int i = 0; i < m_items_arraylen; i++)
            {
                int pointSave = tpack.GetCurrentPosition();
                // The child is told how much of the buffer is left after the cursor. Its Encode
                // overwrites objSize with what it wrote, and that count goes to SetPointOffset so
                // the next slot follows.
                int objSize = buffersize - pointSave;
                m_items[i].Encode(ref buffer, ref objSize, pointSave);
                tpack.SetPointOffset(objSize);
            }
            // buffersize is reused as the output: the astrolabe's total bytes, count plus all
            // slots, for the package to skip past.
            buffersize = tpack.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_items_arraylen = tpack.UnPackShort();
            // The count read from the buffer sizes the array directly: 0 gives an empty array and
            // a negative value makes the allocation throw. For a count of 3, three slots are
            // decoded back to back, each starting where the previous Decode stopped.
            m_items = new DestinyStoneItemObj[m_items_arraylen];
            for (int i = 0; i < m_items_arraylen; i++)
            {
                m_items[i] = new DestinyStoneItemObj();
                tpack.SetPointOffset(m_items[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// A role's destiny stones: one astrolabe per wheel type.
    /// </summary>
    public class DestinyStonePkg
    {
        /// <summary>
        /// One entry per wheel in packed order. No index is stored on the wire, so position in the
        /// array is the only link to a wheel.
        /// </summary>
        public DestinyStoneAstrolabe[] m_destinyStoneAstrolabe = new DestinyStoneAstrolabe[0];
        public short m_destinyStoneAstrolabe_arraylen;

        /// <summary>
        /// Same count-then-children layout as the astrolabe, one level up. Each astrolabe, with its
        /// own count and slots, is encoded in full before the next begins.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackShort(m_destinyStoneAstrolabe_arraylen);
            for (int i = 0; i < m_destinyStoneAstrolabe_arraylen; i++)
            {
                int pointSave = tpack.GetCurrentPosition();
                int objSize = buffersize - pointSave;
                m_destinyStoneAstrolabe[i].Encode(ref buffer, ref objSize, pointSave);
                tpack.SetPointOffset(objSize);
            }
            buffersize = tpack.GetSize();
        }

        /// <summary>
        /// Mirrors Encode. The returned size covers the count and every nested astrolabe and slot,
        /// and the info message passes it to SetPointOffset.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_destinyStoneAstrolabe_arraylen = tpack.UnPackShort();
            m_destinyStoneAstrolabe = new DestinyStoneAstrolabe[m_destinyStoneAstrolabe_arraylen];
            for (int i = 0; i < m_destinyStoneAstrolabe_arraylen; i++)
            {
                m_destinyStoneAstrolabe[i] = new DestinyStoneAstrolabe();
                tpack.SetPointOffset(m_destinyStoneAstrolabe[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// Carries one role's full destiny-stone state: the role id, then the whole nested package.
    /// </summary>
    public class CMD_DESTINY_STONE_INFOSC : ProtocolHead
    {
        public uint m_dwRoleID;
        /// <summary>
        /// Must be non-null when encoding. Decode replaces it with a fresh package rather than
        /// filling the old one.
        /// </summary>
        public DestinyStonePkg m_stDestinyStonePkg = new DestinyStonePkg();

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // The body starts ProtocolHead.Size bytes after startIndex, so the header can be
            // written in front of it once the body's size is known.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwRoleID);
            {
                int pointSave = tpack.GetCurrentPosition();
                int objSize = buffersize - pointSave;
                // The package is written in place at the cursor with the remaining space, and its
                // byte count moves the cursor past it, the same step the arrays use for each
                // element.
                m_stDestinyStonePkg.Encode(ref buffer, ref objSize, pointSave);
                tpack.SetPointOffset(objSize);
            }
            buffersize = tpack.GetSize();
            // Len is header plus body as a UInt16. buffersize is then raised by the same header
            // size, so the caller receives the whole message length.
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            // The header is written at index 0 with headOffsetIndex as its size. It comes last
            // because it holds Len.
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            // Body fields are read from after the header in Encode's order: role id, then the
            // package.
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwRoleID = (uint)tpack.UnPackInt();
            m_stDestinyStonePkg = new DestinyStonePkg();
            tpack.SetPointOffset(m_stDestinyStonePkg.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            // The header is read from index 0 up to ProtocolHead.Size after the body, and only the
            // body size is returned.
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Request body: role id, item id, then the astrolabe type and item position as one byte each,
    /// in that order.
    /// </summary>
    public class CMD_DESTINY_STONE_PLACECS : ProtocolHead
    {
        public uint m_dwRoleID;
        public uint m_dwItemID;
        public byte m_bDestinyStoneAstrolabeType;
        public byte m_bDestinyStoneItemPosition;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwRoleID);
            tpack.PackInt((int)m_dwItemID);
            // These are single bytes, so the type and the position each range from 0 to 255.
            tpack.PackByte(m_bDestinyStoneAstrolabeType);
            tpack.PackByte(m_bDestinyStoneItemPosition);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwRoleID = (uint)tpack.UnPackInt();
            m_dwItemID = (uint)tpack.UnPackInt();
            m_bDestinyStoneAstrolabeType = tpack.UnPackByte();
            m_bDestinyStoneItemPosition = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Reply body: a result byte first, then the same role, type and position fields as the
    /// request, followed by a full DestinyStoneItemObj.
    /// </summary>
    public class CMD_DESTINY_STONE_PLACESC : ProtocolHead
    {
        public byte m_bResult;
        public uint m_dwRoleID;
        public byte m_bDestinyStoneAstrolabeType;
        public byte m_bDestinyStoneItemPosition;
        /// <summary>
        /// Decode replaces this object. When encoding it must not be null, since its Encode is
        /// called unconditionally.
        /// </summary>
        public DestinyStoneItemObj m_bDestinyStoneItemObj = new DestinyStoneItemObj();

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bResult);
            tpack.PackInt((int)m_dwRoleID);
            tpack.PackByte(m_bDestinyStoneAstrolabeType);
            tpack.PackByte(m_bDestinyStoneItemPosition);
            {
                int pointSave = tpack.GetCurrentPosition();
                int objSize = buffersize - pointSave;
                // Encoded in place after the four leading fields. Its returned size advances the
                // cursor just as an array element's does.
                m_bDestinyStoneItemObj.Encode(ref buffer, ref objSize, pointSave);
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
            // The result byte is read first, ahead of the role id, matching Encode. Moving it on
            // one side alone would shift every field after it.
            m_bResult = tpack.UnPackByte();
            m_dwRoleID = (uint)tpack.UnPackInt();
            m_bDestinyStoneAstrolabeType = tpack.UnPackByte();
            m_bDestinyStoneItemPosition = tpack.UnPackByte();
            m_bDestinyStoneItemObj = new DestinyStoneItemObj();
            tpack.SetPointOffset(m_bDestinyStoneItemObj.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Request body: role id, then astrolabe type and position. Unlike placing, no item id is sent.
    /// </summary>
    public class CMD_DESTINY_STONE_REMOVECS : ProtocolHead
    {
        public uint m_dwRoleID;
        public byte m_bDestinyStoneAstrolabeType;
        public byte m_bDestinyStoneItemPosition;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwRoleID);
            tpack.PackByte(m_bDestinyStoneAstrolabeType);
            tpack.PackByte(m_bDestinyStoneItemPosition);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwRoleID = (uint)tpack.UnPackInt();
            m_bDestinyStoneAstrolabeType = tpack.UnPackByte();
            m_bDestinyStoneItemPosition = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Reply body mirrors the remove request with a result byte in front. Unlike the place reply,
    /// no item object is returned.
    /// </summary>
    public class CMD_DESTINY_STONE_REMOVESC : ProtocolHead
    {
        public byte m_bResult;
        public uint m_dwRoleID;
        public byte m_bDestinyStoneAstrolabeType;
        public byte m_bDestinyStoneItemPosition;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bResult);
            tpack.PackInt((int)m_dwRoleID);
            tpack.PackByte(m_bDestinyStoneAstrolabeType);
            tpack.PackByte(m_bDestinyStoneItemPosition);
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
            m_dwRoleID = (uint)tpack.UnPackInt();
            m_bDestinyStoneAstrolabeType = tpack.UnPackByte();
            m_bDestinyStoneItemPosition = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The request body is a single object id, packed through an int cast that keeps all 32 bits.
    /// </summary>
    public class CMD_DESTINY_STONE_COMPOUNDCS : ProtocolHead
    {
        public uint m_dwObjectID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwObjectID);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwObjectID = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The result byte is the whole body, so Len is that packed byte plus the header.
    /// </summary>
    public class CMD_DESTINY_STONE_COMPOUNDSC : ProtocolHead
    {
        public byte m_bResult;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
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
    /// Request body: item id, then count. Both are uint values carried through int casts that keep
    /// all 32 bits.
    /// </summary>
    public class CMD_DESTINY_STONE_SELLCS : ProtocolHead
    {
        public uint m_dwItemID;
        public uint m_dwCounts;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwItemID);
            tpack.PackInt((int)m_dwCounts);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwItemID = (uint)tpack.UnPackInt();
            m_dwCounts = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Reply body: the result byte, then a count packed the same way as the request's.
    /// </summary>
    public class CMD_DESTINY_STONE_SELLSC : ProtocolHead
    {
        public byte m_bResult;
        public uint m_dwCounts;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bResult);
            tpack.PackInt((int)m_dwCounts);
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
            m_dwCounts = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
