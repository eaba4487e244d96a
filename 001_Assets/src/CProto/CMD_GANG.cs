/*
 * Describes the guild messages and the two member records they nest. GangRole and GangRoleTime are
 * headerless records: their Encode packs fields from startIndex and reports the bytes written
 * through buffersize, and their Decode unpacks from startIndex and returns the bytes consumed. The
 * message classes use the ProtocolHead framing: the body is packed ProtocolHead.Size bytes in, Len
 * is set to body plus header, and the header is written or read at index 0. Lists are sent as a
 * short count and then each record in turn. The outer packer moves past every record by the size
 * that record reports, so counts and records must be read in exactly the order they were written.
 */
using System;

namespace CProto
{
    /// <summary>
    /// One member of a guild: role type 2 leads, 1 is elite, 0 is a normal member; m_chState 1 is
    /// offline.
    /// </summary>
    public class GangRole
    {
        public uint m_dwRoleId;
        public short m_szRoleName_arraylen;
        /// <summary>
        /// Starts as an empty array so a freshly built record can be encoded without a null name,
        /// matching the default count of 0.
        /// </summary>
        public byte[] m_szRoleName = new byte[0];
        public uint m_dwRoleType;
        public uint m_dwRoleLvl;
        public uint m_dwRank;
        public uint m_dwContribution;
        public uint m_dwReputation;
        public uint m_dwCombat;
        public byte m_chState;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // No header offset here: the record is packed directly at startIndex, where the
            // enclosing message's packer currently stands.
            Protocol.TPackBuffer tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            // Unsigned ids travel as int bits; for example, 3000000000 is packed as -1294967296
            // and comes back as 3000000000 through the (uint) cast in Decode.
            tpack.PackInt((int)m_dwRoleId);
            tpack.PackShort(m_szRoleName_arraylen);
            tpack.PackByteArray(ref m_szRoleName);
            tpack.PackInt((int)m_dwRoleType);
            tpack.PackInt((int)m_dwRoleLvl);
            tpack.PackInt((int)m_dwRank);
            tpack.PackInt((int)m_dwContribution);
            tpack.PackInt((int)m_dwReputation);
            tpack.PackInt((int)m_dwCombat);
            tpack.PackByte(m_chState);
            // On return buffersize holds the bytes this record took. The enclosing message passes
            // that to SetPointOffset to move its own packer past the record.
            buffersize = tpack.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_dwRoleId = (uint)tpack.UnPackInt();
            m_szRoleName_arraylen = tpack.UnPackShort();
            m_szRoleName = tpack.UnPackByteArray(m_szRoleName_arraylen);
            m_dwRoleType = (uint)tpack.UnPackInt();
            m_dwRoleLvl = (uint)tpack.UnPackInt();
            m_dwRank = (uint)tpack.UnPackInt();
            m_dwContribution = (uint)tpack.UnPackInt();
            m_dwReputation = (uint)tpack.UnPackInt();
            m_dwCombat = (uint)tpack.UnPackInt();
            m_chState = tpack.UnPackByte();
            // The byte count consumed is returned so the caller can advance its unpacker to the
            // next record or field.
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// When a guild member last logged in, as text.
    /// </summary>
    public class GangRoleTime
    {
        public uint m_dwRoleId;
        public short m_szLastLoginTime_arraylen;
        /// <summary>
        /// Empty by default so encoding works before a time is set. The login time is text held as
        /// raw bytes, its length given by m_szLastLoginTime_arraylen.
        /// </summary>
        public byte[] m_szLastLoginTime = new byte[0];

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackInt((int)m_dwRoleId);
            tpack.PackShort(m_szLastLoginTime_arraylen);
            tpack.PackByteArray(ref m_szLastLoginTime);
            buffersize = tpack.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_dwRoleId = (uint)tpack.UnPackInt();
            m_szLastLoginTime_arraylen = tpack.UnPackShort();
            m_szLastLoginTime = tpack.UnPackByteArray(m_szLastLoginTime_arraylen);
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// Asks for the guild list from the m_dwStart-th guild on.
    /// </summary>
    public class CMD_GANG_LISTCS : ProtocolHead
    {
        /// <summary>
        /// Index of the first guild wanted, letting the list be fetched page by page.
        /// </summary>
        public uint m_dwStart;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwStart);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwStart = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// One page of the guild list.
    /// </summary>
    public class CMD_GANG_LISTSC : ProtocolHead
    {
        public short m_stGangs_arraylen;
        /// <summary>
        /// Empty by default to match a zero count. Encode walks m_stGangs_arraylen entries, so the
        /// count must not exceed this array's length.
        /// </summary>
        public GangInfo[] m_stGangs = new GangInfo[0];

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackShort(m_stGangs_arraylen);
            for (int i = 0; i < m_stGangs_arraylen; i++)
            {
                // Each guild is written in place at the packer's current position. The room it is
                // given is what remains of the whole buffer from that position.
                int pointSave = tpack.GetCurrentPosition();
                int objSize = buffersize - pointSave;
                m_stGangs[i].Encode(ref buffer, ref objSize, pointSave);
                // The guild reports how many bytes it wrote, and the packer skips exactly that
                // many before the next entry.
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
            m_stGangs_arraylen = tpack.UnPackShort();
            // A negative count throws OverflowException here; zero leaves an empty list.
            m_stGangs = new GangInfo[m_stGangs_arraylen];
            for (int i = 0; i < m_stGangs_arraylen; i++)
            {
                m_stGangs[i] = new GangInfo();
                // Each guild decodes from the current position up to tailIndex, and its returned
                // size moves the unpacker to the next one.
                tpack.SetPointOffset(m_stGangs[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Asks for the master player's own guild.
    /// </summary>
    public class CMD_GANG_INFOCS : EmptyBodyMsg
    {
    }

    /// <summary>
    /// The master player's guild: its members, the players applying to join, and when each member
    /// last logged in.
    /// </summary>
    public class CMD_GANG_INFOSC : ProtocolHead
    {
        /// <summary>
        /// Initialized so Encode can run on a new message. Unlike the lists, the guild is written
        /// with no count before it, so Decode always expects exactly one.
        /// </summary>
        public GangInfo m_stGang = new GangInfo();
        public short m_stRoles_arraylen;
        public GangRole[] m_stRoles = new GangRole[0];
        public short m_stJoinRoles_arraylen;
        public GangRole[] m_stJoinRoles = new GangRole[0];
        public short m_stRoleTimes_arraylen;
        public GangRoleTime[] m_stRoleTimes = new GangRoleTime[0];

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            int pointSave = tpack.GetCurrentPosition();
            int objSize = buffersize - pointSave;
            // The guild record comes first in the body, before any count, so the three lists that
            // follow start right after it.
            m_stGang.Encode(ref buffer, ref objSize, pointSave);
            tpack.SetPointOffset(objSize);
            tpack.PackShort(m_stRoles_arraylen);
            for (int i = 0; i < m_stRoles_arraylen; i++)
            {
                pointSave = tpack.GetCurrentPosition();
                objSize = buffersize - pointSave;
                m_stRoles[i].Encode(ref buffer, ref objSize, pointSave);
                tpack.SetPointOffset(objSize);
            }
            // Applicants follow the members in the same GangRole layout, with their own count, so
            // the reader can tell the two lists apart only by order.
            tpack.PackShort(m_stJoinRoles_arraylen);
            for (int i = 0; i < m_stJoinRoles_arraylen; i++)
            {
                pointSave = tpack.GetCurrentPosition();
                objSize = buffersize - pointSave;
                m_stJoinRoles[i].Encode(ref buffer, ref objSize, pointSave);
                tpack.SetPointOffset(objSize);
            }
            // Login times come last; nothing in this message ties each entry to a member except
            // the m_dwRoleId it carries.
            tpack.PackShort(m_stRoleTimes_arraylen);
            for (int i = 0; i < m_stRoleTimes_arraylen; i++)
            {
                pointSave = tpack.GetCurrentPosition();
                objSize = buffersize - pointSave;
                m_stRoleTimes[i].Encode(ref buffer, ref objSize, pointSave);
                tpack.SetPointOffset(objSize);
            }
            // The body size now spans the guild and all three lists, and Len is derived from it.
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_stGang = new GangInfo();
            // Decode replaces m_stGang with a new object rather than filling the existing one, so
            // references held to the old guild keep their old values.
            tpack.SetPointOffset(m_stGang.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            m_stRoles_arraylen = tpack.UnPackShort();
            m_stRoles = new GangRole[m_stRoles_arraylen];
            for (int i = 0; i < m_stRoles_arraylen; i++)
            {
                m_stRoles[i] = new GangRole();
                tpack.SetPointOffset(m_stRoles[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            m_stJoinRoles_arraylen = tpack.UnPackShort();
            m_stJoinRoles = new GangRole[m_stJoinRoles_arraylen];
            for (int i = 0; i < m_stJoinRoles_arraylen; i++)
            {
                m_stJoinRoles[i] = new GangRole();
                tpack.SetPointOffset(m_stJoinRoles[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            // If this count or either earlier one were read out of order, every later field would
            // be taken from the wrong bytes.
            m_stRoleTimes_arraylen = tpack.UnPackShort();
            m_stRoleTimes = new GangRoleTime[m_stRoleTimes_arraylen];
            for (int i = 0; i < m_stRoleTimes_arraylen; i++)
            {
                m_stRoleTimes[i] = new GangRoleTime();
                tpack.SetPointOffset(m_stRoleTimes[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Takes m_dwRoleId out of the guild: the master leaving, or the leader expelling a member.
    /// </summary>
    public class CMD_GANG_LEAVECS : ProtocolHead
    {
        /// <summary>
        /// CMD_GANG_TRANSFERCS and CMD_GANG_INVITECS inherit this class unchanged, so all three
        /// send the same single id and differ only in the command they are sent under.
        /// </summary>
        public uint m_dwRoleId;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwRoleId);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwRoleId = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Hands the guild's leadership to m_dwRoleId.
    /// </summary>
    public class CMD_GANG_TRANSFERCS : CMD_GANG_LEAVECS
    {
    }

    /// <summary>
    /// Invites m_dwRoleId into the master's guild.
    /// </summary>
    public class CMD_GANG_INVITECS : CMD_GANG_LEAVECS
    {
    }

    /// <summary>
    /// Sets the role type of member m_dwRoleId.
    /// </summary>
    public class CMD_GANG_PROMOTECS : ProtocolHead
    {
        public uint m_dwRoleId;
        /// <summary>
        /// Uses the role type values described on GangRole: 2 leader, 1 elite, 0 normal member.
        /// </summary>
        public uint m_dwRoleType;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwRoleId);
            tpack.PackInt((int)m_dwRoleType);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            // Read in the same order they were packed: the id, then the role type.
            m_dwRoleId = (uint)tpack.UnPackInt();
            m_dwRoleType = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
