/*
 * Request and reply messages for the prize wheels and the tavern card draw. Each class pairs an
 * Encode with a Decode that reads the same fields in the same order, since the wire holds no field
 * names. Encode packs the body at startIndex plus ProtocolHead.Size first so its size is known,
 * sets Len to body plus header, then has the base class write the header at index 0 and hands the
 * full size back through buffersize. Decode unpacks the body from startIndex plus
 * ProtocolHead.Size up to tailIndex, sets Len the same way, reads the header from index 0 and
 * returns the body size only. Variable parts go out as a short count followed by that many
 * elements.
 */
using System;

namespace CProto
{
    /// <summary>
    /// Asks for the prize wheels.
    /// </summary>
    public class CMD_LOTTERY_INFOCS : ProtocolHead
    {
        /// <summary>
        /// The request carries no data but this one byte. It is packed and unpacked, and nothing
        /// here gives it a meaning.
        /// </summary>
        public byte m_bPlaceholder;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // The packer starts ProtocolHead.Size bytes in so the header can be written in front
            // of the body afterwards. On entry, buffersize is the capacity given to the packer.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bPlaceholder);

            // From here buffersize holds the body size, and after the header size is added below
            // it is the full message size returned to the caller. Len is 16 bits wide, so body
            // plus header must stay within 65535 for the cast to keep the real length.
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            // The header is encoded last, at index 0 rather than at startIndex, once Len is known.
            // headOffsetIndex passes the header size in as its extent.
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            // Reading begins past the header and may not go beyond tailIndex. GetSize below then
            // counts only the body bytes consumed.
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bPlaceholder = tpack.UnPackByte();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            // The header is read from index 0 after the body. The value returned excludes
            // ProtocolHead.Size.
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The prizes of all four wheels (TreasureItem.m_dwTreasureType 1 to 4), the crystal cost of
    /// one spin per wheel and the item ids of the hero and dragon keys.
    /// </summary>
    public class CMD_LOTTERY_INFOSC : ProtocolHead
    {
        /// <summary>
        /// Encode writes this count and then loops over it, not over m_astTreasure.Length. It must
        /// therefore be set by hand and must not exceed the array length.
        /// </summary>
        public short m_astTreasure_arraylen;
        public TreasureItem[] m_astTreasure = new TreasureItem[0];
        /// <summary>
        /// Works like the prize count: it decides how many costs are packed, so it must match the
        /// filled part of m_adwGoldPerTime.
        /// </summary>
        public short m_adwGoldPerTime_arraylen;
        public uint[] m_adwGoldPerTime = new uint[0];
        public uint m_dwHeroKeyID;
        public uint m_dwDragonKeyID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackShort(m_astTreasure_arraylen);
            for (int i = 0; i < m_astTreasure_arraylen; i++)
            {
                // Each TreasureItem is encoded in place at the packer's position, with the bytes
                // left in the buffer as its capacity. Its Encode puts the bytes it wrote into
                // left, and SetPointOffset moves the packer past them so the cost list follows
                // directly.
                int currentPosition = tpack.GetCurrentPosition();
                int left = buffersize - currentPosition;
                m_astTreasure[i].Encode(ref buffer, ref left, currentPosition);
                tpack.SetPointOffset(left);
            }
            tpack.PackShort(m_adwGoldPerTime_arraylen);
            for (int i = 0; i < m_adwGoldPerTime_arraylen; i++)
            {
                // A uint is cast to int for packing. In the default unchecked context the bits are
                // kept, so 4294967295 goes out as -1 and the cast back in Decode restores
                // 4294967295.
                tpack.PackInt((int)m_adwGoldPerTime[i]);
            }
            tpack.PackInt((int)m_dwHeroKeyID);
            tpack.PackInt((int)m_dwDragonKeyID);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_astTreasure_arraylen = tpack.UnPackShort();
            // The array is sized from the received count. A zero count gives an empty array and
            // skips the loop, and a negative count makes the allocation throw.
            m_astTreasure = new TreasureItem[m_astTreasure_arraylen];
            for (int i = 0; i < m_astTreasure_arraylen; i++)
            {
                m_astTreasure[i] = new TreasureItem();
                // Each item decodes from the current position and returns the bytes it consumed.
                // Adding them keeps the packer aligned for the cost count that follows.
                tpack.SetPointOffset(m_astTreasure[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            m_adwGoldPerTime_arraylen = tpack.UnPackShort();
            m_adwGoldPerTime = new uint[m_adwGoldPerTime_arraylen];
            for (int i = 0; i < m_adwGoldPerTime_arraylen; i++)
            {
                m_adwGoldPerTime[i] = (uint)tpack.UnPackInt();
            }
            // The two key ids come after both lists. Their offset depends on every prize having
            // reported its size correctly.
            m_dwHeroKeyID = (uint)tpack.UnPackInt();
            m_dwDragonKeyID = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Spins a wheel.
    /// </summary>
    public class CMD_LOTTERY_HUNTCS : ProtocolHead
    {
        public uint m_dwType;
        public uint m_dwTimes;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The body is two ints in this order, wheel type then number of spins, and Decode
            // reads them back the same way.
            tpack.PackInt((int)m_dwType);
            tpack.PackInt((int)m_dwTimes);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwType = (uint)tpack.UnPackInt();
            m_dwTimes = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Result of a spin (0: success) and the prize won.
    /// </summary>
    public class CMD_LOTTERY_HUNTSC : ProtocolHead
    {
        public uint m_dwResult;
        public uint m_dwItemId;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The result comes before the item id, so a reader must take both in that order even
            // when the result is not success.
            tpack.PackInt((int)m_dwResult);
            tpack.PackInt((int)m_dwItemId);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwResult = (uint)tpack.UnPackInt();
            m_dwItemId = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Asks for the tavern state.
    /// </summary>
    public class CMD_TAVERN_INFOCS : ProtocolHead
    {
        public byte m_bPlaceholder;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bPlaceholder);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bPlaceholder = tpack.UnPackByte();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Free draws left today and the seconds until the next free draw.
    /// </summary>
    public class CMD_TAVERN_INFOSC : ProtocolHead
    {
        public uint m_dwFreeCount;
        public uint m_dwFreeCD;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The body is two ints: the free draws left first, then the seconds until the next
            // free draw.
            tpack.PackInt((int)m_dwFreeCount);
            tpack.PackInt((int)m_dwFreeCD);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwFreeCount = (uint)tpack.UnPackInt();
            m_dwFreeCD = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Draws a card: play type 0 free, 1 and 2 paid, tenfold stake or not.
    /// </summary>
    public class CMD_TAVERN_OPEN_CARDCS : ProtocolHead
    {
        public uint m_dwType;
        public byte m_bTenfold;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The body is an int followed by a single byte, so Decode must read the type as an int
            // before taking the tenfold flag byte.
            tpack.PackInt((int)m_dwType);
            tpack.PackByte(m_bTenfold);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwType = (uint)tpack.UnPackInt();
            m_bTenfold = tpack.UnPackByte();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The token reward of the drawn card and those of the cards not drawn.
    /// </summary>
    public class CMD_TAVERN_OPEN_CARDSC : ProtocolHead
    {
        public uint m_dwGetCard;
        public short m_adwMissCard_arraylen;
        public uint[] m_adwMissCard = new uint[0];

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The drawn card's reward goes first, before the count, so it is present even when no
            // missed cards follow.
            tpack.PackInt((int)m_dwGetCard);
            tpack.PackShort(m_adwMissCard_arraylen);
            // The short count is written, then that many ints. With three missed cards the body is
            // the drawn reward, the count 3 and three ints, and Decode rebuilds an array of
            // exactly three.
            for (int i = 0; i < m_adwMissCard_arraylen; i++)
            {
                tpack.PackInt((int)m_adwMissCard[i]);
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
            m_dwGetCard = (uint)tpack.UnPackInt();
            m_adwMissCard_arraylen = tpack.UnPackShort();
            m_adwMissCard = new uint[m_adwMissCard_arraylen];
            for (int i = 0; i < m_adwMissCard_arraylen; i++)
            {
                m_adwMissCard[i] = (uint)tpack.UnPackInt();
            }

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
