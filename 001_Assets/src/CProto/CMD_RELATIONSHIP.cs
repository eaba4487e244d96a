/*
 * Serializes relation messages: an operation on a list entry and its result, requests for a
 * relation list and replies made of RelationInfo records, paged nearby-player queries with
 * NearRoleInfo records, and an invitation with its reply. Each message packs its body after room
 * for the header, sets Len from the body size, then writes the header at the buffer's start.
 * Decode runs in the same order and returns the body size alone. The inner records carry no
 * header. A list message gives each record the current position and the space left, then moves on
 * by the size the record reports. Strings travel as a short length, then raw bytes.
 */
using System;

namespace CProto
{
    /// <summary>
    /// Puts the player m_dwGUID (or, with GUID 0, the one named m_szName) into or out of a relation list; m_bOp is a RELATIONOP_ value.
    /// </summary>
    public class CMD_RELATION_OPCS : ProtocolHead
    {
        /// <summary>
        /// Sent through an (int) cast; a GUID of 3000000000 travels as -1294967296 and the (uint)
        /// cast in Decode restores it.
        /// </summary>
        public uint m_dwGUID;
        public byte m_bOp;
        public short m_szName_arraylen;
        public byte[] m_szName = new byte[0];

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The order GUID, op, name length, name must match Decode field for field.
            tpack.PackInt((int)m_dwGUID);
            tpack.PackByte(m_bOp);
            // Length and bytes go separately. A count that differs from m_szName.Length makes
            // Decode read back a different name.
            tpack.PackShort(m_szName_arraylen);
            tpack.PackByteArray(ref m_szName);
            // buffersize first holds the body size, then, after the header is added, the full
            // message size returned to the caller.
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            // The header goes last, at index 0, because Len is known only now.
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwGUID = (uint)tpack.UnPackInt();
            m_bOp = tpack.UnPackByte();
            m_szName_arraylen = tpack.UnPackShort();
            m_szName = tpack.UnPackByteArray(m_szName_arraylen);
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            // The result leaves out ProtocolHead.Size, unlike the size Encode reports.
            return objsize;
        }
    }

    /// <summary>
    /// Result of a relation operation: a RELATIONOPRESULT_ value.
    /// </summary>
    public class CMD_RELATION_OPSC : ProtocolHead
    {
        public byte m_bOp;
        public byte m_bResult;
        public short m_szName_arraylen;
        public byte[] m_szName = new byte[0];

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // Unlike the request, the result carries no GUID: op, then result, then name.
            tpack.PackByte(m_bOp);
            tpack.PackByte(m_bResult);
            tpack.PackShort(m_szName_arraylen);
            tpack.PackByteArray(ref m_szName);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bOp = tpack.UnPackByte();
            m_bResult = tpack.UnPackByte();
            m_szName_arraylen = tpack.UnPackShort();
            m_szName = tpack.UnPackByteArray(m_szName_arraylen);
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Asks for one relation list (a RELATIONLIST_ value).
    /// </summary>
    public class CMD_RELATION_LISTCS : ProtocolHead
    {
        public byte m_bType;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The whole body is this one field.
            tpack.PackByte(m_bType);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bType = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The players of one relation list.
    /// </summary>
    public class CMD_RELATION_LISTSC : ProtocolHead
    {
        public byte m_bType;
        public short m_astList_arraylen;
        public RelationInfo[] m_astList = new RelationInfo[0];

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The list type comes before the record count, and the records follow inline.
            tpack.PackByte(m_bType);
            tpack.PackShort(m_astList_arraylen);
            // The loop trusts m_astList_arraylen, so m_astList must hold at least that many
            // records before Encode.
            for (int i = 0; i < m_astList_arraylen; i++)
            {
                // Each record writes at the current position, with the incoming buffersize less
                // that position as its room. size comes back as the bytes it wrote, and
                // SetPointOffset steps over them, so the next record starts right after.
                int position = tpack.GetCurrentPosition();
                int size = buffersize - position;
                m_astList[i].Encode(ref buffer, ref size, position);
                tpack.SetPointOffset(size);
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
            m_bType = tpack.UnPackByte();
            m_astList_arraylen = tpack.UnPackShort();
            // A negative count read from the wire makes this allocation throw OverflowException.
            m_astList = new RelationInfo[m_astList_arraylen];
            for (int i = 0; i < m_astList_arraylen; i++)
            {
                m_astList[i] = new RelationInfo();
                // Each record reads from the current position and returns the bytes it consumed,
                // which move this reader on. A record that misreports its size would shift every
                // record after it.
                tpack.SetPointOffset(m_astList[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// A player in a relation list; m_bFriendType is a FRIENDTYPE_ value.
    /// </summary>
    public class RelationInfo
    {
        public uint m_dwGUID;
        public short m_szName_arraylen;
        public byte[] m_szName = new byte[0];
        public ushort m_wLevel;
        public uint m_dwBaseID;
        public short m_szGangName_arraylen;
        public byte[] m_szGangName = new byte[0];
        public short m_szMood_arraylen;
        public byte[] m_szMood = new byte[0];
        public byte m_bOnline;
        public byte m_bFriendType;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // No ProtocolHead offset: a record sits inline in a list message's body and starts at
            // startIndex itself.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackInt((int)m_dwGUID);
            tpack.PackShort(m_szName_arraylen);
            tpack.PackByteArray(ref m_szName);
            // Level 65535 goes out as short -1; the (ushort) cast in Decode brings back 65535.
            tpack.PackShort((short)m_wLevel);
            tpack.PackInt((int)m_dwBaseID);
            // Each string is a short count followed by exactly that many bytes, so each count must
            // match its array's length.
            tpack.PackShort(m_szGangName_arraylen);
            tpack.PackByteArray(ref m_szGangName);
            tpack.PackShort(m_szMood_arraylen);
            tpack.PackByteArray(ref m_szMood);
            tpack.PackByte(m_bOnline);
            tpack.PackByte(m_bFriendType);
            // Reports this record's own byte count, which the list encoder uses to advance.
            buffersize = tpack.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            // Reads from startIndex, with tailIndex as the end of the readable range.
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_dwGUID = (uint)tpack.UnPackInt();
            m_szName_arraylen = tpack.UnPackShort();
            m_szName = tpack.UnPackByteArray(m_szName_arraylen);
            m_wLevel = (ushort)tpack.UnPackShort();
            m_dwBaseID = (uint)tpack.UnPackInt();
            m_szGangName_arraylen = tpack.UnPackShort();
            m_szGangName = tpack.UnPackByteArray(m_szGangName_arraylen);
            m_szMood_arraylen = tpack.UnPackShort();
            m_szMood = tpack.UnPackByteArray(m_szMood_arraylen);
            m_bOnline = tpack.UnPackByte();
            m_bFriendType = tpack.UnPackByte();
            // The bytes consumed from startIndex; the list decoder advances by this.
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// Asks for one page of the players near the master.
    /// </summary>
    public class CMD_RELATION_GETNEARCS : ProtocolHead
    {
        public ushort m_wPage;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // Page numbers above 32767 travel as negative shorts and come back whole through the
            // (ushort) cast.
            tpack.PackShort((short)m_wPage);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_wPage = (ushort)tpack.UnPackShort();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// One page of the players nearby; m_bResult is a RELATIONGETNEAR_ value.
    /// </summary>
    public class CMD_RELATION_GETNEARSC : ProtocolHead
    {
        public byte m_bResult;
        public ushort m_wPage;
        public ushort m_wPageCnt;
        public short m_astList_arraylen;
        public NearRoleInfo[] m_astList = new NearRoleInfo[0];

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // Result, current page and page count come first, then the record count and the
            // records.
            tpack.PackByte(m_bResult);
            tpack.PackShort((short)m_wPage);
            tpack.PackShort((short)m_wPageCnt);
            tpack.PackShort(m_astList_arraylen);
            for (int i = 0; i < m_astList_arraylen; i++)
            {
                // The same inline pattern as the relation list: room in, bytes written out, cursor
                // advanced by them.
                int position = tpack.GetCurrentPosition();
                int size = buffersize - position;
                m_astList[i].Encode(ref buffer, ref size, position);
                tpack.SetPointOffset(size);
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
            m_bResult = tpack.UnPackByte();
            m_wPage = (ushort)tpack.UnPackShort();
            m_wPageCnt = (ushort)tpack.UnPackShort();
            m_astList_arraylen = tpack.UnPackShort();
            // A negative count read from the wire throws OverflowException here as well.
            m_astList = new NearRoleInfo[m_astList_arraylen];
            for (int i = 0; i < m_astList_arraylen; i++)
            {
                m_astList[i] = new NearRoleInfo();
                // The size returned by each NearRoleInfo moves the reader to the next record.
                tpack.SetPointOffset(m_astList[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// A player nearby.
    /// </summary>
    public class NearRoleInfo
    {
        public short m_szName_arraylen;
        public byte[] m_szName = new byte[0];
        public ushort m_wLevel;
        public short m_szGangName_arraylen;
        public byte[] m_szGangName = new byte[0];
        public uint m_dwArenaRank;
        public ushort m_wIconID;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // Has no GUID. The order is name, level, gang name, arena rank, icon id, and Decode
            // reads it the same way.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackShort(m_szName_arraylen);
            tpack.PackByteArray(ref m_szName);
            tpack.PackShort((short)m_wLevel);
            tpack.PackShort(m_szGangName_arraylen);
            tpack.PackByteArray(ref m_szGangName);
            tpack.PackInt((int)m_dwArenaRank);
            tpack.PackShort((short)m_wIconID);
            buffersize = tpack.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_szName_arraylen = tpack.UnPackShort();
            m_szName = tpack.UnPackByteArray(m_szName_arraylen);
            m_wLevel = (ushort)tpack.UnPackShort();
            m_szGangName_arraylen = tpack.UnPackShort();
            m_szGangName = tpack.UnPackByteArray(m_szGangName_arraylen);
            m_dwArenaRank = (uint)tpack.UnPackInt();
            m_wIconID = (ushort)tpack.UnPackShort();
            // The bytes consumed from startIndex, for the caller to advance past.
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// An invitation from the player m_szName to join them on map m_dwMapID; m_bType is an InvitationType.
    /// </summary>
    public class CMD_RELATION_INVITATION_ACKSC : ProtocolHead
    {
        public uint m_dwGUID;
        public ushort m_wInvID;
        public byte m_bType;
        public uint m_dwMapID;
        public short m_szName_arraylen;
        public byte[] m_szName = new byte[0];

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // Writes the GUID first and the invitation id second, the same two fields and order
            // that CMD_RELATION_INVITATION_ACKCS sends back.
            tpack.PackInt((int)m_dwGUID);
            tpack.PackShort((short)m_wInvID);
            // The name comes last, after the type and map id.
            tpack.PackByte(m_bType);
            tpack.PackInt((int)m_dwMapID);
            tpack.PackShort(m_szName_arraylen);
            tpack.PackByteArray(ref m_szName);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwGUID = (uint)tpack.UnPackInt();
            m_wInvID = (ushort)tpack.UnPackShort();
            m_bType = tpack.UnPackByte();
            m_dwMapID = (uint)tpack.UnPackInt();
            m_szName_arraylen = tpack.UnPackShort();
            m_szName = tpack.UnPackByteArray(m_szName_arraylen);
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The answer to an invitation: m_bReply is an InvitationReply.
    /// </summary>
    public class CMD_RELATION_INVITATION_ACKCS : ProtocolHead
    {
        public uint m_dwGUID;
        public ushort m_wInvID;
        public byte m_bReply;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // Repeats the GUID and invitation id from the invitation, then adds the one-byte
            // reply.
            tpack.PackInt((int)m_dwGUID);
            tpack.PackShort((short)m_wInvID);
            tpack.PackByte(m_bReply);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwGUID = (uint)tpack.UnPackInt();
            m_wInvID = (ushort)tpack.UnPackShort();
            m_bReply = tpack.UnPackByte();
            // The body is fixed: two words of different widths and a byte, with no variable-length
            // field.
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
