/*
 * Encodes a room as its ID, a player count and that many SimpleRoleBase records written back to
 * back, and decodes the same layout. Each nested record is placed at the outer writer's current
 * position and its reported size moves that position on.
 */
namespace CProto
{
    public class RoomInfo
    {
        public uint m_RoomID;
        public SimpleRoleBase[] m_PlayerList;
        public short m_PlayerList_arraylen;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int) this.m_RoomID);
            buffer2.PackShort(this.m_PlayerList_arraylen);
            // The loop runs on m_PlayerList_arraylen, so m_PlayerList must hold at least that many
            // entries.
            for (int index = 0; index < this.m_PlayerList_arraylen; index++)
            {
                int currentPosition = buffer2.GetCurrentPosition();
                int num3 = buffersize - currentPosition;
                this.m_PlayerList[index].Encode(ref buffer, ref num3, currentPosition);
                buffer2.SetPointOffset(num3);
            }
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_RoomID = (uint) buffer2.UnPackInt();
            this.m_PlayerList_arraylen = buffer2.UnPackShort();
            // A count of 0 yields an empty list; for 2, two records are read in turn, the second
            // starting where the first's returned size ends.
            this.m_PlayerList = new SimpleRoleBase[this.m_PlayerList_arraylen];
            for (int index = 0; index < this.m_PlayerList_arraylen; index++)
            {
                int currentPosition = buffer2.GetCurrentPosition();
                SimpleRoleBase role = new SimpleRoleBase();
                int num3 = role.Decode(ref buffer, currentPosition, tailIndex);
                buffer2.SetPointOffset(num3);
                this.m_PlayerList[index] = role;
            }
            return buffer2.GetSize();
        }
    }
}
