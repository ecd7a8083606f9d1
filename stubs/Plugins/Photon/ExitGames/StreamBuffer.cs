// Stands in for ExitGames.Client.Photon.StreamBuffer (Photon3Unity3D): a growable byte stream with a read/write position.
using System;

namespace ExitGames.Client.Photon
{
    public class StreamBuffer
    {
        private byte[] _buffer;
        private int _length;
        private int _position;

        public StreamBuffer(int size = 0)
        {
            _buffer = new byte[Math.Max(size, 16)];
        }

        public StreamBuffer(byte[] buffer)
        {
            _buffer = buffer ?? new byte[0];
            _length = _buffer.Length;
        }

        public int Position
        {
            get { return _position; }
            set
            {
                _position = value;
                if (_position > _length)
                {
                    EnsureCapacity(_position);
                    _length = _position;
                }
            }
        }

        public void Write(byte[] buffer, int srcOffset, int count)
        {
            EnsureCapacity(_position + count);
            Buffer.BlockCopy(buffer, srcOffset, _buffer, _position, count);
            _position += count;
            if (_position > _length)
            {
                _length = _position;
            }
        }

        public void WriteByte(byte value)
        {
            EnsureCapacity(_position + 1);
            _buffer[_position++] = value;
            if (_position > _length)
            {
                _length = _position;
            }
        }

        public int Read(byte[] buffer, int dstOffset, int count)
        {
            int available = Math.Max(0, Math.Min(count, _length - _position));
            Buffer.BlockCopy(_buffer, _position, buffer, dstOffset, available);
            _position += available;
            return available;
        }

        public byte ReadByte()
        {
            if (_position >= _length)
            {
                throw new InvalidOperationException("StreamBuffer: read past the end");
            }
            return _buffer[_position++];
        }

        public byte[] ToArray()
        {
            byte[] result = new byte[_length];
            Buffer.BlockCopy(_buffer, 0, result, 0, _length);
            return result;
        }

        private void EnsureCapacity(int size)
        {
            if (size <= _buffer.Length)
            {
                return;
            }
            byte[] grown = new byte[Math.Max(size, _buffer.Length * 2)];
            Buffer.BlockCopy(_buffer, 0, grown, 0, _length);
            _buffer = grown;
        }
    }
}
