/*
 * Two multi-player dungeon messages built on ProtocolHead. The first carries a short-counted array
 * of nested RoomInfo objects followed by a short-counted Int32 array. The second carries a fixed
 * pair of activity ID and dungeon index. Both use the header-then-body Encode and Decode sequence
 * shared by these protocol classes, and Decode always reads fields in exactly the order Encode
 * writes them.
 */
using System;
using CProto;
using Protocol;
using UnityEngine;
namespace CProto
{
    public class CMD_QUERY_GET_MULTYDUNGEON_ROOMLISTSC : ProtocolHead
    {
        public short m_RoomList_arraylen;
        /// <summary>
        /// Only the first m_RoomList_arraylen entries are encoded. The count must not exceed the
        /// array's length, and a null array is fine only when the count is zero.
        /// </summary>
        public CProto.RoomInfo[] m_RoomList;

        public short m_ItemList_arraylen;
        /// <summary>
        /// Follows the same count rule as the room list. Encoding writes the room list first and
        /// this array second, and that order is fixed.
        /// </summary>
        public Int32[] m_ItemList;

        public CMD_QUERY_GET_MULTYDUNGEON_ROOMLISTSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);

            tpack.PackShort(m_RoomList_arraylen);

            for (int i = 0; i < m_RoomList_arraylen; i++)
            {
                var subObj = m_RoomList[i];

                var pointSave = tpack.GetCurrentPosition();
                var restSize = buffersize - pointSave;
                // Each room writes itself directly into buffer at the saved position.
                // SetPointOffset then takes the size reported back through restSize before the
                // next room is written.
                subObj.Encode(ref buffer, ref restSize, pointSave);
                tpack.SetPointOffset(restSize);
            }

            tpack.PackShort(m_ItemList_arraylen);

            for (int i = 0; i < m_ItemList_arraylen; i++)
            {
                tpack.PackInt(m_ItemList[i]);
            }

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_RoomList_arraylen = tpack.UnPackShort();
            // A negative count read from the wire makes this allocation throw OverflowException.
            this.m_RoomList = new RoomInfo[m_RoomList_arraylen];


            for (int i = 0; i < m_RoomList_arraylen; i++)
            {
                var pointSave = tpack.GetCurrentPosition();

                var subObj = new CProto.RoomInfo();
                // Every room decodes from the current position up to the message's tailIndex. Its
                // return value moves tpack on before the next room is read.
                var parseposition = subObj.Decode(ref buffer, pointSave, tailIndex);
                tpack.SetPointOffset(parseposition);

                m_RoomList[i] = subObj;
            }


            m_ItemList_arraylen = tpack.UnPackShort();
            this.m_ItemList = new Int32[m_ItemList_arraylen];


            for (int i = 0; i < m_ItemList_arraylen; i++)
            {
                // The item count is read only after all rooms have been consumed, so a room that
                // reports a wrong size would shift this array.
                m_ItemList[i] = tpack.UnPackInt();
            }

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }


    public class CMD_CLOSE_MULTYDUNGEONCS : ProtocolHead
    {
        public uint m_ActivityID;
        public uint m_nDungeonIdx;

        public CMD_CLOSE_MULTYDUNGEONCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The unsigned IDs are packed through int casts and recovered by the matching uint
            // casts in Decode, so values above int.MaxValue survive the round trip.
            tpack.PackInt((int)m_ActivityID);
            tpack.PackInt((int)m_nDungeonIdx);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_ActivityID = (uint)tpack.UnPackInt();
            m_nDungeonIdx = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }
}
