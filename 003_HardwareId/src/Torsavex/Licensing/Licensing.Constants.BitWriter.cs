/*
 * Packs values into a stream as a big-endian, most-significant-bit-first bit sequence, so fields
 * need not start on byte boundaries. Every write goes through a single pending partial byte: when
 * no bits are pending, whole bytes and multi-byte integers go straight to the stream, otherwise
 * BufferBits splices them across byte edges. Strings and byte arrays get a one-, two- or four-byte
 * length prefix, and dates are packed into 16 bits or written as 64 bits. Call Flush or Dispose
 * last, or up to seven trailing bits stay unwritten.
 */
using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class BitWriter : IDisposable
    {
        private Stream _stream;
        private Encoding _encoding;
        private bool _leaveOpen;
        /// <summary>
        /// Index 0 holds the partial byte being filled from its high bit down; indexes 1 and up are
        /// scratch space for the bytes sent to the stream in one Write call.
        /// </summary>
        private byte[] _bitBuffer;
        /// <summary>
        /// Number of bits already used in index 0, always 0 to 7; 0 means the writer is on a byte
        /// boundary.
        /// </summary>
        private int _bitBufferBitCount;

        public BitWriter(Stream stream) : this(stream, Encoding.UTF8, false)
        {
        }

        public BitWriter(Stream stream, Encoding encoding, bool leaveOpen)
        {
            if (stream is null)
            {
                throw new ArgumentNullException(nameof(stream));
            }
            if (encoding is null)
            {
                throw new ArgumentNullException(nameof(encoding));
            }
            this._stream = stream;
            this._bitBuffer = new byte[10];
            this._leaveOpen = leaveOpen;
            this._encoding = encoding;
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Flushing before closing sends any pending bits, padded, before the stream goes
                // away.
                this.Flush();
                Stream stream = this._stream;
                this._stream = null;
                if (stream != null && !this._leaveOpen)
                {
                    stream.Close();
                }
            }
            this._stream = null;
            this._encoding = null;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.Dispose(true);
        }

        /// <summary>
        /// Pads the pending byte with zero low bits and writes it, returning the writer to a byte
        /// boundary; it does nothing when already aligned.
        /// </summary>
        public void Flush()
        {
            if (this._bitBufferBitCount == 0)
            {
                return;
            }
            this._stream.WriteByte(this._bitBuffer[0]);
            this._bitBufferBitCount = 0;
            this._bitBuffer[0] = 0;
        }

        public void WriteBoolean(bool value)
        {
            this.BufferBits(value ? 1 : 0, 1);
        }

        /// <summary>
        /// Writes the low bitCount bits of value, from 1 to 64, high bit first.
        /// </summary>
        public void WriteInt32(long value, int bitCount)
        {
            if (bitCount <= 0 || bitCount > 64)
            {
                throw new ArgumentOutOfRangeException(nameof(bitCount));
            }
            this.BufferBits(value, bitCount);
        }

        public void WriteByte(byte value)
        {
            if (this._bitBufferBitCount == 0)
            {
                this._stream.WriteByte(value);
                return;
            }
            this.BufferBits(value, 8);
        }

        public void WriteBytes(byte[] value)
        {
            if (value is null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            if (this._bitBufferBitCount == 0)
            {
                this._stream.Write(value, 0, value.Length);
                return;
            }
            for (int num = 0; num < value.Length; num++)
            {
                this.BufferBits(value[num], 8);
            }
        }

        public void WriteInt16(short value)
        {
            if (this._bitBufferBitCount != 0)
            {
                this.BufferBits(value, 16);
                return;
            }
            // The aligned path uses scratch indexes 1 and 2, so the pending byte at index 0 is not
            // disturbed.
            this._bitBuffer[2] = (byte)value;
            this._bitBuffer[1] = (byte)(value >> 8);
            this._stream.Write(this._bitBuffer, 1, 2);
        }

        public void WriteInt32(int value)
        {
            if (this._bitBufferBitCount != 0)
            {
                this.BufferBits(value, 32);
                return;
            }
            this._bitBuffer[4] = (byte)value;
            this._bitBuffer[3] = (byte)(value >> 8);
            this._bitBuffer[2] = (byte)(value >> 16);
            this._bitBuffer[1] = (byte)(value >> 24);
            this._stream.Write(this._bitBuffer, 1, 4);
        }

        public void WriteInt64(long value)
        {
            if (this._bitBufferBitCount != 0)
            {
                this.BufferBits(value, 64);
                return;
            }
            this._bitBuffer[8] = (byte)value;
            this._bitBuffer[7] = (byte)(value >> 8);
            this._bitBuffer[6] = (byte)(value >> 16);
            this._bitBuffer[5] = (byte)(value >> 24);
            this._bitBuffer[4] = (byte)(value >> 32);
            this._bitBuffer[3] = (byte)(value >> 40);
            this._bitBuffer[2] = (byte)(value >> 48);
            this._bitBuffer[1] = (byte)(value >> 56);
            this._stream.Write(this._bitBuffer, 1, 8);
        }

        public void WriteString(string value)
        {
            // A null string is written as length 0, the same as an empty string.
            byte[] bytes = (value == null) ? new byte[0] : this._encoding.GetBytes(value);
            this.WriteUInt32((uint)bytes.Length);
            byte[] array = bytes;
            foreach (byte value2 in array)
            {
                this.WriteByte(value2);
            }
        }

        /// <summary>
        /// Variable-length prefix whose first byte's top bits tag the size: 0 means one byte, 10
        /// two bytes and 11 four bytes. For example, 300 gives 0x81 then 0x2C.
        /// </summary>
        public void WriteUInt32(uint value)
        {
            if (value < 128U)
            {
                this.WriteByte((byte)value);
                return;
            }
            if (value < 16384U)
            {
                this.WriteByte((byte)(128U | value >> 8));
                this.WriteByte((byte)(value & 255U));
                return;
            }
            this.WriteByte((byte)(value >> 24 | 192U));
            this.WriteByte((byte)(value >> 16 & 255U));
            this.WriteByte((byte)(value >> 8 & 255U));
            this.WriteByte((byte)(value & 255U));
        }

        public void WriteByteArray(byte[] value)
        {
            int length = (value == null) ? 0 : value.Length;
            this.WriteUInt32((uint)length);
            if (length > 0)
            {
                // Arrays over 255 bytes are padded to a byte boundary after the prefix, so the
                // data goes to the stream in one Write; a reader must skip the same padding.
                if (length > 255)
                {
                    this.Flush();
                }
                this.WriteBytes(value);
            }
        }

        /// <summary>
        /// Keeps only the date: day in bits 0 to 4, month in bits 5 to 8 and years since 2000,
        /// clamped to 0 to 127, in bits 9 to 15. For example, 15 March 2024 gives 15 | 3&lt;&lt;5 |
        /// 24&lt;&lt;9 = 12399.
        /// </summary>
        public void WriteDateTime(DateTime value)
        {
            int year = value.Year - 2000;
            if (year < 0)
            {
                year = 0;
            }
            else if (year > 127)
            {
                year = 127;
            }
            int packed = value.Day;
            packed |= value.Month << 5;
            packed |= year << 9;
            // Years above 63 set the sign bit, but the cast keeps the bit pattern, and WriteInt16
            // sends both bytes unchanged.
            this.WriteInt16((short)packed);
        }

        public void WriteBinaryDateTime(DateTime value)
        {
            // The zero prefix always encodes as a single byte before the eight-byte
            // DateTime.ToBinary value.
            this.WriteUInt32(0U);
            this.WriteDateTimeIgnoreKind(value);
        }

        public void WriteDateTimeIgnoreKind(DateTime value)
        {
            this.WriteInt64(value.ToBinary());
        }

        private void BufferBits(long value, int bitCount)
        {
            int freeBits = 8 - this._bitBufferBitCount;
            // The value fits in the free bits. For example, with 0 bits used, writing 3 bits of
            // 0b101 masks with 7 and shifts left 5, giving 1010_0000 and a count of 3.
            if (bitCount < freeBits)
            {
                int mask = 255 >> 8 - bitCount;
                this._bitBuffer[0] |= (byte)((value & mask) << freeBits - bitCount);
                this._bitBufferBitCount += bitCount;
                return;
            }
            int remaining = bitCount - freeBits;
            // Fills the free low bits of the pending byte with the top bits of the value; the rest
            // are carried into full bytes and a new partial byte.
            this._bitBuffer[0] |= (byte)(value >> remaining & 255 >> this._bitBufferBitCount);
            this._bitBufferBitCount = 0;
            if (remaining == 0)
            {
                this._stream.WriteByte(this._bitBuffer[0]);
                this._bitBuffer[0] = 0;
                return;
            }
            // For example, with 3 bits used and 16 to write, 5 go into index 0, leaving 11: one
            // full byte goes into index 1, and the 3 left over become the top of the next partial
            // byte.
            int fullBytes = remaining / 8;
            int index = 1;
            while (index <= fullBytes)
            {
                remaining -= 8;
                this._bitBuffer[index] = (byte)(value >> remaining);
                index++;
            }
            // Writes the completed byte 0 together with the full bytes; at most 1 + 7 bytes fit
            // within the buffer.
            this._stream.Write(this._bitBuffer, 0, index);
            this._bitBuffer[0] = 0;
            this._bitBufferBitCount = remaining % 8;
            if (this._bitBufferBitCount > 0)
            {
                // Moves the leftover low bits to the top of the new partial byte; higher bits are
                // cut off by the cast.
                value <<= 8 - this._bitBufferBitCount;
                this._bitBuffer[0] = (byte)value;
            }
        }
    }
}
