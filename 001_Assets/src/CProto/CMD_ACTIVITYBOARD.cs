/*
 * Packs and unpacks the bodies of the activity-board messages. The two requests with no fields of
 * their own come first, then the replies. PackBody and UnpackBody walk the fields in one fixed
 * order and write a short count before each array or byte string. Nested ActivityBoardInfo and
 * ActivityBoardBlock elements are encoded in place at the packer's current position. Their byte
 * counts then go to SetPointOffset, so the next field follows them. Packing and unpacking must
 * keep the same order, or every later field is read from the wrong place.
 */
using System;

namespace CProto
{
    /// <summary>
    /// Declares nothing of its own, so its body handling is whatever EmptyBodyMsg provides.
    /// </summary>
    public class CMD_ACTIVITYBOARD_LISTCS : EmptyBodyMsg
    {
    }

    /// <summary>
    /// The activities the board lists, each an id and a name.
    /// </summary>
    public class CMD_ACTIVITYBOARD_LISTSC : ActivityMsg
    {
        /// <summary>
        /// Number of entries packed and read. When packing it must not exceed m_list.Length, or
        /// indexing m_list throws IndexOutOfRangeException.
        /// </summary>
        public short m_list_arraylen;
        public ActivityBoardInfo[] m_list;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackShort(m_list_arraylen);
            for (int i = 0; i < m_list_arraylen; i++)
            {
                // Each element is encoded at the cursor and given the bytes left in the buffer as
                // rest. Its Encode hands back its written size in rest, and SetPointOffset
                // receives that so the next element follows it.
                int position = tpack.GetCurrentPosition();
                int rest = buffersize - position;
                m_list[i].Encode(ref buffer, ref rest, position);
                tpack.SetPointOffset(rest);
            }
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_list_arraylen = tpack.UnPackShort();
            // A negative count read from the buffer makes this allocation throw. A count of zero
            // gives an empty array and skips the loop.
            m_list = new ActivityBoardInfo[m_list_arraylen];
            for (int i = 0; i < m_list_arraylen; i++)
            {
                m_list[i] = new ActivityBoardInfo();
                // Decode returns the bytes this entry consumed, and SetPointOffset takes that
                // count so the next entry starts after it.
                tpack.SetPointOffset(m_list[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
        }
    }

    public class CMD_ACTIVITYBOARD_DETAILCS : ActivityMsg
    {
        public uint m_dwActivityID;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            // The uint id is cast to int for packing and back on unpacking, which keeps all 32
            // bits: 4000000000 goes out as -294967296 and returns as 4000000000.
            tpack.PackInt((int)m_dwActivityID);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dwActivityID = (uint)tpack.UnPackInt();
        }
    }

    /// <summary>
    /// One board activity's content: its blocks of text, goal and rewards.
    /// </summary>
    public class CMD_ACTIVITYBOARD_DETAILSC : CMD_ACTIVITYBOARD_DETAILCS
    {
        public short m_blocks_arraylen;
        public ActivityBoardBlock[] m_blocks;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            // The activity id from the request class is packed first and the blocks after it.
            // UnpackBody reads them in the same order, so neither side can change the order alone.
            base.PackBody(tpack, ref buffer, buffersize);
            tpack.PackShort(m_blocks_arraylen);
            for (int i = 0; i < m_blocks_arraylen; i++)
            {
                int position = tpack.GetCurrentPosition();
                int rest = buffersize - position;
                m_blocks[i].Encode(ref buffer, ref rest, position);
                tpack.SetPointOffset(rest);
            }
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            base.UnpackBody(tpack, ref buffer, tailIndex);
            m_blocks_arraylen = tpack.UnPackShort();
            m_blocks = new ActivityBoardBlock[m_blocks_arraylen];
            for (int i = 0; i < m_blocks_arraylen; i++)
            {
                m_blocks[i] = new ActivityBoardBlock();
                tpack.SetPointOffset(m_blocks[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
        }
    }

    public class CMD_ACTIVITYBOARD_TEXTCS : EmptyBodyMsg
    {
    }

    /// <summary>
    /// The board's notice: a title and its text.
    /// </summary>
    public class CMD_ACTIVITYBOARD_TEXTSC : ActivityMsg
    {
        public short m_Title_arraylen;
        public byte[] m_Title;
        public short m_szDesc_arraylen;
        public byte[] m_szDesc;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackShort(m_Title_arraylen);
            // The decoder reads exactly m_Title_arraylen bytes after the count, so the count must
            // match what PackByteArray writes for m_Title. The same holds for m_szDesc and its
            // count.
            tpack.PackByteArray(ref m_Title);
            tpack.PackShort(m_szDesc_arraylen);
            tpack.PackByteArray(ref m_szDesc);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_Title_arraylen = tpack.UnPackShort();
            m_Title = tpack.UnPackByteArray(m_Title_arraylen);
            m_szDesc_arraylen = tpack.UnPackShort();
            m_szDesc = tpack.UnPackByteArray(m_szDesc_arraylen);
        }
    }
}
