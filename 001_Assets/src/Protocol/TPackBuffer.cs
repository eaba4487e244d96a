/*
 * Keeps a write position in the given array, and each Pack call advances it by the field's size,
 * so fields must be packed in the order the reader unpacks them. GetSize is the count of bytes
 * written since startIndex. The array must already be long enough for every field.
 */
using System;
using System.Buffers.Binary;

namespace Protocol
{
    /// <summary>
    /// Writes protocol fields little-endian into a caller's buffer from startIndex on. A nested
    /// record packs itself at GetCurrentPosition, and SetPointOffset then moves past what it wrote.
    /// </summary>
    public class TPackBuffer
    {
        private byte[] _buffer;
        private int _start;
        private int _position;

        public TPackBuffer(ref byte[] buffer, int buffersize, int startIndex)
        {
            _buffer = buffer;
            _start = startIndex;
            _position = startIndex;
        }

        public void PackByte(byte value)
        {
            _buffer[_position++] = value;
        }

        public void PackShort(short value)
        {
            // A short of 0x0102 is written as the bytes 0x02 then 0x01, and the position moves by
            // 2.
            BinaryPrimitives.WriteInt16LittleEndian(_buffer.AsSpan(_position, sizeof(short)), value);
            _position += sizeof(short);
        }

        public void PackInt(int value)
        {
            BinaryPrimitives.WriteInt32LittleEndian(_buffer.AsSpan(_position, sizeof(int)), value);
            _position += sizeof(int);
        }

        public void PackByteArray(ref byte[] value)
        {
            // A null array writes nothing and leaves the position where it was. No length is
            // written, so the reader must get the length elsewhere.
            if (value == null)
                return;
            Buffer.BlockCopy(value, 0, _buffer, _position, value.Length);
            _position += value.Length;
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
