/*
 * Encodes and decodes a container object with the gems set into it. PackObj writes its fixed
 * fields, a gem count, then each MosaicItemObj at the outer buffer's current position; each gem's
 * reported byte count moves that position on, so gems lie back to back.
 */
using System;

namespace CProto
{
    /// <summary>
    /// A gem set into a piece of equipment; an object ID of 0 marks an empty slot.
    /// </summary>
    public class MosaicItemObj
    {
        public uint m_dwObjID;
        public uint m_dwBaseID;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackInt((int)m_dwObjID);
            tpack.PackInt((int)m_dwBaseID);
            buffersize = tpack.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_dwObjID = (uint)tpack.UnPackInt();
            m_dwBaseID = (uint)tpack.UnPackInt();
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// One object of a container: its item ID, slot, count (items) or forge level (equipment),
    /// the time limit of timed items and the gems of equipment.
    /// </summary>
    public class PackObj
    {
        public uint m_dwBaseID;
        public byte m_bPos;
        public byte m_bNum;
        public int m_nTimeFlag;
        public int m_nStartTime;
        public int m_nAllTime;
        /// <summary>
        /// Encode loops on m_stMosaicItems_arraylen, not on this array's length, so the count must
        /// be set to match and may not exceed the array's length.
        /// </summary>
        public MosaicItemObj[] m_stMosaicItems = new MosaicItemObj[0];
        public short m_stMosaicItems_arraylen;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackInt((int)m_dwBaseID);
            tpack.PackByte(m_bPos);
            tpack.PackByte(m_bNum);
            tpack.PackInt(m_nTimeFlag);
            tpack.PackInt(m_nStartTime);
            tpack.PackInt(m_nAllTime);
            tpack.PackShort(m_stMosaicItems_arraylen);
            for (int i = 0; i < m_stMosaicItems_arraylen; i++)
            {
                // The gem is given the room left past the current position as its size; on return
                // objSize holds the bytes it wrote, and SetPointOffset moves the outer position by
                // that amount.
                int pointSave = tpack.GetCurrentPosition();
                int objSize = buffersize - pointSave;
                m_stMosaicItems[i].Encode(ref buffer, ref objSize, pointSave);
                tpack.SetPointOffset(objSize);
            }
            buffersize = tpack.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_dwBaseID = (uint)tpack.UnPackInt();
            m_bPos = tpack.UnPackByte();
            m_bNum = tpack.UnPackByte();
            m_nTimeFlag = tpack.UnPackInt();
            m_nStartTime = tpack.UnPackInt();
            m_nAllTime = tpack.UnPackInt();
            m_stMosaicItems_arraylen = tpack.UnPackShort();
            // Decode replaces the array with a fresh one of the read count, so a count of 0 leaves
            // an empty array rather than any old gems.
            m_stMosaicItems = new MosaicItemObj[m_stMosaicItems_arraylen];
            for (int i = 0; i < m_stMosaicItems_arraylen; i++)
            {
                m_stMosaicItems[i] = new MosaicItemObj();
                // Each gem decodes from the outer current position against the same tail, and the
                // size it returns advances the outer reader to the next gem.
                tpack.SetPointOffset(m_stMosaicItems[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            return tpack.GetSize();
        }
    }
}
