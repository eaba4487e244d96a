/*
 * Shop listing request and reply, both following one pattern: the body is packed at startIndex
 * plus ProtocolHead.Size, Len is set to body plus header, and the header is written at offset 0
 * last. The request carries one shop type byte. The reply echoes that byte and adds a 16-bit count
 * followed by that many 32-bit item ids.
 */
using System;

namespace CProto
{
    /// <summary>
    /// Asks for the commodities of shop m_bShopType.
    /// </summary>
    public class CMD_SHOP_LISTCS : ProtocolHead
    {
        public byte m_bShopType;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bShopType);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bShopType = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The item ids shop m_bShopType offers, in display order.
    /// </summary>
    public class CMD_SHOP_LISTSC : ProtocolHead
    {
        public byte m_bShopType;
        public short m_adwBaseID_arraylen;
        /// <summary>
        /// Starts empty rather than null, but Encode walks m_adwBaseID_arraylen entries, so the
        /// count must not exceed the array length.
        /// </summary>
        public uint[] m_adwBaseID = new uint[0];

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bShopType);
            tpack.PackShort(m_adwBaseID_arraylen);
            for (int i = 0; i < m_adwBaseID_arraylen; i++)
            {
                // Each id is cast to int for packing and back to uint on decode, keeping all 32
                // bits: 4000000000 goes out as -294967296 and comes back unchanged.
                tpack.PackInt((int)m_adwBaseID[i]);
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
            m_bShopType = tpack.UnPackByte();
            m_adwBaseID_arraylen = tpack.UnPackShort();
            // A zero count leaves an empty array; a negative count makes this allocation throw
            // OverflowException.
            m_adwBaseID = new uint[m_adwBaseID_arraylen];
            for (int i = 0; i < m_adwBaseID_arraylen; i++)
            {
                m_adwBaseID[i] = (uint)tpack.UnPackInt();
            }
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
