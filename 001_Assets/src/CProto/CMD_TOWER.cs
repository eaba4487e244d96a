/*
 * Defines the tower ranking entry and the tower messages; the babel variants reuse these classes
 * through inheritance. TowerRank is written at its own start index with no head, and in this file
 * it is packed only inside CMD_GODSTREASURE_TOWER_RANKSC, which places each entry and moves past
 * it by the size it reports. The ProtocolHead messages pack their body after a gap the size of the
 * head, set Len from the body size, and write the head at index 0. Decode reverses this and
 * returns the body size. The babel classes add no fields or overrides, so their wire layout
 * matches their base exactly.
 */
using System;

namespace CProto
{
    /// <summary>
    /// One role of a tower ranking: name, army rank and the highest tower reached.
    /// </summary>
    public class TowerRank
    {
        /// <summary>
        /// Length prefix for m_szName. Decode reads exactly this many bytes back as the name, so it
        /// must equal the number of bytes PackByteArray writes for m_szName, or every later field
        /// shifts.
        /// </summary>
        public short m_szName_arraylen;
        /// <summary>
        /// Raw name bytes; no text encoding is applied here. Empty by default, so a fresh entry
        /// sends a zero length and no name bytes.
        /// </summary>
        public byte[] m_szName = new byte[0];
        /// <summary>
        /// Both this field and m_dwTower are unsigned but are sent as signed ints. The casts keep
        /// the bits, so values above int.MaxValue round-trip intact.
        /// </summary>
        public uint m_RoleArmyRank;
        public uint m_dwTower;

        /// <summary>
        /// There is no head: fields are packed starting at startIndex itself. buffersize comes in
        /// as the space available and is overwritten with the bytes written, so the enclosing
        /// message can advance by that amount.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackShort(m_szName_arraylen);
            tpack.PackByteArray(ref m_szName);
            tpack.PackInt((int)m_RoleArmyRank);
            tpack.PackInt((int)m_dwTower);
            buffersize = tpack.GetSize();
        }

        /// <summary>
        /// Returns the bytes consumed from startIndex, which the caller passes to its own unpacker
        /// to move past this entry. tailIndex bounds the read.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_szName_arraylen = tpack.UnPackShort();
            // The name is read after its length and before the rank, in the same order as Encode.
            m_szName = tpack.UnPackByteArray(m_szName_arraylen);
            m_RoleArmyRank = (uint)tpack.UnPackInt();
            m_dwTower = (uint)tpack.UnPackInt();
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// Asks for the role's tower state.
    /// </summary>
    public class CMD_GODSTREASURE_TOWER_INFOCS : ProtocolHead
    {
        /// <summary>
        /// The role is the only body field and is sent as a signed int through a bit-preserving
        /// cast.
        /// </summary>
        public uint m_dwRoleID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // The body begins ProtocolHead.Size bytes after startIndex. The head is filled in
            // last, once Len is known.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwRoleID);

            buffersize = tpack.GetSize();
            // Len counts the head and the body together, and buffersize is raised to the same
            // total before the method returns.
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwRoleID = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The tower state: current tower and monster group (-1 once cleared), revivals left, best
    /// record, one reward bit per tower, role status (nonzero when dead) and reset counts.
    /// </summary>
    public class CMD_GODSTREASURE_TOWER_INFOSC : ProtocolHead
    {
        public uint m_dwCurrentTower;
        /// <summary>
        /// Unlike the fields around it, this one is signed, so a value of -1 is packed and read
        /// back without any cast.
        /// </summary>
        public int m_dwMonsterGroupId;
        public uint m_dwRevivalLeft;
        public uint m_dwMyRecord;
        /// <summary>
        /// The award count is written before the awards themselves. Encode loops to this count
        /// rather than the array length, so the array must hold at least this many entries.
        /// </summary>
        public short m_dwGemAward_arraylen;
        /// <summary>
        /// Empty by default, so a fresh instance encodes a count of 0 and no awards.
        /// </summary>
        public int[] m_dwGemAward = new int[0];
        public uint m_dwRoleStat;
        public uint m_dwResetCnt;
        public uint m_dwItemResetCnt;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The wire order is: current tower, monster group, revivals left, record, award count,
            // the awards, role status, reset count, then item reset count. Decode reads them in
            // exactly this sequence.
            tpack.PackInt((int)m_dwCurrentTower);
            tpack.PackInt(m_dwMonsterGroupId);
            tpack.PackInt((int)m_dwRevivalLeft);
            tpack.PackInt((int)m_dwMyRecord);
            tpack.PackShort(m_dwGemAward_arraylen);
            // Each award is one int. For example, a count of 3 packs three ints between the count
            // and m_dwRoleStat.
            for (int i = 0; i < m_dwGemAward_arraylen; i++)
            {
                tpack.PackInt(m_dwGemAward[i]);
            }
            // These three trailing fields come after the variable-length award list, so where they
            // sit depends on the award count.
            tpack.PackInt((int)m_dwRoleStat);
            tpack.PackInt((int)m_dwResetCnt);
            tpack.PackInt((int)m_dwItemResetCnt);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwCurrentTower = (uint)tpack.UnPackInt();
            m_dwMonsterGroupId = tpack.UnPackInt();
            m_dwRevivalLeft = (uint)tpack.UnPackInt();
            m_dwMyRecord = (uint)tpack.UnPackInt();
            m_dwGemAward_arraylen = tpack.UnPackShort();
            // A fresh array sized from the count replaces the old one. A negative count makes the
            // allocation throw OverflowException.
            m_dwGemAward = new int[m_dwGemAward_arraylen];
            for (int i = 0; i < m_dwGemAward_arraylen; i++)
            {
                m_dwGemAward[i] = tpack.UnPackInt();
            }
            // The trailing fields are read only after every award. A count that disagrees with the
            // number of awards actually sent therefore misaligns all three.
            m_dwRoleStat = (uint)tpack.UnPackInt();
            m_dwResetCnt = (uint)tpack.UnPackInt();
            m_dwItemResetCnt = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            // Only the body size is returned; the head is read afterwards from index 0, once the
            // body has been consumed.
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Asks to start the tower again from the first floor.
    /// </summary>
    public class CMD_GODSTREASURE_TOWER_RESETCS : ProtocolHead
    {
        /// <summary>
        /// Same single-field body as CMD_GODSTREASURE_TOWER_INFOCS.
        /// </summary>
        public uint m_dwRoleID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The uint role is reinterpreted as an int for packing; Decode casts it back.
            tpack.PackInt((int)m_dwRoleID);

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

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Challenges the monster group of a tower.
    /// </summary>
    public class CMD_GODSTREASURE_TOWER_FIGHTCS : ProtocolHead
    {
        /// <summary>
        /// Both are signed here, while m_dwCurrentTower in CMD_GODSTREASURE_TOWER_INFOSC is uint.
        /// All of them are sent as ints, so the bit pattern is the same either way.
        /// </summary>
        public int m_dwCurrentTower;
        public int m_dwMonsterGroupId;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The tower is packed before the monster group, and Decode reads them in that order.
            tpack.PackInt(m_dwCurrentTower);
            tpack.PackInt(m_dwMonsterGroupId);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwCurrentTower = tpack.UnPackInt();
            m_dwMonsterGroupId = tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Asks the server to fight on automatically from a tower.
    /// </summary>
    public class CMD_GODSTREASURE_TOWER_AUTOCS : ProtocolHead
    {
        /// <summary>
        /// The only body field. It is signed, like the tower field of
        /// CMD_GODSTREASURE_TOWER_FIGHTCS.
        /// </summary>
        public int m_dwCurrentTower;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt(m_dwCurrentTower);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            // A single int is the whole body, read just past the head.
            m_dwCurrentTower = tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Asks to revive after a lost fight.
    /// </summary>
    public class CMD_GODSTREASURE_TOWER_REVIVALCS : ProtocolHead
    {
        /// <summary>
        /// Same single-field body as CMD_GODSTREASURE_TOWER_RESETCS.
        /// </summary>
        public uint m_dwRoleID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwRoleID);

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

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Claims the reward of a cleared tower.
    /// </summary>
    public class CMD_GODSTREASURE_TOWER_AWARDCS : ProtocolHead
    {
        /// <summary>
        /// m_dwType is packed first and m_dwTower second. Decode expects the same order, so
        /// swapping the fields would silently exchange their values.
        /// </summary>
        public int m_dwType;
        public int m_dwTower;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt(m_dwType);
            tpack.PackInt(m_dwTower);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwType = tpack.UnPackInt();
            m_dwTower = tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Result code of a reward claim.
    /// </summary>
    public class CMD_GODSTREASURE_TOWER_AWARDSC : ProtocolHead
    {
        /// <summary>
        /// An unsigned result sent as an int through a bit-preserving cast.
        /// </summary>
        public uint m_dwResult;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwResult);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            // The cast back to uint restores the value that Encode packed as signed.
            m_dwResult = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Asks for the tower ranking.
    /// </summary>
    public class CMD_GODSTREASURE_TOWER_RANKCS : ProtocolHead
    {
        /// <summary>
        /// The role is the only body field, like the other tower requests in this file.
        /// </summary>
        public uint m_dwRoleID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwRoleID);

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

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The top ranks, the role's own entry and its place.
    /// </summary>
    public class CMD_GODSTREASURE_TOWER_RANKSC : ProtocolHead
    {
        public short m_stTopRankInfo_arraylen;
        /// <summary>
        /// Empty by default. Encode walks m_stTopRankInfo_arraylen entries, so each of those must
        /// be a non-null TowerRank.
        /// </summary>
        public TowerRank[] m_stTopRankInfo = new TowerRank[0];
        /// <summary>
        /// This entry is always written after the top list, so it is initialised rather than left
        /// null.
        /// </summary>
        public TowerRank m_stSelfInfo = new TowerRank();
        public uint m_stSelfRank;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackShort(m_stTopRankInfo_arraylen);
            for (int i = 0; i < m_stTopRankInfo_arraylen; i++)
            {
                // Each entry is encoded at the packer's position and given the capacity left;
                // buffersize is still the full capacity here. TowerRank.Encode overwrites left
                // with the bytes it wrote, and that count moves the packer on. For example,
                // capacity 200 at position 30 passes in 170; an entry that writes 12 bytes sends
                // back 12.
                int currentPosition = tpack.GetCurrentPosition();
                int left = buffersize - currentPosition;
                m_stTopRankInfo[i].Encode(ref buffer, ref left, currentPosition);
                tpack.SetPointOffset(left);
            }
            {
                // The self entry has no count prefix. It is encoded exactly once, right after the
                // top list, using the same capacity-and-advance steps as the loop.
                int currentPosition = tpack.GetCurrentPosition();
                int left = buffersize - currentPosition;
                m_stSelfInfo.Encode(ref buffer, ref left, currentPosition);
                tpack.SetPointOffset(left);
            }
            // The self place comes last, as a plain int after both the list and the self entry.
            tpack.PackInt((int)m_stSelfRank);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_stTopRankInfo_arraylen = tpack.UnPackShort();
            // A fresh array sized by the count replaces the old one. A negative count throws
            // OverflowException.
            m_stTopRankInfo = new TowerRank[m_stTopRankInfo_arraylen];
            for (int i = 0; i < m_stTopRankInfo_arraylen; i++)
            {
                m_stTopRankInfo[i] = new TowerRank();
                // TowerRank.Decode returns the bytes it consumed from the current position. That
                // count moves this unpacker past the entry before the next one is read.
                tpack.SetPointOffset(m_stTopRankInfo[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            m_stSelfInfo = new TowerRank();
            // Read unconditionally after the list, as in Encode, so even a ranking with no top
            // entries carries a self entry.
            tpack.SetPointOffset(m_stSelfInfo.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            m_stSelfRank = (uint)tpack.UnPackInt();

            // Returns the body size only. The head is read afterwards from index 0, just as in
            // every other message in this file.
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The babel tower's message, laid out as CMD_GODSTREASURE_TOWER_INFOCS.
    /// </summary>
    public class CMD_BABEL_INFOCS : CMD_GODSTREASURE_TOWER_INFOCS
    {
    }

    /// <summary>
    /// The babel tower's message, laid out as CMD_GODSTREASURE_TOWER_INFOSC.
    /// </summary>
    public class CMD_BABEL_INFOSC : CMD_GODSTREASURE_TOWER_INFOSC
    {
    }

    /// <summary>
    /// The babel tower's message, laid out as CMD_GODSTREASURE_TOWER_FIGHTCS.
    /// </summary>
    public class CMD_BABEL_FIGHTCS : CMD_GODSTREASURE_TOWER_FIGHTCS
    {
    }

    /// <summary>
    /// The babel tower's message, laid out as CMD_GODSTREASURE_TOWER_REVIVALCS.
    /// </summary>
    public class CMD_BABEL_REVIVALCS : CMD_GODSTREASURE_TOWER_REVIVALCS
    {
    }

    /// <summary>
    /// The babel tower's message, laid out as CMD_GODSTREASURE_TOWER_AWARDCS.
    /// </summary>
    public class CMD_BABEL_AWARDCS : CMD_GODSTREASURE_TOWER_AWARDCS
    {
    }

    /// <summary>
    /// The babel tower's message, laid out as CMD_GODSTREASURE_TOWER_RANKCS.
    /// </summary>
    public class CMD_BABEL_RANKCS : CMD_GODSTREASURE_TOWER_RANKCS
    {
    }

    /// <summary>
    /// The babel tower's message, laid out as CMD_GODSTREASURE_TOWER_RANKSC.
    /// </summary>
    public class CMD_BABEL_RANKSC : CMD_GODSTREASURE_TOWER_RANKSC
    {
    }
}
