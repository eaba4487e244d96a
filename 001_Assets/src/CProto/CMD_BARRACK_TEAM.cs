/*
 * Carries the team's buddies as a short count followed by each RoleDynamicInfo encoded in place.
 * Encode packs the body after room kept for the protocol header, then sets Len and writes the
 * header at the buffer's start. Decode reads the body the same way, then the header, and returns
 * only the body's size.
 */
using System;

namespace CProto
{
    /// <summary>
    /// The buddies in the master's team, in team order.
    /// </summary>
    public class CMD_BARRACK_TEAM_INFOSC : ProtocolHead
    {
        public RoleDynamicInfo[] m_astRole = new RoleDynamicInfo[0];
        public short m_astRole_arraylen;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackShort(m_astRole_arraylen);
            for (int i = 0; i < m_astRole_arraylen; i++)
            {
                int pointSave = tpack.GetCurrentPosition();
                int objSize = buffersize - pointSave;
                m_astRole[i].Encode(ref buffer, ref objSize, pointSave);
                tpack.SetPointOffset(objSize);
            }
            // Len can only be set once the body's size is known, so the header is written last. On
            // return, buffersize holds header plus body.
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_astRole_arraylen = tpack.UnPackShort();
            // Decoding replaces the whole array. A count of 0 leaves an empty array, matching the
            // field's default.
            m_astRole = new RoleDynamicInfo[m_astRole_arraylen];
            for (int i = 0; i < m_astRole_arraylen; i++)
            {
                m_astRole[i] = new RoleDynamicInfo();
                tpack.SetPointOffset(m_astRole[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
