/*
 * Reads little-endian primitive values and length-prefixed strings from a stream, mirroring the
 * BinaryWriter in this namespace. Fixed-width reads go through FillBuffer into a 16-byte scratch
 * buffer, and the value is then built from the first bytes of that buffer. ReadInt32, and so
 * ReadString, switches to a 7-bit variable-length integer when the stream cannot seek, matching
 * the writer's choice. Dispose closes or only flushes the stream depending on leaveOpen, then
 * drops the stream and buffer. Reset clears only the disposed flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    [SuppressMessage("Apple", "AV1551")]
    internal sealed class BinaryReader : IDisposable
    {
        #region Fields

        /// <summary>
        /// Scratch space for fixed-width reads; 16 bytes covers the widest value read here, which
        /// is 8 bytes.
        /// </summary>
        private byte[] _buffer;
        private readonly bool _leaveOpen;
        private Stream _stream;
        private readonly Encoding _encoding;
        private bool _disposed;

        #endregion

        #region Constructors

        public BinaryReader(Stream stream) : this(stream, Encoding.UTF8, false)
        {
        }

        /// <summary>
        /// Both arguments are required; leaveOpen decides whether Dispose closes the stream or only
        /// flushes it.
        /// </summary>
        public BinaryReader(Stream stream, Encoding encoding, bool leaveOpen)
        {
            if (stream is null)
                throw new ArgumentNullException(nameof(stream));

            if (encoding is null)
                throw new ArgumentNullException(nameof(encoding));

            _stream = stream;
            _encoding = encoding;
            _leaveOpen = leaveOpen;
            _buffer = new byte[16];
        }

        #endregion

        #region Properties

        public Stream BaseStream
        {
            get { return _stream; }
        }

        #endregion

        #region Methods

        #region Protected

        /// <summary>
        /// The body runs once per instance; disposing is not consulted, so the stream is closed or
        /// flushed the same way on every path.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (_stream != null)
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
                // After this, the stream and buffer are null, so any later read throws a
                // NullReferenceException instead of reaching the stream.
                _stream = null;
                _buffer = null;

                _disposed = true;
            }
        }

        #endregion

        #region Internal

        internal static void ThrowEndOfFileException()
        {
            throw new EndOfStreamException("Could not read from stream.");
        }

        /// <summary>
        /// Clears only the disposed flag; it does not bring back a stream or buffer that Dispose
        /// already released.
        /// </summary>
        internal void Reset()
        {
            _disposed = false;
        }

        #endregion

        #region Public

        /// <summary>
        /// Any nonzero byte reads as true, so 0x02 gives true just like 0x01.
        /// </summary>
        public bool ReadBoolean()
        {
            FillBuffer(1);
            return _buffer[0] != 0;
        }

        /// <summary>
        /// Takes eight bytes from the scratch buffer starting at index without reading the stream,
        /// so an earlier fill must already have placed them there.
        /// </summary>
        public long ReadInt64LE(int index)
        {
            if (!BitConverter.IsLittleEndian)
            {
                byte[] buffer = _buffer;
                byte[] array = new byte[8];
                Array.Reverse(buffer, index, 8);
                return BitConverter.ToInt64(array, 0);
            }

            return BitConverter.ToInt64(_buffer, index);
        }

        /// <summary>
        /// At end of stream Stream.ReadByte returns -1, and the cast turns that into 255.
        /// </summary>
        public byte ReadByte()
        {
            return (byte)_stream.ReadByte();
        }

        /// <summary>
        /// Non-seekable streams are read in a loop until Read returns 0. If fewer than length bytes
        /// arrive, a trimmed copy holding exactly the bytes read is returned; for example, asking
        /// for 10 bytes and getting 6 returns a 6-byte array.
        /// </summary>
        public byte[] ReadBytes(int length)
        {
            var result = new byte[length];

            if (!_stream.CanSeek)
            {
                int num;
                var offset = 0;

                // length shrinks by each chunk's size, so the next Read asks only for the
                // remaining bytes.
                while (0 < (num = _stream.Read(result, offset, length)))
                {
                    offset += num;
                    length -= num;
                }

                if (offset != result.Length)
                {
                    var array2 = new byte[offset];
                    Array.Copy(result, array2, offset);
                    return array2;
                }

                return result;
            }

            // A seekable stream gets a single Read call, and the returned array is always length
            // bytes long, whatever count Read reports.
            _stream.Read(result, 0, length);

            return result;
        }

        public ushort ReadUInt16()
        {
            FillBuffer(2);
            // Low byte first: the bytes 0x34, 0x12 give 0x1234.
            return (ushort)(_buffer[0] | _buffer[1] << 8);
        }

        /// <summary>
        /// Seekable streams hold a fixed four-byte little-endian value, other streams a 7-bit
        /// encoded value, matching BinaryWriter.Write(int).
        /// </summary>
        public int ReadInt32()
        {
            if (_stream.CanSeek)
            {
                FillBuffer(4);
                int num = _buffer[0] | _buffer[1] << 8 | _buffer[2] << 16 | _buffer[3] << 24;

                return num;
            }

            int num2 = 0;
            int num3 = 0;
            // Each byte adds its low 7 bits at shift 0, 7, 14, 21 and then 28, and a clear high
            // bit ends the value. For example, 0xAC then 0x02 gives 0x2C | (0x02 << 7) = 300.
            // After five bytes the shift reaches 35 and the loop stops with whatever it has built
            // so far.
            while (num3 != 35)
            {
                int num4 = _stream.ReadByte();
                if (num4 < 0)
                {
                    // A negative ReadByte result means the stream ended in the middle of a value.
                    ThrowEndOfFileException();
                }

                num2 |= (num4 & 127) << num3;
                num3 += 7;

                if ((num4 & 128) == 0)
                {
                    return num2;
                }
            }

            return num2;
        }

        public long ReadInt64()
        {
            FillBuffer(8);
            // The low word is built from bytes 0–3 and the high word from bytes 4–7, then they are
            // joined as high << 32 | low.
            uint num = (uint)(_buffer[0] | _buffer[1] << 8 | _buffer[2] << 16 | _buffer[3] << 24);
            uint num2 = (uint)(_buffer[4] | _buffer[5] << 8 | _buffer[6] << 16 | _buffer[7] << 24);

            long num3 = (long)((ulong)num2 << 32 | num);

            return num3;
        }

        /// <summary>
        /// The length prefix comes from ReadInt32, so its encoding follows the
        /// seekable/non-seekable rule; the bytes are decoded with the constructor's encoding, UTF-8
        /// by default.
        /// </summary>
        public string ReadString()
        {
            var length = ReadInt32();
            var bytes = ReadBytes(length);

            return _encoding.GetString(bytes);
        }

        public uint ReadUInt32()
        {
            FillBuffer(4);
            uint result = (uint)(_buffer[0] | _buffer[1] << 8 | _buffer[2] << 16 | _buffer[3] << 24);

            return result;
        }

        #endregion

        #region Private

        /// <summary>
        /// Reads numBytes into the start of the scratch buffer and throws EndOfStreamException on a
        /// short read. This happens only for seekable streams of nonzero length; otherwise nothing
        /// is read and the buffer keeps its earlier contents.
        /// </summary>
        private void FillBuffer(int numBytes)
        {
            if (_stream.CanSeek && 0 < _stream.Length)
            {
                if (_stream.Read(_buffer, 0, numBytes) < numBytes)
                {
                    ThrowEndOfFileException();
                }
            }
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
