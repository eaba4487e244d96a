/*
 * Tactics messages: an empty request for the full list, its reply, an upgrade request for one
 * tactic and the upgrade reply. The replies carry TacticsObj records packed inline with no header.
 * The parent gives each record the room left in the buffer, the record returns the bytes it used,
 * and SetPointOffset adds them to the parent's packer. Each message Encode packs its body at
 * startIndex plus ProtocolHead.Size, sets Len and buffersize to body plus header, and writes the
 * header at offset 0 last. Decode mirrors this and returns the body size only.
 */
using System;

namespace CProto
{
    /// <summary>
    /// One tactic of the master: its id and level, the feats the next level costs and the master level it needs.
    /// </summary>
    public class TacticsObj
    {
        /// <summary>
        /// The three 16-bit fields travel as signed shorts and are cast back, so values above 32767
        /// keep their bits: 40000 goes out as -25536 and returns as 40000.
        /// </summary>
        public ushort m_wTacticsID;
        public ushort m_wLevel;
        public uint m_dwFeats;
        public ushort m_wUpdateLevel;

        /// <summary>
        /// Wire order is id, level, feats, then required level: three shorts around one int.
        /// buffersize enters as the room left and leaves as the bytes used.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackShort((short)m_wTacticsID);
            tpack.PackShort((short)m_wLevel);
            tpack.PackInt((int)m_dwFeats);
            tpack.PackShort((short)m_wUpdateLevel);
            buffersize = tpack.GetSize();
        }

        /// <summary>
        /// Returns the bytes consumed so the parent can advance its own packer past this record.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_wTacticsID = (ushort)tpack.UnPackShort();
            m_wLevel = (ushort)tpack.UnPackShort();
            m_dwFeats = (uint)tpack.UnPackInt();
            m_wUpdateLevel = (ushort)tpack.UnPackShort();
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// Request with an empty body. The packer is created only to report the body size, so Len and
    /// buffersize end at ProtocolHead.Size plus the size of an empty pack.
    /// </summary>
    public class CMD_TACTICS_INFOCS : ProtocolHead
    {

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The master's feats, the seconds left on the upgrade cooldown and every tactic.
    /// </summary>
    public class CMD_TACTICS_INFOSC : ProtocolHead
    {
        public uint m_dwFeats;
        public uint m_dwCDTime;
        public TacticsObj[] m_astTactics = new TacticsObj[0];
        /// <summary>
        /// On the wire this count comes right after the cooldown and before the records, even
        /// though it is declared after the array. Encode walks this count, not m_astTactics.Length.
        /// </summary>
        public short m_astTactics_arraylen;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwFeats);
            tpack.PackInt((int)m_dwCDTime);
            tpack.PackShort(m_astTactics_arraylen);
            for (int i = 0; i < m_astTactics_arraylen; i++)
            {
                // Each TacticsObj packs at the current position with the room left. objSize comes
                // back holding the bytes it wrote, and these advance the outer packer.
                int pointSave = tpack.GetCurrentPosition();
                int objSize = buffersize - pointSave;
                m_astTactics[i].Encode(ref buffer, ref objSize, pointSave);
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
            m_dwFeats = (uint)tpack.UnPackInt();
            m_dwCDTime = (uint)tpack.UnPackInt();
            m_astTactics_arraylen = tpack.UnPackShort();
            // A count of 0 gives an empty array; a negative count throws OverflowException here.
            m_astTactics = new TacticsObj[m_astTactics_arraylen];
            for (int i = 0; i < m_astTactics_arraylen; i++)
            {
                m_astTactics[i] = new TacticsObj();
                // Each record decodes at the packer's current position, and its byte count moves
                // the packer before the next one.
                tpack.SetPointOffset(m_astTactics[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Upgrade request whose body is a single tactic id packed as a 16-bit short.
    /// </summary>
    public class CMD_TACTICS_UPGRADECS : ProtocolHead
    {
        public ushort m_wTacticsID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackShort((short)m_wTacticsID);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_wTacticsID = (ushort)tpack.UnPackShort();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Upgrade answer: result (0 for success), the feats and cooldown left and the tactic as it now stands.
    /// </summary>
    public class CMD_TACTICS_UPGRADESC : ProtocolHead
    {
        public byte m_bResult;
        public uint m_dwFeats;
        public uint m_dwCDTime;
        /// <summary>
        /// Starts filled so Encode always has a record to pack.
        /// </summary>
        public TacticsObj m_stTactics = new TacticsObj();

        /// <summary>
        /// Body order is the result byte, feats, cooldown, then one TacticsObj packed inline. The
        /// tactic is packed whatever m_bResult holds.
        /// </summary>
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bResult);
            tpack.PackInt((int)m_dwFeats);
            tpack.PackInt((int)m_dwCDTime);
            {
                int pointSave = tpack.GetCurrentPosition();
                int objSize = buffersize - pointSave;
                m_stTactics.Encode(ref buffer, ref objSize, pointSave);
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
            m_bResult = tpack.UnPackByte();
            m_dwFeats = (uint)tpack.UnPackInt();
            m_dwCDTime = (uint)tpack.UnPackInt();
            // A new TacticsObj replaces the field before decoding, so no record from an earlier
            // Decode is reused.
            m_stTactics = new TacticsObj();
            tpack.SetPointOffset(m_stTactics.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
