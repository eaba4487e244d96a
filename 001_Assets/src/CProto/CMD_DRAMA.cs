namespace CProto
{
    /// <summary>
    /// The server starts a drama (a DramaData id) for the master.
    /// </summary>
    public class CMD_DRAMA_PLAYSC : ActivityMsg
    {
        public short m_wDramaID;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackShort(m_wDramaID);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_wDramaID = tpack.UnPackShort();
        }
    }
}
