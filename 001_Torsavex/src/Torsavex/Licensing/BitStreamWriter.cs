/*
 * Packs values into a stream most significant bit first. Pending bits wait in the first byte of a
 * small scratch buffer until eight have gathered. While the stream is byte-aligned, each typed
 * writer writes big-endian bytes directly; otherwise it routes through WriteBitsInternal, which
 * merges bits into the pending byte and emits each completed byte. Length-prefixed strings and
 * arrays use a one-, two- or four-byte length code. Flush, which Dispose also calls, pads a
 * partial byte with zero bits and writes it, so it must run before the stream's contents are used.
 */
using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Writes bit-packed and big-endian values to an underlying stream.
    /// </summary>
    internal sealed class BitStreamWriter : IDisposable
    {
        private Stream _stream;
        private Encoding _encoding;
        private bool _leaveOpen;
        /// <summary>
        /// Index 0 holds the pending partial byte and the following indexes are scratch for whole
        /// bytes; an aligned 64-bit write uses indexes 1 to 8.
        /// </summary>
        private byte[] _buffer;
        /// <summary>
        /// Number of bits, from 0 to 7, already placed in _buffer[0], filled from the most
        /// significant bit downward.
        /// </summary>
        private int _bitCount;

        /// <summary>
        /// Defaults to UTF-8 strings and closes the stream on dispose.
        /// </summary>
        public BitStreamWriter(Stream stream)
            : this(stream, Encoding.UTF8, false)
        {
        }

        public BitStreamWriter(Stream stream, Encoding encoding, bool leaveOpen)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(StringCipher.Decode("", 58344));
            }
            if (encoding == null)
            {
                throw new ArgumentNullException(StringCipher.Decode("", 63670));
            }

            _stream = stream;
            _encoding = encoding;
            _leaveOpen = leaveOpen;
            _buffer = new byte[10];
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Flushing before the stream is released keeps a pending partial byte from being
                // lost.
                Flush();
                Stream stream = _stream;
                _stream = null;
                if (stream != null && !_leaveOpen)
                {
                    stream.Close();
                }
            }
            // After disposal the stream is null, so a later write, or a Flush with bits pending,
            // throws NullReferenceException.
            _stream = null;
            _encoding = null;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Writes any pending partial byte.
        /// </summary>
        public void Flush()
        {
            if (_bitCount == 0)
            {
                return;
            }

            // The unused low bits are already zero, so the byte goes out padded with zeros.
            _stream.WriteByte(_buffer[0]);
            _buffer[0] = 0;
            _bitCount = 0;
        }

        public void WriteBoolean(bool value)
        {
            WriteBitsInternal(value ? 1 : 0, 1);
        }

        public void WriteBits(long value, int bitCount)
        {
            if (bitCount <= 0 || bitCount > 64)
            {
                throw new ArgumentOutOfRangeException(StringCipher.Decode("", 57418));
            }
            WriteBitsInternal(value, bitCount);
        }

        public void WriteByte(byte value)
        {
            // When aligned, _buffer[0] is zero and the byte can go straight to the stream without
            // merging.
            if (_bitCount == 0)
            {
                _stream.WriteByte(value);
                return;
            }
            WriteBitsInternal(value, 8);
        }

        public void WriteBytes(byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(StringCipher.Decode("", 60576));
            }
            if (_bitCount == 0)
            {
                _stream.Write(value, 0, value.Length);
                return;
            }

            for (int i = 0; i < value.Length; i++)
            {
                WriteBitsInternal(value[i], 8);
            }
        }

        public void WriteInt16(short value)
        {
            if (_bitCount == 0)
            {
                // Big-endian through indexes 1 and 2, leaving the empty pending byte at index 0
                // untouched.
                _buffer[2] = (byte)value;
                _buffer[1] = (byte)(value >> 8);
                _stream.Write(_buffer, 1, 2);
                return;
            }
            WriteBitsInternal(value, 16);
        }

        public void WriteInt32(int value)
        {
            if (_bitCount == 0)
            {
                _buffer[4] = (byte)value;
                _buffer[3] = (byte)(value >> 8);
                _buffer[2] = (byte)(value >> 16);
                _buffer[1] = (byte)(value >> 24);
                _stream.Write(_buffer, 1, 4);
                return;
            }
            WriteBitsInternal(value, 32);
        }

        public void WriteInt64(long value)
        {
            if (_bitCount == 0)
            {
                _buffer[8] = (byte)value;
                _buffer[7] = (byte)(value >> 8);
                _buffer[6] = (byte)(value >> 16);
                _buffer[5] = (byte)(value >> 24);
                _buffer[4] = (byte)(value >> 32);
                _buffer[3] = (byte)(value >> 40);
                _buffer[2] = (byte)(value >> 48);
                _buffer[1] = (byte)(value >> 56);
                _stream.Write(_buffer, 1, 8);
                return;
            }
            WriteBitsInternal(value, 64);
        }

        /// <summary>
        /// Writes a length-prefixed string in the writer's encoding.
        /// </summary>
        public void WriteString(string value)
        {
            // A null string is written as length 0, exactly like an empty one; each byte goes
            // through WriteByte so it lines up with any pending bits.
            byte[] bytes = value == null ? new byte[0] : _encoding.GetBytes(value);
            WriteEncodedUInt32((uint)bytes.Length);
            foreach (byte b in bytes)
            {
                WriteByte(b);
            }
        }

        /// <summary>
        /// Writes an unsigned integer using one, two or four bytes.
        /// </summary>
        public void WriteEncodedUInt32(uint value)
        {
            // Values below 128 take one byte with the top bit clear. Values below 16384 take two
            // bytes led by prefix bits 10, so 300 becomes 0x81 0x2C. Larger values take four bytes
            // led by prefix bits 11.
            if (value < 128u)
            {
                WriteByte((byte)value);
                return;
            }
            if (value < 16384u)
            {
                WriteByte((byte)(128u | value >> 8));
                WriteByte((byte)(value & 255u));
                return;
            }

            WriteByte((byte)(value >> 24 | 192u));
            WriteByte((byte)(value >> 16 & 255u));
            WriteByte((byte)(value >> 8 & 255u));
            WriteByte((byte)(value & 255u));
        }

        /// <summary>
        /// Writes a length-prefixed byte array.
        /// </summary>
        public void WriteByteArray(byte[] value)
        {
            // Null and empty arrays both encode as length 0 with no payload.
            int length = ArrayExtensions.IsNullOrEmpty(value) ? 0 : value.Length;
            WriteEncodedUInt32((uint)length);
            if (length > 0)
            {
                if (length > 255)
                {
                    // Arrays longer than 255 bytes are first realigned by flushing the partial
                    // byte with zero padding, so WriteBytes takes its bulk path; shorter arrays
                    // are shifted byte by byte through the bit path.
                    Flush();
                }
                WriteBytes(value);
            }
        }

        /// <summary>
        /// Writes a date packed into 16 bits (years since 2000, month, day).
        /// </summary>
        public void WriteDate(DateTime value)
        {
            // The year offset is clamped to 0..127 to fit the top seven bits.
            int year = value.Year - 2000;
            if (year < 0)
            {
                year = 0;
            }
            if (year > 127)
            {
                year = 127;
            }

            // Day takes bits 0 to 4 and month bits 5 to 8, so day 15 and month 3 give 15 | 96 =
            // 111. Offsets of 64 or more set bit 15, making the short negative, but WriteInt16
            // still emits the same 16 bits.
            int packed = value.Day;
            packed |= value.Month << 5;
            packed |= year << 9;
            WriteInt16((short)packed);
        }

        public void WriteDateTime(DateTime value)
        {
            // A one-byte zero length code precedes the 64-bit DateTime.ToBinary value, which also
            // carries the Kind.
            WriteEncodedUInt32(0u);
            WriteDateTimeBinary(value);
        }

        public void WriteDateTimeBinary(DateTime value)
        {
            WriteInt64(value.ToBinary());
        }

        private void WriteBitsInternal(long value, int bitCount)
        {
            int free = 8 - _bitCount;
            // The value fits without completing the byte: with 3 pending bits and the 2-bit value
            // 0b10, free is 5, the mask keeps the 2 low bits and shifts them left by 3, giving
            // 0b00010000 and 5 pending bits.
            if (bitCount < free)
            {
                int mask = 255 >> 8 - bitCount;
                _buffer[0] |= (byte)((value & mask) << free - bitCount);
                _bitCount += bitCount;
                return;
            }

            // Spill case: with 3 pending bits and a 16-bit value, free is 5 and remaining is 11.
            // The top 5 bits complete _buffer[0], one full byte (value >> 3) fills _buffer[1],
            // both bytes are written, and the low 3 bits become the new pending bits.
            int remaining = bitCount - free;
            _buffer[0] |= (byte)(value >> remaining & 255 >> _bitCount);
            _bitCount = 0;

            if (remaining == 0)
            {
                _stream.WriteByte(_buffer[0]);
                _buffer[0] = 0;
                return;
            }

            int fullBytes = remaining / 8;
            int index = 1;
            while (index <= fullBytes)
            {
                remaining -= 8;
                _buffer[index] = (byte)(value >> remaining);
                index++;
            }
            _stream.Write(_buffer, 0, index);

            // After the loop, remaining is already below 8 and counts the leftover low bits; the
            // shift moves them to the top of the new pending byte, and the byte cast drops the
            // rest.
            _bitCount = remaining % 8;
            if (_bitCount > 0)
            {
                value <<= 8 - _bitCount;
                _buffer[0] = (byte)value;
            }
            else
            {
                _buffer[0] = 0;
            }
        }
    }
}
