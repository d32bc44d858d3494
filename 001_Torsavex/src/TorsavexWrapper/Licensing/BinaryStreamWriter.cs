/*
 * Serializes values big-endian into a stream at bit granularity. Single bits and integers of any
 * width collect in a pending partial byte. Whole-byte values go straight to the stream when no
 * bits are pending, and through the shared bit packer otherwise. Strings and byte arrays carry a
 * variable-length unsigned length prefix, and dates are written either packed into 16 bits or in
 * their 64-bit binary form. Pending bits reach the stream only through FlushWrite, which Dispose
 * calls before it closes the stream, unless leaveOpen was set.
 */
using System;
using System.IO;
using System.Text;

namespace TorsavexWrapper.Licensing
{
    internal sealed class BinaryStreamWriter : IDisposable
    {
        private Stream stream;
        private Encoding encoding;
        private bool leaveOpen;
        /// <summary>
        /// Index 0 holds the pending partial byte. Indexes 1 to 8 are scratch space for big-endian
        /// bytes, which covers the most WriteBits ever emits in one call: the partial byte plus
        /// seven whole bytes.
        /// </summary>
        private byte[] buffer;
        /// <summary>
        /// Number of bits already used in buffer[0], counted from its most significant bit. Zero
        /// means the writer is byte-aligned.
        /// </summary>
        private int bitCount;

        public BinaryStreamWriter(Stream input)
            : this(input, Encoding.UTF8, false)
        { }

        public BinaryStreamWriter(Stream input, Encoding encoding, bool leaveOpen)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            else if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            else
            {
                this.stream = input;
                this.encoding = encoding;
                this.leaveOpen = leaveOpen;
                this.buffer = new byte[10];
            }
        }

        /// <summary>
        /// Pending bits are flushed before the stream is released so the last partial byte is not
        /// lost. Afterwards the stream field is null, so any later write throws.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.FlushWrite();

                var stream = this.stream;
                this.stream = null;

                if (stream != null)
                {
                    if (!this.leaveOpen)
                    {
                        stream.Close();
                    }
                }
            }

            this.stream = null;
            this.encoding = null;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);

            this.Dispose(true);
        }

        /// <summary>
        /// Emits the partial byte with its unused low bits left as zero: after the bits 101 it
        /// writes 0xA0. When aligned it does nothing, so calling it twice adds no padding byte.
        /// </summary>
        public void FlushWrite()
        {
            if (this.bitCount == 0)
            {
                return;
            }

            this.stream.WriteByte(this.buffer[0]);
            this.buffer[0] = 0;
            this.bitCount = 0;
        }

        public void Write(bool input)
        {
            var value = input == true ? 1 : 0;
            this.WriteBits(value, 1);
        }

        public void Write(long input, int bits)
        {
            if (bits <= 0 || bits > 64)
            {
                throw new ArgumentOutOfRangeException("bits");
            }

            this.WriteBits(input, bits);
        }

        /// <summary>
        /// An aligned byte is written directly. Otherwise it is split between the pending byte and
        /// the next one.
        /// </summary>
        public void Write(byte input)
        {
            if (this.bitCount == 0)
            {
                this.stream.WriteByte(input);
            }
            else
            {
                this.WriteBits(input, 8);
            }
        }

        public void Write(byte[] input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            if (this.bitCount == 0)
            {
                this.stream.Write(input, 0, input.Length);
            }
            else
            {
                int i = 0;
                while (i < input.Length)
                {
                    this.WriteBits(input[i], 8);
                    i++;
                }
            }
        }

        public void Write(short input)
        {
            if (this.bitCount == 0)
            {
                // Bytes go most significant first, starting at buffer[1] so that the pending
                // partial byte in buffer[0] is untouched.
                this.buffer[2] = (byte)(input);
                this.buffer[1] = (byte)(input >> 8);

                this.stream.Write(this.buffer, 1, 2);
            }
            else
            {
                this.WriteBits(input, 16);
            }
        }

        public void Write(int input)
        {
            if (this.bitCount == 0)
            {
                this.buffer[4] = (byte)(input);
                this.buffer[3] = (byte)(input >> 8);
                this.buffer[2] = (byte)(input >> 16);
                this.buffer[1] = (byte)(input >> 24);

                this.stream.Write(this.buffer, 1, 4);
            }
            else
            {
                this.WriteBits(input, 32);
            }
        }

        public void Write(long input)
        {
            if (this.bitCount == 0)
            {
                this.buffer[8] = (byte)(input);
                this.buffer[7] = (byte)(input >> 8);
                this.buffer[6] = (byte)(input >> 16);
                this.buffer[5] = (byte)(input >> 24);
                this.buffer[4] = (byte)(input >> 32);
                this.buffer[3] = (byte)(input >> 40);
                this.buffer[2] = (byte)(input >> 48);
                this.buffer[1] = (byte)(input >> 56);

                this.stream.Write(this.buffer, 1, 8);
            }
            else
            {
                this.WriteBits(input, 64);
            }
        }

        public void Write(string input)
        {
            // A null string is written as length 0 and so reads back the same as an empty string.
            byte[] data = input == null ? new byte[0] : this.encoding.GetBytes(input);

            // The prefix counts encoded bytes, not characters. Each byte then goes through
            // Write(byte), so the string does not need to be aligned.
            this.Write((uint)data.Length);

            int i = 0;
            while (i < data.Length)
            {
                var value = data[i];
                this.Write(value);

                i++;
            }
        }

        /// <summary>
        /// Variable-length prefix. Values below 128 take one byte with top bit 0, and values below
        /// 16384 take two bytes marked 10. Larger values take four bytes marked 11: 300 becomes
        /// 0x81 0x2C, and 20000 becomes 0xC0 0x00 0x4E 0x20.
        /// </summary>
        public void Write(uint input)
        {
            if (input < 128)
            {
                this.Write((byte)input);
            }
            else if (input < 16384)
            {
                this.Write((byte)(0x80 | input >> 8));
                this.Write((byte)(input & 0xFF));
            }
            else
            {
                this.Write((byte)(input >> 24 | 0xC0));
                this.Write((byte)(input >> 16 & 0xFF));
                this.Write((byte)(input >> 8 & 0xFF));
                this.Write((byte)(input & 0xFF));
            }
        }

        public void WriteBytes(byte[] input)
        {
            int length = ByteArrayHelper.IsNullOrEmpty(input) ? 0 : input.Length;

            this.Write((uint)length);

            if (length > 0)
            {
                // Long arrays are first padded to a byte boundary so that Write(byte[]) takes the
                // single bulk stream write. A reader must skip the same padding bits.
                if (length > 255)
                {
                    this.FlushWrite();
                }

                this.Write(input);
            }
        }

        /// <summary>
        /// Packs the day into bits 0–4, the month into bits 5–8, and the year minus 2000, clamped
        /// to 0–127, into bits 9–15. The time of day and Kind are dropped. For 2024-03-15: 15 |
        /// 3&lt;&lt;5 | 24&lt;&lt;9 = 0x306F.
        /// </summary>
        public void Write(DateTime input)
        {
            var count = input.Year - 2000;
            if (count < 0)
            {
                count = 0;
            }
            else if (count > 127)
            {
                count = 127;
            }

            var data = input.Day;
            data |= input.Month << 5;
            data |= count << 9;

            this.Write((short)(data));
        }

        public void WriteWithKind(DateTime input)
        {
            // Writes the varint 0, which takes one byte, ahead of the 64-bit value.
            this.Write(0u);
            this.WriteRaw(input);
        }

        public void WriteRaw(DateTime input)
        {
            // ToBinary packs the Kind together with the ticks, and the result is written as eight
            // big-endian bytes.
            this.Write(input.ToBinary());
        }

        /// <summary>
        /// Writes the low bits of input, most significant first. With 3 bits pending and 16 bits to
        /// write, the top 5 fill buffer[0], the next 8 form buffer[1], and both bytes are written.
        /// The last 3 bits then become the new partial byte.
        /// </summary>
        private void WriteBits(long input, int bits)
        {
            int n = (8 - this.bitCount);
            if (bits < n)
            {
                // The value fits in the free space: its low bits are masked and shifted into place
                // below the bits already used.
                long bit_mask = 0xFF >> (8 - bits);
                this.buffer[0] |= (byte)((input & bit_mask) << (n - bits));
                this.bitCount += bits;
                return;
            }

            int c = bits - n;
            // The top n of the requested bits complete the partial byte. The mask keeps only the
            // free positions.
            this.buffer[0] |= (byte)(input >> c & (0xFF >> this.bitCount));
            this.bitCount = 0;

            if (c == 0)
            {
                this.stream.WriteByte(this.buffer[0]);
                this.buffer[0] = 0;
                return;
            }

            // c is the number of bits still unwritten, and every whole byte among them is placed
            // in buffer[1..length].
            var length = c / 8;

            int i = 1;
            while (i <= length)
            {
                c -= 8;
                this.buffer[i] = (byte)(input >> c);

                i++;
            }

            this.stream.Write(this.buffer, 0, i);

            // Fewer than 8 bits remain here, so c is the new pending bit count.
            this.bitCount = c % 8;

            if (this.bitCount > 0)
            {
                // The shift moves the leftover low bits to the top of the byte, and the cast to
                // byte drops everything already written.
                input <<= (8 - this.bitCount);
            }

            if (this.bitCount > 0)
            {
                this.buffer[0] = (byte)input;
            }
            else
            {
                this.buffer[0] = 0;
            }
        }
    }
}
