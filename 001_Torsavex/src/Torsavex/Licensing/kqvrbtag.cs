/*
 * Packs values into a stream most-significant bit first, keeping a partial byte in _buffer[0]
 * until eight bits are filled. Multi-byte integers are written big-endian, lengths use a 1, 2 or 4
 * byte prefix, and strings and byte arrays go out behind such a prefix. While no bits are pending,
 * whole-byte writes skip the bit path and go straight to the stream. Dispose writes out any
 * partial byte before releasing the stream.
 */
using System.IO;
using System.Text;
using System;

namespace Torsavex.Licensing
{
    internal sealed class kqvrbtag
    : IDisposable
    {
        private Stream _stream;
        private Encoding _encoding;
        private bool _leaveOpen;
        /// <summary>
        /// Index 0 holds the pending partial byte; indexes 1 to 8 stage multi-byte output, so ten
        /// bytes cover a 64-bit value plus the pending byte.
        /// </summary>
        private byte[] _buffer;
        /// <summary>
        /// Number of bits already used in _buffer[0], from 0 to 7; zero means the stream is
        /// byte-aligned.
        /// </summary>
        private int _bitCount;
        public kqvrbtag(Stream stream)
        : this(stream, Encoding.UTF8, false)
        {
        }
        public kqvrbtag(Stream stream, Encoding encoding, bool leaveOpen)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(kqvrbtji.mlcgwrkg("", 62229));
            }
            if (encoding == null)
            {
                throw new ArgumentNullException(kqvrbtji.mlcgwrkg("", 62883));
            }
            _stream = stream;
            _leaveOpen = leaveOpen;
            _encoding = encoding;
            _buffer = new byte[10];
        }
        protected void Dispose(bool disposing)
        {
            Stream stream;
            if (disposing)
            {
                // Written before the stream is released, so a trailing partial byte is not lost.
                xnfwhpsd();
                stream = _stream;
                _stream = null;
                if (stream != null)
                {
                    // With leaveOpen the caller keeps ownership and the stream stays open.
                    if (!_leaveOpen)
                    {
                        stream.Close();
                    }
                }
            }
            _stream = null;
            _encoding = null;
        }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.Dispose(true);
        }
        public void xnfwhpsd()
        {
            if (_bitCount == 0)
            {
                return;
            }
            // Unused low bits of the final byte stay zero, so the output is padded to a whole
            // byte.
            _stream.WriteByte(_buffer[0]);
            _bitCount = 0;
            _buffer[0] = 0;
        }
        public void xnfwhpse(bool value)
        {
            this.WriteBitsCore(value ? 1 : 0, 1);
        }
        public void xnfwhpsf(long value, int bitCount)
        {
            if (bitCount <= 0 || bitCount > 64)
            {
                throw new ArgumentOutOfRangeException(kqvrbtji.mlcgwrkg("", 58837));
            }
            this.WriteBitsCore(value, bitCount);
        }
        public void xnfwhpsg(byte value)
        {
            if (_bitCount == 0)
            {
                _stream.WriteByte(value);
            }
            else
            {
                this.WriteBitsCore(value, 8);
            }
        }
        public void xnfwhpsh(byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(kqvrbtji.mlcgwrkg("", 61246));
            }
            if (_bitCount == 0)
            {
                _stream.Write(value, 0, value.Length);
                return;
            }
            for (int index = 0; index < value.Length; index++)
            {
                this.WriteBitsCore(value[index], 8);
            }
        }
        public void xnfwhpsi(short value)
        {
            if (_bitCount == 0)
            {
                // Big-endian: the high byte comes first, matching what the bit path would produce
                // from an aligned start.
                _buffer[1] = (byte)(value >> 8);
                _buffer[2] = (byte)value;
                _stream.Write(_buffer, 1, 2);
                return;
            }
            this.WriteBitsCore(value, 16);
        }
        public void xnfwhpsj(int value)
        {
            if (_bitCount == 0)
            {
                _buffer[1] = (byte)(value >> 24);
                _buffer[2] = (byte)(value >> 16);
                _buffer[3] = (byte)(value >> 8);
                _buffer[4] = (byte)value;
                _stream.Write(_buffer, 1, 4);
                return;
            }
            this.WriteBitsCore(value, 32);
        }
        public void xnfwhpsk(long value)
        {
            if (_bitCount == 0)
            {
                _buffer[1] = (byte)(value >> 56);
                _buffer[2] = (byte)(value >> 48);
                _buffer[3] = (byte)(value >> 40);
                _buffer[4] = (byte)(value >> 32);
                _buffer[5] = (byte)(value >> 24);
                _buffer[6] = (byte)(value >> 16);
                _buffer[7] = (byte)(value >> 8);
                _buffer[8] = (byte)value;
                _stream.Write(_buffer, 1, 8);
                return;
            }
            this.WriteBitsCore(value, 64);
        }
        public void xnfwhpsl(string value)
        {
            // A null string is written like an empty one, as a zero length prefix and no bytes.
            byte[] bytes = value != null ? _encoding.GetBytes(value) : new byte[0];
            // The prefix counts encoded bytes, not characters.
            this.xnfwhpsm((uint)bytes.Length);
            for (int index = 0; index < bytes.Length; index++)
            {
                byte b = bytes[index];
                this.xnfwhpsg(b);
            }
        }
        public void xnfwhpsm(uint value)
        {
            // Values below 128 take one byte with the top bit clear. Below 16384 they take two
            // bytes, and the first has bit 7 set; for 300 that gives 0x81 then 0x2C. Larger values
            // take four bytes, with 0xC0 ORed into the first.
            if (value < 128)
            {
                this.xnfwhpsg((byte)value);
            }
            else if (value < 16384)
            {
                this.xnfwhpsg((byte)(128 | (value >> 8)));
                this.xnfwhpsg((byte)(value & 0xFF));
            }
            else
            {
                this.xnfwhpsg((byte)((value >> 24) | 192));
                this.xnfwhpsg((byte)(value >> 16 & 0xFF));
                this.xnfwhpsg((byte)(value >> 8 & 0xFF));
                this.xnfwhpsg((byte)(value & 0xFF));
            }
        }
        public void xnfwhpsn(byte[] value)
        {
            int length = ((kqvrbsyr.pklvcjsc(value)) ? 0 : value.Length);
            this.xnfwhpsm((uint)length);
            if (length <= 0)
            {
                return;
            }
            // For arrays longer than 255 bytes, any pending bits are padded and written first, so
            // the raw bytes start on a byte boundary.
            if (length > byte.MaxValue)
            {
                this.xnfwhpsd();
            }
            this.xnfwhpsh(value);
        }
        public void xnfwhpso(DateTime value)
        {
            // The year is stored as an offset from 2000 and clamped to 0..127 so it fits seven
            // bits.
            int year = value.Year - 2000;
            if (year < 0)
            {
                year = 0;
            }
            else if (year > 127)
            {
                year = 127;
            }
            // Day goes in bits 0–4, month in bits 5–8 and year in bits 9–15. For 15 March 2024, 15
            // | 3<<5 | 24<<9 gives 12399, which is written as 0x30 0x6F.
            int packed = value.Day;
            packed |= value.Month << 5;
            packed = packed | year << 9;
            this.xnfwhpsi((short)packed);
        }
        public void xnfwhpsp(DateTime value)
        {
            // A zero prefix comes before the eight-byte ToBinary value.
            this.xnfwhpsm(0);
            this.xnfwhpsq(value);
        }
        public void xnfwhpsq(DateTime value)
        {
            this.xnfwhpsk(value.ToBinary());
        }
        private void WriteBitsCore(long value, int bitCount)
        {
            int freeBits = 8 - _bitCount;
            // If the value fits in the free bits without filling them, it is masked and shifted
            // just below the bits already used, and nothing is written.
            if (bitCount < freeBits)
            {
                int mask = 0xFF >> (8 - bitCount);
                _buffer[0] |= (byte)((value & mask) << (freeBits - bitCount));
                _bitCount += bitCount;
                return;
            }
            int remaining = bitCount - freeBits;
            // The top freeBits bits of the value complete the pending byte.
            _buffer[0] |= (byte)(value >> remaining & 0xFF >> _bitCount);
            _bitCount = 0;
            if (remaining == 0)
            {
                _stream.WriteByte(_buffer[0]);
                _buffer[0] = 0;
                return;
            }
            // Example with three bits pending and a 16-bit value: five bits complete byte 0 and
            // remaining becomes 11. One full byte goes to _buffer[1], two bytes are written, and
            // the last three bits carry over.
            int fullBytes = remaining / 8;
            int index = 1;
            for (; index <= fullBytes; index++)
            {
                remaining -= 8;
                _buffer[index] = (byte)(value >> remaining);
            }
            _stream.Write(_buffer, 0, index);
            _buffer[0] = 0;
            _bitCount = remaining % 8;
            if (_bitCount > 0)
            {
                // The leftover low bits are moved to the top of the new pending byte, ready for
                // the next write.
                value <<= 8 - _bitCount;
                _buffer[0] = (byte)value;
            }
        }
    }
}
