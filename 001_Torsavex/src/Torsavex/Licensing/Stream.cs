/*
 * Reads and writes a little-endian binary format that the two classes share. Integers are stored
 * least-significant byte first and a bool takes four bytes. Strings and byte arrays carry an int32
 * length prefix, a null string is written as -1, and DateTimes are stored as int64 ticks.
 * Fixed-size values are read through Fill, which pulls exactly the bytes needed into a scratch
 * buffer and resets the index to its start. Strings and byte arrays are read straight from the
 * stream. Both classes dispose the underlying stream unless leaveOpen is set.
 */
using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class BinaryStreamReader : IDisposable
    {
        public BinaryStreamReader(Stream stream)
            : this(stream, Encoding.UTF8, false) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryStreamReader"/>.
        /// </summary>
        /// <param name="stream">
        /// The stream to read from.  This must be readable.
        /// </param>
        /// <param name="encoding">
        /// The text encoding.
        /// </param>
        /// <param name="leaveOpen">
        /// True to leave the underlying stream open when the reader is
        /// disposed; otherwise false.
        /// </param>
        public BinaryStreamReader(Stream stream, Encoding encoding, bool leaveOpen)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (encoding == null)
                throw new ArgumentNullException("encoding");

            _stream = stream;
            _encoding = encoding;
            _leaveOpen = leaveOpen;
            // The scratch buffer holds at most 8 bytes per fixed-size value.
            _buffer = new byte[_cBufferSize];
        }

        /// <summary>
        /// The underlying stream.
        /// </summary>
        public Stream BaseStream
        {
            get { return _stream; }
        }

        /// <summary>
        /// Releases all resources used by the current instance of the
        /// <see cref="BinaryStreamReader"/> class. Unmanaged resources are always
        /// released and managed resources are released when
        /// <paramref name="disposing"/> is true.
        /// </summary>
        /// <param name="disposing">
        /// True to release managed resources.
        /// </param>
        protected void Dispose(bool disposing)
        {
            // There are no unmanaged resources; disposing closes the stream only when leaveOpen is
            // false.
            if (disposing && !_leaveOpen)
                _stream.Dispose();
            return;
        }

        /// <summary>
        /// Releases all resources used by the current instance of the <see cref="BinaryStreamReader"/> class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Raises an error that the end of stream was reached
        /// prematurely.
        /// </summary>
        internal static void EndOfStream()
        {
            throw new EndOfStreamException("Prematurely reached the end of the stream.");
        }

        /// <summary>
        /// Resets the read position to the beginning of the buffer.
        /// </summary>
        internal void Reset()
        {
            // Only the index into the scratch buffer moves; the stream position is unchanged.
            _readerIndex = 0;
        }

        #region base types

        public bool ReadBool()
        {
            // Any non-zero int32 counts as true, which matches the 01 00 00 00 that WriteBool
            // writes.
            int result = ReadInt32();

            return (result != 0);
        }

        /// <summary>
        /// Assembles count bytes into a long, lowest byte first; for example, bytes 34 12 with
        /// count 2 give 0x1234.
        /// </summary>
        public long Read(int count)
        {
            Fill(count);
            long result = 0;
            for (int i = 0; i < count; ++i)
                result |= (long)_buffer[_readerIndex + i] << (i * 8);
            _readerIndex += count;

            return (result);
        }

        public byte ReadUInt8()
        {
            Fill(1);
            byte result = _buffer[_readerIndex];
            ++_readerIndex;

            return (result);
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than requested, so the loop repeats until length
        /// bytes have arrived, and a zero return raises EndOfStreamException. A length of 0 returns
        /// an empty array.
        /// </summary>
        public byte[] ReadUInt8(int length)
        {
            byte[] result = new byte[length];
            int totalRead = 0;
            while (totalRead < length)
            {
                int numRead = Read(result, totalRead, length - totalRead);
                if (numRead == 0)
                    EndOfStream();
                totalRead += numRead;
            }

            return (result);
        }

        public ushort ReadUInt16()
        {
            Fill(2);
            // For example, buffer bytes 34 12 give 0x1234.
            ushort result = (ushort)(((int)_buffer[_readerIndex + 1] << 8)
                + (int)_buffer[_readerIndex]);
            _readerIndex += 2;
            
            return (result);
        }

        public int ReadInt32()
        {
            Fill(4);
            // The top byte lands in the sign bit, so FF FF FF FF reads as -1, the marker that
            // ReadString treats as null.
            int result = ((int)_buffer[_readerIndex + 3] << 24)
                + ((int)_buffer[_readerIndex + 2] << 16)
                + ((int)_buffer[_readerIndex + 1] << 8)
                + ((int)_buffer[_readerIndex]);
            _readerIndex += 4;

            return (result);
        }

        public uint ReadUInt32()
        {
            Fill(4);
            uint result = ((uint)_buffer[_readerIndex + 3] << 24)
                + ((uint)_buffer[_readerIndex + 2] << 16)
                + ((uint)_buffer[_readerIndex + 1] << 8)
                + ((uint)_buffer[_readerIndex]);
            _readerIndex += 4;

            return (result);
        }

        public long ReadInt64()
        {
            Fill(8);
            long result = ((long)_buffer[_readerIndex + 7] << 56)
                + ((long)_buffer[_readerIndex + 6] << 48)
                + ((long)_buffer[_readerIndex + 5] << 40)
                + ((long)_buffer[_readerIndex + 4] << 32)
                + ((long)_buffer[_readerIndex + 3] << 24)
                + ((long)_buffer[_readerIndex + 2] << 16)
                + ((long)_buffer[_readerIndex + 1] << 8)
                + ((long)_buffer[_readerIndex]);
            _readerIndex += 8;

            return (result);
        }

        public string ReadString()
        {
            // A negative length means null and zero means an empty string; neither case reads any
            // further bytes.
            int length = ReadInt32();

            if (length < 0)
                return null;
            if (length == 0)
                return (string.Empty);

            byte[] bytes = new byte[length];
            int totalRead = 0;
            do
            {
                // Reads directly into a right-sized array and bypasses the scratch buffer, looping
                // until length bytes have arrived because Stream.Read may return fewer.
                int numRead = _stream.Read(bytes, totalRead, length - totalRead);
                if (numRead == 0)
                    EndOfStream();
                totalRead += numRead;
            } while (totalRead < length);
            return (_encoding.GetString(bytes));
        }

        public DateTime ReadUtcDateTime()
        {
            // The stored ticks are used as-is and only the Kind is set, with no time-zone
            // conversion.
            long cTicks = ReadInt64();
            return (new DateTime(cTicks, DateTimeKind.Utc));
        }

        public DateTime ReadLocalDateTime()
        {
            long cTicks = ReadInt64();
            return (new DateTime(cTicks, DateTimeKind.Local));
        }

        public DateTime ReadUnspecifiedDateTime()
        {
            long cTicks = ReadInt64();
            return (new DateTime(cTicks, DateTimeKind.Unspecified));
        }

        public byte[] ReadBytes()
        {
            // A negative length prefix makes Array.CreateInstance throw. A positive length must be
            // satisfied by a single Read call, otherwise EndOfStreamException is thrown.
            byte[] bytes = (byte[])Array.CreateInstance(typeof(byte), ReadInt32());
            if (bytes.Length > 0)
            {
                int readCount = _stream.Read(bytes, 0, bytes.Length);
                if (readCount != bytes.Length)
                    throw new EndOfStreamException();
            }
            return (bytes);
        }

        #endregion

        #region data management

        // Fetches the requested number of bytes from the underlying stream.
        private void Fill(int count)
        {
            // Always fills from index 0, overwriting the previous contents, and zeroes
            // _readerIndex so that the caller decodes from the buffer's start; a zero return from
            // the stream raises EndOfStreamException.
            int totalRead = 0;
            while (totalRead < count)
            {
                int numRead = Read(_buffer, totalRead, count - totalRead);
                if (numRead == 0)
                    EndOfStream();
                totalRead += numRead;
            }
            _readerIndex = 0;
        }

        private int Read(byte[] buffer, int offset, int count)
        {
            return (_stream.Read(buffer, offset, count));
        }

        #endregion

        #region data

        private readonly Stream _stream;
        private readonly Encoding _encoding;
        private readonly bool _leaveOpen;

        private const int _cBufferSize = 4098;
        private byte[] _buffer;

        private int _readerIndex = 0;

        #endregion
    }

    sealed class BinaryStreamWriter : IDisposable
    {
        public BinaryStreamWriter(Stream fs)
            : this(fs, Encoding.UTF8, false) { }

        public BinaryStreamWriter(Stream fs, Encoding encoding, bool leaveOpen)
        {
            if (fs == null)
                throw new ArgumentNullException("fs");
            if (encoding == null)
                throw new ArgumentNullException("encoding");

            _stream = fs;
            _encoding = encoding;
            _buffer = new byte[_cBufferSize];
            _leaveOpen = leaveOpen;
        }

        protected void Dispose(bool disposing)
        {
            // Flushes even when leaveOpen is true, so a buffered stream has received every byte
            // before the writer goes away.
            _stream.Flush();
            if (disposing && !_leaveOpen)
                _stream.Dispose();
            return;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Reset()
        {
            // Moves the stream back to its start, which needs a seekable stream; writes after this
            // overwrite the earlier bytes.
            _stream.Position = 0;
        }

        #region base types

        public void WriteUInt8(byte value)
        {
            _buffer[0] = value;
            _stream.Write(_buffer, 0, 1);
        }

        public void WriteUInt8(byte[] bytes)
        {
            _stream.Write(bytes, 0, bytes.Length);
        }

        public void WriteInt16(short value)
        {
            // ReadUInt16 decodes this same layout as unsigned, so a value of -1 reads back as
            // 65535.
            _buffer[0] = (byte)(value & 0xFF);
            _buffer[1] = (byte)((value >> 8) & 0xFF);
            _stream.Write(_buffer, 0, 2);
        }

        public void WriteInt32(int value)
        {
            _buffer[0] = (byte)(value & 0xFF);
            _buffer[1] = (byte)((value >> 8) & 0xFF);
            _buffer[2] = (byte)((value >> 16) & 0xFF);
            _buffer[3] = (byte)((value >> 24) & 0xFF);
            _stream.Write(_buffer, 0, 4);
        }

        public void WriteUInt32(uint value)
        {
            _buffer[0] = (byte)(value & 0xFF);
            _buffer[1] = (byte)((value >> 8) & 0xFF);
            _buffer[2] = (byte)((value >> 16) & 0xFF);
            _buffer[3] = (byte)((value >> 24) & 0xFF);
            _stream.Write(_buffer, 0, 4);
        }
        public void WriteBool(bool value)
        {
            // A bool takes a full int32 so that ReadBool can decode it with ReadInt32.
            _buffer[0] = (byte)(value ? 1 : 0);
            _buffer[1] = (byte)0;
            _buffer[2] = (byte)0;
            _buffer[3] = (byte)0;
            _stream.Write(_buffer, 0, 4);
        }

        public void WriteInt64(long value)
        {
            _buffer[0] = (byte)(value & 0xFF);
            _buffer[1] = (byte)((value >> 8) & 0xFF);
            _buffer[2] = (byte)((value >> 16) & 0xFF);
            _buffer[3] = (byte)((value >> 24) & 0xFF);
            _buffer[4] = (byte)((value >> 32) & 0xFF);
            _buffer[5] = (byte)((value >> 40) & 0xFF);
            _buffer[6] = (byte)((value >> 48) & 0xFF);
            _buffer[7] = (byte)((value >> 56) & 0xFF);
            _stream.Write(_buffer, 0, 8);
        }

        public void WriteString(string value)
        {
            if (value == null)
            {
                // Writes FF FF FF FF, which ReadString decodes as -1 and returns as null.
                WriteInt32(unchecked((int)0xffffffff));
            }
            else
            {
                // The prefix is the encoded byte count, not the character count; in UTF-8, "é"
                // gives a length of 2.
                byte[] bytes = _encoding.GetBytes(value);
                WriteInt32(bytes.Length);
                _stream.Write(bytes, 0, bytes.Length);
            }
        }

        public void WriteBytes(byte[] bytes)
        {
            // Same length-prefixed layout that ReadBytes expects.
            WriteInt32(bytes.Length);
            _stream.Write(bytes, 0, bytes.Length);
        }

        public void WriteUtcDateTime(DateTime value)
        {
            // The value is converted to UTC first, so a Local time shifts by its offset;
            // ReadUtcDateTime gives back a UTC value.
            WriteInt64(value.ToUniversalTime().Ticks);
        }

        public void WriteLocalDateTime(DateTime value)
        {
            WriteInt64(value.ToLocalTime().Ticks);
        }

        public void WriteUnspecifiedDateTime(DateTime value)
        {
            // The ticks are written unchanged and the Kind is not stored.
            WriteInt64(value.Ticks);
        }

        #endregion

        #region data management

        public void Write(long value, int count)
        {
            // Inverse of the reader's Read(count): the value 0x1234 with count 2 writes 34 12.
            for (int i = 0; i < count; ++i)
                _buffer[i] = (byte)((value >> (i * 8)) & 0xFF);
            _stream.Write(_buffer, 0, count);
        }

        #endregion

        #region data

        private readonly Stream _stream;
        private readonly Encoding _encoding;
        private readonly bool _leaveOpen;

        private const int _cBufferSize = 4098;
        private byte[] _buffer;

        #endregion
    }
}
