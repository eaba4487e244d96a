/*
 * Serializes the PVP map messages: a per-gang query and its reply, plus an imperial-map query that
 * adds nothing to EmptyBodyMsg and its reply. Each Encode packs the body ProtocolHead.Size bytes
 * past startIndex, sets Len from the body size, and only then writes the header at index 0. Each
 * Decode reads the body the same way, then the header, and returns the body size alone. The two
 * replies hand their map block to GangMaps or GangMapsNew. The cursor then moves on by the byte
 * count that block reports, so later fields follow it directly.
 */
using System;

namespace CProto
{
    /// <summary>
    /// Request for the PVP state of the world map as seen by one army group (gang).
    /// </summary>
    public class CMD_QUERY_PVP_MAP_INFOCS : ProtocolHead
    {
        /// <summary>
        /// Packed through an (int) cast, so an id of 3000000000 travels as -1294967296; the (uint)
        /// cast in Decode turns it back into 3000000000.
        /// </summary>
        public uint m_dwGangID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // Room for the header is left in front of the body because the header holds Len, which
            // is known only after packing.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwGangID);

            // Here buffersize becomes the body's byte count; three lines on it grows by
            // ProtocolHead.Size, so the caller gets the size of the whole message.
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            // The header is written last and at index 0 of the buffer, not at startIndex. Len is a
            // 16-bit field, so body plus header must stay below 65536 bytes.
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwGangID = (uint)tpack.UnPackInt();

            // Returns the body size only, while Encode hands back body plus header through
            // buffersize.
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Answer to CMD_QUERY_PVP_MAP_INFOCS: the guild territories, and for each map in the same order
    /// the result of its bidding.
    /// </summary>
    public class CMD_QUERY_PVP_MAP_INFOSC : ProtocolHead
    {
        public GangMaps m_stGangMaps = new GangMaps();
        public short m_abyBidResult_arraylen;
        public byte[] m_abyBidResult = new byte[0];

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // GangMaps writes at the current position with objSize as its room: the incoming
            // buffersize less that position. It sets objSize to the bytes it wrote, and
            // SetPointOffset steps over them, so the bid results follow right after.
            int pointSave = tpack.GetCurrentPosition();
            int objSize = buffersize - pointSave;
            m_stGangMaps.Encode(ref buffer, ref objSize, pointSave);
            tpack.SetPointOffset(objSize);
            // The count is sent from m_abyBidResult_arraylen, not from the array, and Decode reads
            // exactly that many bytes back, so the two must agree.
            tpack.PackShort(m_abyBidResult_arraylen);
            tpack.PackByteArray(ref m_abyBidResult);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            // A new GangMaps is built on every Decode. The value its Decode returns moves this
            // reader past the map block to the bid results.
            m_stGangMaps = new GangMaps();
            tpack.SetPointOffset(m_stGangMaps.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            m_abyBidResult_arraylen = tpack.UnPackShort();
            m_abyBidResult = tpack.UnPackByteArray(m_abyBidResult_arraylen);

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    public class CMD_QUERY_PVP_IMPERIAL_MAP_INFOCS : EmptyBodyMsg
    {
    }

    /// <summary>
    /// Answer to CMD_QUERY_PVP_IMPERIAL_MAP_INFOCS: the imperial maps and the guilds that hold them.
    /// </summary>
    public class CMD_QUERY_PVP_IMPERIAL_MAP_INFOSC : ProtocolHead
    {
        /// <summary>
        /// This reply uses GangMapsNew rather than the GangMaps of the per-gang reply, and no bid
        /// results follow it.
        /// </summary>
        public GangMapsNew m_stGangMaps = new GangMapsNew();

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            int pointSave = tpack.GetCurrentPosition();
            int objSize = buffersize - pointSave;
            // The same nested pattern as the per-gang reply: room in, bytes written out, cursor
            // advanced by them.
            m_stGangMaps.Encode(ref buffer, ref objSize, pointSave);
            tpack.SetPointOffset(objSize);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_stGangMaps = new GangMapsNew();
            // The decoded map block is the whole body, so objsize below measures just
            // GangMapsNew's bytes.
            tpack.SetPointOffset(m_stGangMaps.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
