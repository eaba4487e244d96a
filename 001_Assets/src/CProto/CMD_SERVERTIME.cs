/*
 * Message classes for time sync, VIP hiding, the notice board and guild lookup, each turning its
 * fields into bytes behind a protocol header and reading them back. Each message with a body packs
 * it starting ProtocolHead.Size bytes past startIndex. It then sets Len to body plus header and
 * turns buffersize from the room given into the total bytes written. Last, ProtocolHead.Encode
 * writes the header at offset 0. Decode mirrors this and returns the body size alone. ActTimeInfo
 * and GangInfo are headerless records that a parent message packs inline, handing the bytes they
 * used back to its own packer.
 */
using System;

namespace CProto
{
    /// <summary>
    /// Request for the server's time of day; the message has no body.
    /// </summary>
    public class CMD_SYNC_ACTIVITY_TIMECS : ProtocolHead
    {
        /// <summary>
        /// No body is packed, so the incoming buffersize and startIndex go unused. Len and
        /// buffersize both end at ProtocolHead.Size, and only the header is written, at offset 0.
        /// </summary>
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Len = (UInt16)ProtocolHead.Size;
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        /// <summary>
        /// Returns 0 because the body is empty. Len is set to the header size alone before the
        /// header is read from offset 0.
        /// </summary>
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Len = (UInt16)ProtocolHead.Size;
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return 0;
        }
    }

    /// <summary>
    /// The server's time of day in seconds since midnight.
    /// </summary>
    public class CMD_SYNC_ACTIVITY_TIMESC : ProtocolHead
    {
        /// <summary>
        /// Sent as a signed 32-bit int and cast back to uint on decode, so all 32 bits survive the
        /// round trip.
        /// </summary>
        public uint m_dwTimeStamp;

        /// <summary>
        /// buffersize enters as the room the packer may use and leaves as the whole message length.
        /// If the packer reported a 4-byte body and ProtocolHead.Size were 8, Len and buffersize
        /// would both become 12.
        /// </summary>
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // The body starts ProtocolHead.Size bytes past startIndex, leaving room in front for
            // the header.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwTimeStamp);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            // The header is written after the body because only then is Len known. It goes at
            // offset 0 with the header size as its length, so header and body sit side by side
            // when startIndex is 0.
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        /// <summary>
        /// The returned count covers the body only, so it is ProtocolHead.Size smaller than the Len
        /// set here.
        /// </summary>
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwTimeStamp = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Request for the time left of every activity; the message has no body.
    /// </summary>
    public class CMD_SYNC_ACTIVITY_REST_TIMECS : CMD_SYNC_ACTIVITY_TIMECS
    {
    }

    /// <summary>
    /// One activity and its seconds left.
    /// </summary>
    public class ActTimeInfo
    {
        /// <summary>
        /// Both fields go out as signed 32-bit ints, id first, and come back through uint casts
        /// that keep all their bits.
        /// </summary>
        public uint m_ActID;
        public uint m_dwRestTime;

        /// <summary>
        /// Packs at startIndex itself with no header. On entry buffersize is the room left in the
        /// buffer; on return it holds the bytes this record used, which the parent passes on to its
        /// own packer.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackInt((int)m_ActID);
            tpack.PackInt((int)m_dwRestTime);
            buffersize = tpack.GetSize();
        }

        /// <summary>
        /// Reads the id and then the seconds left, in the order Encode wrote them, and returns the
        /// bytes consumed so the parent can move past this record.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_ActID = (uint)tpack.UnPackInt();
            m_dwRestTime = (uint)tpack.UnPackInt();
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// Reply listing activities with their seconds left: a 16-bit count, then that many ActTimeInfo
    /// records packed back to back behind the header.
    /// </summary>
    public class CMD_SYNC_ACTIVITY_REST_TIMESC : ProtocolHead
    {
        /// <summary>
        /// This count, not m_astActIdList.Length, drives the Encode loop, so the array needs at
        /// least this many entries. The array has no initializer and stays null until Decode or the
        /// caller sets it; a count of 0 never touches it.
        /// </summary>
        public short m_astActIdList_arraylen;
        public ActTimeInfo[] m_astActIdList;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The count goes first so Decode knows how many records follow before reading any of
            // them.
            tpack.PackShort(m_astActIdList_arraylen);
            for (int i = 0; i < m_astActIdList_arraylen; i++)
            {
                // Each record packs at the current position with the room left in the buffer. The
                // same variable comes back holding the bytes written, and SetPointOffset moves the
                // outer packer past them. With two records of 8 bytes each, it would move by 8
                // twice.
                int currentPosition = tpack.GetCurrentPosition();
                int left = buffersize - currentPosition;
                m_astActIdList[i].Encode(ref buffer, ref left, currentPosition);
                tpack.SetPointOffset(left);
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
            // A count of 0 gives an empty array and no records are read. A negative count makes
            // the allocation below throw OverflowException.
            m_astActIdList_arraylen = tpack.UnPackShort();
            m_astActIdList = new ActTimeInfo[m_astActIdList_arraylen];
            for (int i = 0; i < m_astActIdList_arraylen; i++)
            {
                ActTimeInfo info = new ActTimeInfo();
                // Each record decodes from the packer's current position up to tailIndex. The byte
                // count it returns advances the outer packer before the next record is read.
                tpack.SetPointOffset(info.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
                m_astActIdList[i] = info;
            }

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Asks the server to hide (1) or show (0) the player's VIP status.
    /// </summary>
    public class CMD_HIDE_VIPCS : ProtocolHead
    {
        /// <summary>
        /// Travels as a full 32-bit int rather than a byte, and any value is sent unchanged, not
        /// only 0 or 1.
        /// </summary>
        public uint m_bHide;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // One int is the whole body, placed after the header room as in the other single-field
            // messages.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_bHide);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            // Reads the single int back and casts it to uint, keeping all its bits.
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bHide = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The player's VIP hide flag as the server keeps it.
    /// </summary>
    public class CMD_HIDE_VIP_STATUSSC : ProtocolHead
    {
        /// <summary>
        /// Carried as a 32-bit int like the request's flag, so the request and this status message
        /// have the same body layout.
        /// </summary>
        public uint m_bHideStatus;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_bHideStatus);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            // The body is this one int; objsize counts only it, not the header.
            m_bHideStatus = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// One notice of the notice board: its id and its text.
    /// </summary>
    public class CMD_BULLETIN_BOARD_INFOSC : ProtocolHead
    {
        public int m_messageId;
        /// <summary>
        /// The length field is packed from this value, not from m_szMessage.Length, so the two must
        /// agree for Decode to read the same text back.
        /// </summary>
        public short m_szMessage_arraylen;
        public byte[] m_szMessage;

        /// <summary>
        /// Body order is the id, then the 16-bit text length, then the bytes of m_szMessage.
        /// </summary>
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt(m_messageId);
            tpack.PackShort(m_szMessage_arraylen);
            tpack.PackByteArray(ref m_szMessage);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            // Fields are read in the order Encode wrote them: the id, then the length, then the
            // text.
            m_messageId = tpack.UnPackInt();
            m_szMessage_arraylen = tpack.UnPackShort();
            // Reads exactly as many bytes as the length just read.
            m_szMessage = tpack.UnPackByteArray(m_szMessage_arraylen);

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Takes one notice off the board by id.
    /// </summary>
    public class CMD_STOP_BULLETIN_BOARDSC : ProtocolHead
    {
        /// <summary>
        /// The whole body is this id, packed as one 32-bit int.
        /// </summary>
        public int m_messageId;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt(m_messageId);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_messageId = tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// A guild as shown in chat.
    /// </summary>
    public class GangInfo
    {
        public uint m_dwGangId;
        public uint m_dwReputation;
        /// <summary>
        /// Each name travels as a 16-bit length followed by its bytes. The length is packed from
        /// this field, so it must equal the byte count of the array after it;
        /// m_szLeaderName_arraylen plays the same part for the leader's name.
        /// </summary>
        public short m_szGangName_arraylen;
        public byte[] m_szGangName;
        public uint m_dwFlagId;
        public uint m_dwFlagColor;
        public uint m_dwLvl;
        public short m_szLeaderName_arraylen;
        public byte[] m_szLeaderName;
        public uint m_dwRoleCnt;
        public uint m_dwAreaCnt;

        /// <summary>
        /// Packs all eleven fields in declaration order with no header. buffersize enters as the
        /// room left and leaves as the bytes used, which the parent message adds to its own packer.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            // The uint fields are cast to int for packing and back to uint on decode, keeping all
            // 32 bits.
            tpack.PackInt((int)m_dwGangId);
            tpack.PackInt((int)m_dwReputation);
            tpack.PackShort(m_szGangName_arraylen);
            tpack.PackByteArray(ref m_szGangName);
            tpack.PackInt((int)m_dwFlagId);
            tpack.PackInt((int)m_dwFlagColor);
            tpack.PackInt((int)m_dwLvl);
            tpack.PackShort(m_szLeaderName_arraylen);
            tpack.PackByteArray(ref m_szLeaderName);
            tpack.PackInt((int)m_dwRoleCnt);
            tpack.PackInt((int)m_dwAreaCnt);
            buffersize = tpack.GetSize();
        }

        /// <summary>
        /// Reads in exactly the order Encode wrote. Each name's length is read first and then that
        /// many bytes, and the total consumed is returned for the parent packer.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_dwGangId = (uint)tpack.UnPackInt();
            m_dwReputation = (uint)tpack.UnPackInt();
            m_szGangName_arraylen = tpack.UnPackShort();
            m_szGangName = tpack.UnPackByteArray(m_szGangName_arraylen);
            m_dwFlagId = (uint)tpack.UnPackInt();
            m_dwFlagColor = (uint)tpack.UnPackInt();
            m_dwLvl = (uint)tpack.UnPackInt();
            m_szLeaderName_arraylen = tpack.UnPackShort();
            m_szLeaderName = tpack.UnPackByteArray(m_szLeaderName_arraylen);
            m_dwRoleCnt = (uint)tpack.UnPackInt();
            m_dwAreaCnt = (uint)tpack.UnPackInt();
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// Reply to a guild query from chat: 0 when the player is in a guild, 1 when not.
    /// </summary>
    public class CMD_QUERY_PLAYER_GANG_INFOSC : ProtocolHead
    {
        /// <summary>
        /// Packed as a single byte ahead of the guild record.
        /// </summary>
        public byte m_cResult;
        /// <summary>
        /// Starts as an empty record so Encode always has one to pack; Decode replaces it with a
        /// fresh instance.
        /// </summary>
        public GangInfo m_stGangInfo = new GangInfo();

        /// <summary>
        /// The guild record is packed whatever m_cResult holds, so a reply of 1 still carries a
        /// full GangInfo body.
        /// </summary>
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_cResult);
            int currentPosition = tpack.GetCurrentPosition();
            int left = buffersize - currentPosition;
            // The nested record gets the room left after the result byte and reports back its own
            // size. SetPointOffset adds that size to the outer packer, so GetSize covers both the
            // byte and the record.
            m_stGangInfo.Encode(ref buffer, ref left, currentPosition);
            tpack.SetPointOffset(left);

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
            m_stGangInfo = new GangInfo();
            // Decoding starts right after the result byte. The record's byte count moves the outer
            // packer, so objsize spans the result plus the record.
            tpack.SetPointOffset(m_stGangInfo.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
