/*
 * Encodes a role's base ID, its name as a length-prefixed byte string and its army rank byte, and
 * decodes them in the same order, as the records of a RoomInfo player list.
 */
namespace CProto
{
    public class SimpleRoleBase
    {
        public uint m_dwBaseID;
        public byte[] m_szName;
        public short m_szName_arraylen;
        public byte m_cArmyRank;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int)this.m_dwBaseID);
            buffer2.PackShort(this.m_szName_arraylen);
            buffer2.PackByteArray(ref this.m_szName);
            buffer2.PackByte(this.m_cArmyRank);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwBaseID = (uint)buffer2.UnPackInt();
            this.m_szName_arraylen = buffer2.UnPackShort();
            this.m_szName = buffer2.UnPackByteArray(this.m_szName_arraylen);
            // The rank sits after the name bytes, so it is found only if the name length just read
            // matches the bytes written.
            this.m_cArmyRank = buffer2.UnPackByte();
            return buffer2.GetSize();
        }
    }
}
