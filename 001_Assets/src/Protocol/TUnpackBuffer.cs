/*
 * Mirrors TPackBuffer: each UnPack call reads at the current position and advances it by the
 * field's size. Take checks every read against tailIndex first, so a short message throws before
 * any byte is read. GetSize is the count of bytes read since startIndex.
 */
using System;
using System.Buffers.Binary;

namespace Protocol
{
    /// <summary>
    /// Reads protocol fields little-endian from startIndex on. A read that would pass tailIndex
    /// throws IndexOutOfRangeException.
    /// </summary>
    public class TUnpackBuffer
    {
        private byte[] _buffer;
        private int _start;
        private int _position;
        private int _tail;

        public TUnpackBuffer(ref byte[] buffer, int startIndex, int tailIndex)
        {
            _buffer = buffer;
            _start = startIndex;
            _position = startIndex;
            _tail = tailIndex;
        }

        private int Take(int count)
        {
            // The end is exclusive. With position 8 and tail 10, a short fits and ends at 10, but
            // an int would end at 12, so it throws and the position stays at 8.
            if (count < 0 || _position + count > _tail)
                throw new IndexOutOfRangeException("Protocol read past the end of the message.");
            int at = _position;
            _position += count;
            return at;
        }

        public byte UnPackByte()
        {
            return _buffer[Take(sizeof(byte))];
        }

        public short UnPackShort()
        {
            return BinaryPrimitives.ReadInt16LittleEndian(_buffer.AsSpan(Take(sizeof(short)), sizeof(short)));
        }

        public int UnPackInt()
        {
            return BinaryPrimitives.ReadInt32LittleEndian(_buffer.AsSpan(Take(sizeof(int)), sizeof(int)));
        }

        public byte[] UnPackByteArray(short length)
        {
            // A length of 0 returns an empty array and leaves the position unchanged.
            var value = new byte[length];
            Buffer.BlockCopy(_buffer, Take(length), value, 0, length);
            return value;
        }

        public int GetCurrentPosition()
        {
            return _position;
        }

        public void SetPointOffset(int offset)
        {
            _position += offset;
        }

        public int GetSize()
        {
            return _position - _start;
        }
    }
}
