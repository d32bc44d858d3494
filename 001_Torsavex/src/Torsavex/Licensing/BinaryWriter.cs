/*
 * Writes little-endian primitive values, raw bytes and length-prefixed strings to a stream, in the
 * layout the BinaryReader in this namespace reads back. Fixed-width values are staged in a 16-byte
 * scratch buffer and written with one call. Write(int) uses four fixed bytes on seekable streams
 * and a 7-bit variable-length form on others, so the reader must see a stream with the same
 * seekability. Dispose closes the stream, or only flushes it when leaveOpen is set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    [SuppressMessage("Apple", "AV1551")]
    [SuppressMessage("Apple", "AV1555")]
    [SuppressMessage("Apple", "AV1564")]
    [SuppressMessage("Security", "CC0119:Require string comparison")]
    internal sealed class BinaryWriter : IDisposable
    {
        #region Fields

        private readonly Stream _stream;
        private readonly bool _leaveOpen;
        private byte[] _buffer;
        private bool _disposed;
        private readonly Encoding _encoding;

        #endregion

        #region Constructors

        public BinaryWriter(Stream stream) : this(stream, Encoding.UTF8, false)
        {
        }

        /// <summary>
        /// Both arguments are required; the one-argument constructor uses UTF-8 and closes the
        /// stream on Dispose.
        /// </summary>
        public BinaryWriter(Stream stream, Encoding encoding, bool leaveOpen)
        {
            if (stream is null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            if (encoding is null)
            {
                throw new ArgumentNullException(nameof(encoding));
            }

            _stream = stream;
            _leaveOpen = leaveOpen;
            _buffer = new byte[16];
            _encoding = encoding;
        }

        #endregion

        #region Methods

        #region Protected

        /// <summary>
        /// The finally block marks the writer disposed even when Close or Flush throws, so a second
        /// call does nothing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            try
            {
                if (!_disposed)
                {
                    if (!_leaveOpen)
                    {
                        _stream.Close();
                    }
                    else
                    {
                        _stream.Flush();
                    }
                }
            }
            finally
            {
                _disposed = true;
            }
        }

        #endregion

        #region Public

        public void Write(bool value)
        {
            // true is stored as 1 and false as 0; the reader treats any nonzero byte as true.
            _buffer[0] = value ? (byte)1 : (byte)0;
            _stream.Write(_buffer, 0, 1);
        }

        /// <summary>
        /// Seeks to the absolute offset index before writing, so this overwrites eight bytes there
        /// instead of appending, and the position ends just past them. BitConverter uses the host's
        /// byte order.
        /// </summary>
        public void Write(long value, int index)
        {
            var buffer = BitConverter.GetBytes(value);
            _stream.Seek(index, SeekOrigin.Begin);
            _stream.Write(buffer, 0, buffer.Length);
        }

        public void WriteBytes(byte[] value)
        {
            _stream.Write(value, 0, value.Length);
        }

        /// <summary>
        /// Low byte first: 0x1234 is written as 0x34, 0x12, the order ReadUInt16 expects.
        /// </summary>
        public void Write(short value)
        {
            _buffer[0] = (byte)value;
            _buffer[1] = (byte)(value >> 8);

            _stream.Write(_buffer, 0, 2);
        }

        public void Write(int value)
        {
            if (_stream.CanSeek)
            {
                _buffer[0] = (byte)value;
                _buffer[1] = (byte)(value >> 8);
                _buffer[2] = (byte)(value >> 16);
                _buffer[3] = (byte)(value >> 24);
                _stream.Write(_buffer, 0, 4);
                return;
            }

            // The cast to uint makes a negative value encode as its 32-bit pattern, which takes
            // five bytes. Each byte carries 7 bits, with the high bit set while more bytes follow,
            // so 300 becomes 0xAC, 0x02.
            var remaining = (uint)value;
            while (remaining >= 128)
            {
                _stream.WriteByte((byte)(remaining | 128));
                remaining >>= 7;
            }

            _stream.WriteByte((byte)remaining);
        }

        /// <summary>
        /// Eight bytes, lowest first, matching BinaryReader.ReadInt64.
        /// </summary>
        public void Write(long value)
        {
            _buffer[0] = (byte)value;
            _buffer[1] = (byte)(value >> 8);
            _buffer[2] = (byte)(value >> 16);
            _buffer[3] = (byte)(value >> 24);
            _buffer[4] = (byte)(value >> 32);
            _buffer[5] = (byte)(value >> 40);
            _buffer[6] = (byte)(value >> 48);
            _buffer[7] = (byte)(value >> 56);
            _stream.Write(_buffer, 0, 8);
        }

        /// <summary>
        /// The prefix is the encoded byte count, not the character count. It goes through
        /// Write(int), so its width depends on whether the stream can seek.
        /// </summary>
        public void WriteString(string value)
        {
            var bytes = _encoding.GetBytes(value);

            Write(bytes.Length);
            WriteBytes(bytes);
        }

        public void Write(uint value)
        {
            _buffer[0] = (byte)value;
            _buffer[1] = (byte)(value >> 8);
            _buffer[2] = (byte)(value >> 16);
            _buffer[3] = (byte)(value >> 24);
            _stream.Write(_buffer, 0, 4);
        }

        #endregion

        #region Operators

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion
    }
}
