/*
 * Room messages for multi-player dungeon activities, covering creating, joining, leaving, deleting
 * and updating rooms, starting the dungeon and kicking a player. Each class derives from
 * ProtocolHead. Encode packs the fields after the header space, sets Len and the caller's
 * buffersize to body plus header, and then calls the base Encode. Decode reads the same fields in
 * the same order and returns the body size alone. Unsigned IDs travel as int through unchecked
 * casts. RoomInfo is written inline through its own Encode and Decode, and the one array is
 * preceded by a short count.
 */
using System;
using UnityEngine;

namespace CProto
{
    /// <summary>
    /// The body is a single uint room ID, so the whole packed body is one PackInt.
    /// </summary>
    public class CMD_ACTIVITY_DELETE_ROOMSC : ProtocolHead
    {
        //房间ID
        public uint m_RoomID;

        public CMD_ACTIVITY_DELETE_ROOMSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // A room ID of 4000000000 goes out as -294967296, and the uint cast in Decode gives
            // 4000000000 back.
            tpack.PackInt((int)m_RoomID);

            buffersize = tpack.GetSize();
            // Len is set before the base Encode runs, so it already holds its final value at that
            // point. Any total above 65535 wraps in the UInt16 cast.
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            // buffersize is reported back with the header included, while Decode's return value
            // excludes the header.
            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            // This is the only read before GetSize, so objsize is exactly the width of one packed
            // int.
            m_RoomID = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            // The base reads the header from offset 0, using headOffsetIndex as its end bound,
            // after Len has been recomputed from the body.
            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// Carries a dungeon index followed by a short-counted list of uint room IDs. The count
    /// precedes the IDs on the wire and bounds the loops in both methods.
    /// </summary>
    public class CMD_ACTIVITY_DELETE_TIMEOUT_ROOMSC : ProtocolHead
    {
        //多人副本
        public uint m_nDungeonIdx;

        public short m_RoomID_arraylen;
        /// <summary>
        /// Encode sends only the first m_RoomID_arraylen entries, so the count must not exceed this
        /// array's length. With a count of zero the array may be null.
        /// </summary>
        public uint[] m_RoomID;

        public CMD_ACTIVITY_DELETE_TIMEOUT_ROOMSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_nDungeonIdx);
            // The count goes out as a short, so lists longer than 32767 IDs cannot be described by
            // this field.
            tpack.PackShort(m_RoomID_arraylen);

            for (int i = 0; i < m_RoomID_arraylen; i++)
            {
                // Each ID is reinterpreted as int; for example, 3000000000 is sent as -1294967296
                // and restored by the uint cast in Decode.
                tpack.PackInt((int)m_RoomID[i]);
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

            m_nDungeonIdx = (uint)tpack.UnPackInt();
            m_RoomID_arraylen = tpack.UnPackShort();
            // A negative count from the wire makes this allocation throw OverflowException before
            // any ID is read. A count of zero yields an empty array, and the loop below then does
            // nothing.
            m_RoomID = new uint[m_RoomID_arraylen];

            for (int i = 0; i < m_RoomID_arraylen; i++)
            {
                m_RoomID[i] = (uint)tpack.UnPackInt();
            }

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// The whole body is one inline RoomInfo, with no scalar fields before it, so the nested object
    /// starts right at the body start.
    /// </summary>
    public class CMD_ACTIVITY_ADD_ROOMSC : ProtocolHead
    {
        //房间信息
        public CProto.RoomInfo m_RoomInfo;

        public CMD_ACTIVITY_ADD_ROOMSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);

            {
                // RoomInfo writes itself directly into buffer at the saved position, limited by
                // buffersize minus that position. The size it hands back through restSize then
                // moves tpack past those bytes.
                var pointSave = tpack.GetCurrentPosition();
                var restSize = buffersize - pointSave;
                m_RoomInfo.Encode(ref buffer, ref restSize, pointSave);
                tpack.SetPointOffset(restSize);
            }

            // GetSize covers the nested bytes only because of the SetPointOffset call just above.
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            // A new RoomInfo is created on each Decode rather than reusing an earlier instance.
            m_RoomInfo = new CProto.RoomInfo();

            {
                var pointSave = tpack.GetCurrentPosition();
                // RoomInfo parses from the current position up to tailIndex, and its return value
                // advances tpack so that GetSize includes it.
                var parseposition = m_RoomInfo.Decode(ref buffer, pointSave, tailIndex);
                tpack.SetPointOffset(parseposition);
            }

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// The body is the activity ID followed by the dungeon index, both unsigned and sent through
    /// int casts. The close message in the dungeon file uses the same layout.
    /// </summary>
    public class CMD_ACTIVITY_CREATE_ROOMCS : ProtocolHead
    {
        //活动ID
        public uint m_ActivityID;
        //多人副本
        public uint m_nDungeonIdx;

        public CMD_ACTIVITY_CREATE_ROOMCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_ActivityID);
            // The order activity-then-dungeon must match the two reads in Decode.
            tpack.PackInt((int)m_nDungeonIdx);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_ActivityID = (uint)tpack.UnPackInt();
            m_nDungeonIdx = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// The result byte is packed before the room ID, so Decode must read one byte and then one int
    /// in that order.
    /// </summary>
    public class CMD_ACTIVITY_CREATE_ROOMSC : ProtocolHead
    {
        //创建房间结果：0失败1成功
        public byte m_createResult;
        //房间ID
        public uint m_RoomID;

        public CMD_ACTIVITY_CREATE_ROOMSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The result is raw; Decode does not check it, so any byte value passes through.
            tpack.PackByte(m_createResult);
            tpack.PackInt((int)m_RoomID);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_createResult = tpack.UnPackByte();
            m_RoomID = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// Puts the room ID ahead of the inline RoomInfo, so the nested object starts after that int
    /// rather than at the body start as in the add-room message.
    /// </summary>
    public class CMD_ACTIVITY_UPDATE_ROOMSC : ProtocolHead
    {
        //房间ID
        public uint m_RoomID;
        //房间信息
        public CProto.RoomInfo m_RoomInfo;

        public CMD_ACTIVITY_UPDATE_ROOMSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_RoomID);

            {
                // The saved position already lies past the room ID, so the limit given to RoomInfo
                // shrinks by that int.
                var pointSave = tpack.GetCurrentPosition();
                var restSize = buffersize - pointSave;
                m_RoomInfo.Encode(ref buffer, ref restSize, pointSave);
                tpack.SetPointOffset(restSize);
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

            m_RoomID = (uint)tpack.UnPackInt();

            // A fresh RoomInfo replaces any previous one before the nested decode runs.
            m_RoomInfo = new CProto.RoomInfo();

            {
                var pointSave = tpack.GetCurrentPosition();
                var parseposition = m_RoomInfo.Decode(ref buffer, pointSave, tailIndex);
                // Passing the nested return value on keeps objsize covering both the room ID and
                // the RoomInfo bytes.
                tpack.SetPointOffset(parseposition);
            }

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// Three uint IDs in a fixed order: activity, dungeon index, room. The leave and start-dungeon
    /// messages below use the identical layout, so their bodies cannot be told apart without the
    /// header.
    /// </summary>
    public class CMD_ACTIVITY_JOIN_ROOMCS : ProtocolHead
    {
        //活动ID
        public uint m_ActivityID;
        //多人副本
        public uint m_nDungeonIdx;
        //房间ID
        public uint m_RoomID;

        public CMD_ACTIVITY_JOIN_ROOMCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_ActivityID);
            tpack.PackInt((int)m_nDungeonIdx);
            // The room ID goes last; reordering these three calls would need the same change in
            // Decode.
            tpack.PackInt((int)m_RoomID);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_ActivityID = (uint)tpack.UnPackInt();
            m_nDungeonIdx = (uint)tpack.UnPackInt();
            m_RoomID = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// Same result-then-room-ID layout as the create-room result message above.
    /// </summary>
    public class CMD_ACTIVITY_JOIN_ROOMSC : ProtocolHead
    {
        //加入房间结果：0失败1成功
        public byte m_JoinResult;
        //房间ID
        public uint m_RoomID;

        public CMD_ACTIVITY_JOIN_ROOMSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The result is written as a single byte ahead of the room ID.
            tpack.PackByte(m_JoinResult);
            tpack.PackInt((int)m_RoomID);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_JoinResult = tpack.UnPackByte();
            m_RoomID = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// Same three-ID body as the join message, in the same order.
    /// </summary>
    public class CMD_ACTIVITY_LEAVE_ROOMCS : ProtocolHead
    {
        //活动ID
        public uint m_ActivityID;
        //多人副本
        public uint m_nDungeonIdx;
        //房间ID
        public uint m_RoomID;

        public CMD_ACTIVITY_LEAVE_ROOMCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_ActivityID);
            tpack.PackInt((int)m_nDungeonIdx);
            tpack.PackInt((int)m_RoomID);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_ActivityID = (uint)tpack.UnPackInt();
            m_nDungeonIdx = (uint)tpack.UnPackInt();
            m_RoomID = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// A single result byte is the whole body, so objsize here is the width of one packed byte.
    /// </summary>
    public class CMD_ACTIVITY_LEAVE_ROOMSC : ProtocolHead
    {
        //离开房间结果：0失败1成功
        public byte m_LeaveResult;

        public CMD_ACTIVITY_LEAVE_ROOMSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_LeaveResult);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_LeaveResult = tpack.UnPackByte();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// Same three-ID body as the join and leave messages.
    /// </summary>
    public class CMD_ACTIVITY_START_DUNGEONCS : ProtocolHead
    {
        //活动ID
        public uint m_ActivityID;
        //多人副本
        public uint m_nDungeonIdx;
        //房间ID
        public uint m_RoomID;

        public CMD_ACTIVITY_START_DUNGEONCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_ActivityID);
            tpack.PackInt((int)m_nDungeonIdx);
            tpack.PackInt((int)m_RoomID);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_ActivityID = (uint)tpack.UnPackInt();
            m_nDungeonIdx = (uint)tpack.UnPackInt();
            m_RoomID = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// The result byte comes first and the room ID second, matching the create and join result
    /// messages.
    /// </summary>
    public class CMD_ACTIVITY_START_DUNGEONSC : ProtocolHead
    {
        //开始副本结果：0失败1成功
        public byte m_startResult;
        //房间ID
        public uint m_RoomID;

        public CMD_ACTIVITY_START_DUNGEONSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_startResult);
            tpack.PackInt((int)m_RoomID);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_startResult = tpack.UnPackByte();
            m_RoomID = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// Extends the three-ID layout with a player index as a fourth uint. A decoder for the three-ID
    /// messages would stop before reaching it.
    /// </summary>
    public class CMD_ACTIVITY_KICK_PLAYERCS : ProtocolHead
    {
        //活动ID
        public uint m_ActivityID;
        //多人副本
        public uint m_nDungeonIdx;
        //房间ID
        public uint m_RoomID;
        //玩家编号
        public uint m_PlayerIndex;

        public CMD_ACTIVITY_KICK_PLAYERCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_ActivityID);
            tpack.PackInt((int)m_nDungeonIdx);
            tpack.PackInt((int)m_RoomID);
            // The player index is last on the wire and is cast to int like the other IDs.
            tpack.PackInt((int)m_PlayerIndex);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_ActivityID = (uint)tpack.UnPackInt();
            m_nDungeonIdx = (uint)tpack.UnPackInt();
            m_RoomID = (uint)tpack.UnPackInt();
            // Read fourth, after the room ID, in the same order that Encode packs it.
            m_PlayerIndex = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            // Returns the body size only, while Len holds the header-inclusive total.
            return objsize;
        }
    }
}
