/*
 * Serializes license data into a stream as a bit-packed sequence. Booleans and WriteBits fill a
 * one-byte accumulator, most significant bit first. The byte, integer, string and date writers go
 * straight to the stream when the accumulator is empty and fall back to the bit path otherwise.
 * Multi-byte integers are big-endian on both paths, and lengths use a 1-, 2- or 4-byte prefixed
 * encoding. A partial byte reaches the stream only through Flush, which Dispose calls before
 * closing the stream unless leaveOpen was set.
 */
using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class TorsavexLicenseWriter : IDisposable
    {
        private Stream stream;
        private Encoding encoding;
        private bool leaveOpen;
        /// <summary>
        /// Index 0 holds the partly filled byte, and indexes 1 and up are scratch space for whole
        /// bytes; the highest index used is 8, by WriteInt64.
        /// </summary>
        private byte[] buffer;
        /// <summary>
        /// Number of bits already placed in buffer[0], counted from its most significant bit; 0
        /// means the writer is byte-aligned.
        /// </summary>
        private int bitPosition;

        public TorsavexLicenseWriter(Stream output)
            : this(output, System.Text.Encoding.UTF8, false)
        {
        }

        public TorsavexLicenseWriter(Stream output, Encoding encoding, bool leaveOpen)
        {
            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }

            stream = output;
            this.encoding = encoding;
            this.leaveOpen = leaveOpen;
            buffer = new byte[10];
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Writes out any pending partial byte before the stream is released, so trailing
                // bits are not lost.
                Flush();
                Stream current = stream;
                if (current != null)
                {
                    if (!leaveOpen)
                    {
                        current.Close();
                    }
                }
            }

            stream = null;
            encoding = null;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        public void Flush()
        {
            if (bitPosition == 0)
            {
                return;
            }

            // The unused low bits of the pending byte are still zero, so the written byte is
            // padded with zeros.
            stream.WriteByte(buffer[0]);
            buffer[0] = 0;
            bitPosition = 0;
        }

        public void WriteBoolean(bool value)
        {
            WriteBitsCore(value ? 1 : 0, 1);
        }

        public void WriteBits(long value, int bitCount)
        {
            if (bitCount <= 0 || bitCount > 64)
            {
                throw new ArgumentOutOfRangeException("bitCount");
            }

            WriteBitsCore(value, bitCount);
        }

        public void WriteByte(byte value)
        {
            if (bitPosition == 0)
            {
                stream.WriteByte(value);
                return;
            }

            WriteBitsCore(value, 8);
        }

        public void WriteBytes(byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (bitPosition != 0)
            {
                int i = 0;
                while (i < value.Length)
                {
                    WriteBitsCore(value[i], 8);
                    ++i;
                }
                return;
            }

            stream.Write(value, 0, value.Length);
        }

        public void WriteInt16(short value)
        {
            if (bitPosition == 0)
            {
                // When aligned, the value is written big-endian from buffer[1] onward, leaving the
                // pending-byte slot at index 0 untouched.
                buffer[2] = (byte)value;
                buffer[1] = (byte)(value >> 8);
                stream.Write(buffer, 1, 2);
            }
            else
            {
                WriteBitsCore(value, 16);
            }
        }

        public void WriteInt32(int value)
        {
            if (bitPosition == 0)
            {
                buffer[4] = (byte)value;
                buffer[3] = (byte)(value >> 8);
                buffer[2] = (byte)(value >> 16);
                buffer[1] = (byte)(value >> 24);
                stream.Write(buffer, 1, 4);
            }
            else
            {
                WriteBitsCore(value, 32);
            }
        }

        public void WriteInt64(long value)
        {
            if (bitPosition == 0)
            {
                buffer[8] = (byte)value;
                buffer[7] = (byte)(value >> 8);
                buffer[6] = (byte)(value >> 16);
                buffer[5] = (byte)(value >> 24);
                buffer[4] = (byte)(value >> 32);
                buffer[3] = (byte)(value >> 40);
                buffer[2] = (byte)(value >> 48);
                buffer[1] = (byte)(value >> 56);
                stream.Write(buffer, 1, 8);
            }
            else
            {
                WriteBitsCore(value, 64);
            }
        }

        public void WriteString(string value)
        {
            // A null string is written as length 0, exactly like an empty string.
            byte[] array = value == null
                ? new byte[0]
                : this.encoding.GetBytes(value);
            WriteCompressedUInt32((uint)array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                WriteByte(array[i]);
            }
        }

        public void WriteCompressedUInt32(uint value)
        {
            // The top bits of the first byte select the size: 0 for one byte (below 128), 10 for
            // two bytes (below 16384) and 11 for four. For example, 300 becomes 0x81 0x2C.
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
            int length = value == null ? 0 : value.Length;
            WriteCompressedUInt32((uint)length);
            if (length > 0)
            {
                // Flush pads the pending bits with zeros, so an array longer than 255 bytes goes
                // out in one bulk write; shorter arrays stay bit-packed with no padding.
                if (length > 255)
                {
                    Flush();
                }

                WriteBytes(value);
            }
        }

        public void WriteDate(DateTime dt)
        {
            // Packs the date into 16 bits: day in bits 0-4, month in bits 5-8, and years since
            // 2000, clamped to 0..127, in bits 9-15. For 2024-03-15 that is 15 | 3<<5 | 24<<9 =
            // 12399.
            int num = dt.Year - 2000;
            if (num < 0)
            {
                num = 0;
            }

            if (num > 127)
            {
                num = 127;
            }
            int value = dt.Day | num << 9 | dt.Month << 5;
            WriteInt16((short)value);
        }

        public void WriteDateTime(DateTime dt)
        {
            // Only the year, month and day are written, not the time of day. The year goes first
            // as a compressed value, then day and month are packed as in WriteDate.
            WriteCompressedUInt32((uint)dt.Year);
            int value = dt.Day | dt.Month << 5;
            WriteInt16((short)value);
        }

        private void WriteBitsCore(long value, int bitCount)
        {
            // Number of empty bits left in buffer[0].
            int free = 8 - bitPosition;
            // The value fits without completing the byte, so its low bitCount bits are shifted in
            // just below the bits already placed.
            if (bitCount < free)
            {
                int mask = 255 >> (8 - bitCount);
                buffer[0] |= (byte)((value & mask) << (free - bitCount));
                bitPosition += bitCount;
                return;
            }

            // Otherwise the top free bits of the value complete buffer[0], whole bytes follow
            // big-endian, and the leftover bits start a new pending byte. For example, with
            // bitPosition 3 and 0xAB in 8 bits, 10101 completes the byte and 011 becomes the top
            // of the next.
            int remaining = bitCount - free;
            buffer[0] |= (byte)((value >> remaining) & (255 >> bitPosition));
            bitPosition = 0;

            if (remaining == 0)
            {
                stream.WriteByte(buffer[0]);
                buffer[0] = 0;
                return;
            }

            int fullBytes = remaining / 8;
            int index = 1;
            while (index <= fullBytes)
            {
                remaining -= 8;
                buffer[index] = (byte)(value >> remaining);
                index++;
            }
            // buffer[0] and the full bytes go out in one Write, because index ends one past the
            // last filled byte.
            stream.Write(buffer, 0, index);

            // Remaining is now below 8, and the left shift moves those low bits to the top of the
            // new pending byte.
            bitPosition = remaining % 8;
            if (bitPosition > 0)
            {
                value <<= 8 - bitPosition;
                buffer[0] = (byte)value;
            }
            else
            {
                buffer[0] = 0;
            }
        }
    }
}
