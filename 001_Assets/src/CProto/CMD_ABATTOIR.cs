/*
 * Wire messages of the arena. Each ProtocolHead subclass packs its fields after a gap the size of
 * the header, then has the base class write or read the header; the two record classes pack with
 * no header and sit nested inside the messages that carry them. On Encode a message lays its body
 * out from startIndex plus the header size, sets Len to body plus header, turns buffersize into
 * the full message size and calls base.Encode at index 0. Decode mirrors it field for field and
 * returns the body size alone. Field order is the wire format, so a class's Encode and Decode must
 * change together.
 */
using System;

namespace CProto
{
    /// <summary>
    /// Tells the server the arena screen was opened.
    /// </summary>
    public class CMD_ABATTOIR_ENTERCS : ProtocolHead
    {
        /// <summary>
        /// Sole body field; Encode and Decode move exactly this one byte, so whatever value is set
        /// goes out, zero by default.
        /// </summary>
        public byte m_bPlaceholder;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // The body starts after room left for the header, which is written last, once Len is
            // known.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bPlaceholder);

            // buffersize is reused: on entry it is the room available, from here it is the body
            // size the pack buffer reports.
            buffersize = tpack.GetSize();
            // Len counts header plus body; the cast to UInt16 keeps only the low 16 bits of a
            // larger total.
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            // On return the caller sees the full message size, header included.
            buffersize = buffersize + (int)ProtocolHead.Size;
            // headOffsetIndex is a copy of the header size, so the base call cannot change the
            // message size just stored in buffersize.
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            // Reading starts past the header, and tailIndex bounds how far the body may be read.
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bPlaceholder = tpack.UnPackByte();

            // objsize covers the body only, and that, not the full message length, is what the
            // caller gets back.
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            // The header is read from index 0 up to the header size, whatever startIndex was.
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Tells the server the arena screen was closed.
    /// </summary>
    public class CMD_ABATTOIR_LEAVECS : ProtocolHead
    {
        /// <summary>
        /// The body matches the enter message byte for byte, so on the wire the two differ only in
        /// their headers.
        /// </summary>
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
    /// Joins the next arena fight.
    /// </summary>
    public class CMD_ABATTOIR_FIGHICS : ProtocolHead
    {
        /// <summary>
        /// Again a single byte; this body carries no other data for the join.
        /// </summary>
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
    /// A join was taken: seconds until the role may join again.
    /// </summary>
    public class CMD_ABATTOIR_FIGHISC : ProtocolHead
    {
        /// <summary>
        /// Signed 16-bit, so the largest cooldown this field can hold is 32767.
        /// </summary>
        public short m_sCoolDate;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackShort(m_sCoolDate);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_sCoolDate = tpack.UnPackShort();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// One arena fight: both names and win streaks, who won (1: the attacker) and the replay id.
    /// </summary>
    public class AbattoirFightRecord
    {
        /// <summary>
        /// Each byte field is preceded on the wire by its _arraylen count. Encode packs the count
        /// and the array separately, so the count must equal the array's length, or Decode reads
        /// the wrong number of bytes and every later field shifts.
        /// </summary>
        public short m_szAttackName_arraylen;
        public byte[] m_szAttackName = new byte[0];
        public int m_dwAttackWinningStreaks;
        public short m_szDefenceName_arraylen;
        public byte[] m_szDefenceName = new byte[0];
        public int m_dwDefenceWinningStreaks;
        public byte m_bIsAttackerWin;
        public short m_szReplayUUID_arraylen;
        public byte[] m_szReplayUUID = new byte[0];

        /// <summary>
        /// Unlike the messages, a record writes no header: it packs from startIndex and reports the
        /// bytes written back through buffersize, which the enclosing message uses to move its
        /// cursor.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackShort(m_szAttackName_arraylen);
            tpack.PackByteArray(ref m_szAttackName);
            tpack.PackInt(m_dwAttackWinningStreaks);
            tpack.PackShort(m_szDefenceName_arraylen);
            tpack.PackByteArray(ref m_szDefenceName);
            tpack.PackInt(m_dwDefenceWinningStreaks);
            tpack.PackByte(m_bIsAttackerWin);
            tpack.PackShort(m_szReplayUUID_arraylen);
            tpack.PackByteArray(ref m_szReplayUUID);
            buffersize = tpack.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_szAttackName_arraylen = tpack.UnPackShort();
            // Decode reads each count first and then exactly that many bytes, so a name's length
            // is limited only by the short count.
            m_szAttackName = tpack.UnPackByteArray(m_szAttackName_arraylen);
            m_dwAttackWinningStreaks = tpack.UnPackInt();
            m_szDefenceName_arraylen = tpack.UnPackShort();
            m_szDefenceName = tpack.UnPackByteArray(m_szDefenceName_arraylen);
            m_dwDefenceWinningStreaks = tpack.UnPackInt();
            m_bIsAttackerWin = tpack.UnPackByte();
            m_szReplayUUID_arraylen = tpack.UnPackShort();
            m_szReplayUUID = tpack.UnPackByteArray(m_szReplayUUID_arraylen);
            // Returns the bytes consumed so the caller can move its own cursor past the record.
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// A fight finished in the arena.
    /// </summary>
    public class CMD_ABATTOIR_FIGHT_REPORTSC : ProtocolHead
    {
        public AbattoirFightRecord m_stFightRecord = new AbattoirFightRecord();

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            {
                // The record packs into the same buffer at the parent's cursor, with left first
                // holding the room that remains.
                int currentPosition = tpack.GetCurrentPosition();
                int left = buffersize - currentPosition;
                // After the call, left holds the record's size instead of the remaining room.
                m_stFightRecord.Encode(ref buffer, ref left, currentPosition);
                // Advancing the parent by that size keeps its size count in step, so GetSize and
                // then Len cover the nested record.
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
            // A fresh record for each Decode, so no field from an earlier message survives.
            m_stFightRecord = new AbattoirFightRecord();
            // The record reads from the parent's cursor, and the size it returns moves that cursor
            // on.
            tpack.SetPointOffset(m_stFightRecord.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Asks to watch the replay of a fight.
    /// </summary>
    public class CMD_ABATTOIR_LOOKUP_RECORDCS : ProtocolHead
    {
        /// <summary>
        /// Same layout as the replay id in AbattoirFightRecord: a short count, then that many raw
        /// bytes.
        /// </summary>
        public short m_RecordUUID_arraylen;
        public byte[] m_RecordUUID = new byte[0];

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackShort(m_RecordUUID_arraylen);
            tpack.PackByteArray(ref m_RecordUUID);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_RecordUUID_arraylen = tpack.UnPackShort();
            m_RecordUUID = tpack.UnPackByteArray(m_RecordUUID_arraylen);

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The replay asked for starts (0) or is gone.
    /// </summary>
    public class CMD_ABATTOIR_LOOKUP_RECORDSC : ProtocolHead
    {
        public byte m_cResult;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_cResult);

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

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The role's arena counts: fights, win streak, gold and item of the last fight, and their
    /// totals.
    /// </summary>
    public class CMD_ABATTOIR_INFOSC : ProtocolHead
    {
        /// <summary>
        /// All six counters are unsigned but travel as signed ints. In the default unchecked
        /// context the casts keep the bits, so 3000000000 goes out as -1294967296 and reads back as
        /// 3000000000.
        /// </summary>
        public uint m_dwFightCount;
        public uint m_dwWinningStreak;
        public uint m_dwGold;
        public uint m_dwItemId;
        public uint m_dwToalGolds;
        public uint m_dwItemToal;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // Wire order is fight count, streak, gold, item, total gold, item total, and Decode
            // reads them in the same order.
            tpack.PackInt((int)m_dwFightCount);
            tpack.PackInt((int)m_dwWinningStreak);
            tpack.PackInt((int)m_dwGold);
            tpack.PackInt((int)m_dwItemId);
            tpack.PackInt((int)m_dwToalGolds);
            tpack.PackInt((int)m_dwItemToal);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwFightCount = (uint)tpack.UnPackInt();
            m_dwWinningStreak = (uint)tpack.UnPackInt();
            m_dwGold = (uint)tpack.UnPackInt();
            m_dwItemId = (uint)tpack.UnPackInt();
            m_dwToalGolds = (uint)tpack.UnPackInt();
            m_dwItemToal = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// One role of the final arena ranking: place, name, longest streak and how often it was
    /// reached.
    /// </summary>
    public class AbattoirResultsInfo
    {
        /// <summary>
        /// Rank and both streak fields are signed shorts, so each tops out at 32767.
        /// </summary>
        public short m_sRank;
        public short m_szName_arraylen;
        public byte[] m_szName = new byte[0];
        public short m_sWinningStreakFirst;
        public short m_sWinningStreakFirstCounts;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackShort(m_sRank);
            tpack.PackShort(m_szName_arraylen);
            // The name array is packed as it is, whatever m_szName_arraylen says, so the two must
            // be kept equal.
            tpack.PackByteArray(ref m_szName);
            tpack.PackShort(m_sWinningStreakFirst);
            tpack.PackShort(m_sWinningStreakFirstCounts);
            buffersize = tpack.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_sRank = tpack.UnPackShort();
            m_szName_arraylen = tpack.UnPackShort();
            m_szName = tpack.UnPackByteArray(m_szName_arraylen);
            m_sWinningStreakFirst = tpack.UnPackShort();
            m_sWinningStreakFirstCounts = tpack.UnPackShort();
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// The arena event is over: the top roles and the role's own result.
    /// </summary>
    public class CMD_ABATTOIR_FINSC : ProtocolHead
    {
        /// <summary>
        /// Count of the other roles. Encode loops up to it, so it must not exceed the array's
        /// length, and Decode sizes the new array from it.
        /// </summary>
        public short m_stAbattoirResultsInfoOther_arraylen;
        public AbattoirResultsInfo[] m_stAbattoirResultsInfoOther = new AbattoirResultsInfo[0];
        public AbattoirResultsInfo m_stAbattoirResultsInfoSelf = new AbattoirResultsInfo();

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackShort(m_stAbattoirResultsInfoOther_arraylen);
            // Each entry packs at the running cursor and advances it by its own size, so entries
            // lie back to back with no per-entry length.
            for (int i = 0; i < m_stAbattoirResultsInfoOther_arraylen; i++)
            {
                int currentPosition = tpack.GetCurrentPosition();
                int left = buffersize - currentPosition;
                m_stAbattoirResultsInfoOther[i].Encode(ref buffer, ref left, currentPosition);
                tpack.SetPointOffset(left);
            }
            {
                // The role's own result follows the last other entry directly, so a reader has to
                // walk every entry to reach it.
                int currentPosition = tpack.GetCurrentPosition();
                int left = buffersize - currentPosition;
                m_stAbattoirResultsInfoSelf.Encode(ref buffer, ref left, currentPosition);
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
            m_stAbattoirResultsInfoOther_arraylen = tpack.UnPackShort();
            // A negative count read from the wire makes this allocation throw; zero gives an empty
            // array and the loop is skipped.
            m_stAbattoirResultsInfoOther = new AbattoirResultsInfo[m_stAbattoirResultsInfoOther_arraylen];
            for (int i = 0; i < m_stAbattoirResultsInfoOther_arraylen; i++)
            {
                m_stAbattoirResultsInfoOther[i] = new AbattoirResultsInfo();
                tpack.SetPointOffset(m_stAbattoirResultsInfoOther[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            // The self entry is read last, after the loop, matching the order Encode used.
            m_stAbattoirResultsInfoSelf = new AbattoirResultsInfo();
            tpack.SetPointOffset(m_stAbattoirResultsInfoSelf.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
