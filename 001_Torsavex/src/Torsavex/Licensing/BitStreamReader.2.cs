/*
 * Reads most-significant-bit-first fields and big-endian integers from a stream, keeping at most
 * one partly used byte between calls. m_buffer[0] holds that byte, and m_bufferOffset counts how
 * many of its high bits have already been consumed. Each typed read first calls EnsureBits to load
 * the whole bytes it still needs into m_buffer, then calls TakeBits to assemble the value and keep
 * any leftover bits in m_buffer[0]. When the offset is zero, the fixed-size reads decode m_buffer
 * directly instead. Packed integers, strings, dates and byte arrays are built on these primitives.
 */
using System;
using System.IO;
using System.Text;
namespace Torsavex.Licensing
{
    /// <summary>
    /// BinaryReader variant that supports reading and writint nBit types
    /// </summary>
    internal sealed class BitStreamReader : IDisposable
    {
        /// <summary>
        /// Gets base stream.
        /// </summary>
        public Stream BaseStream { get { return m_stream; } }

        /// <summary>
        /// Initializes new instance of the <see cref="Torsavex.Licensing.BitStreamReader"/> class
        /// using the specified stream, UTF-8 encoding and closing the stream on dispose.
        /// </summary>
        /// <param name="innput">Base stream.</param>
        public BitStreamReader(Stream innput) : this(innput, Encoding.UTF8, false)
        {
        }

        /// <summary>
        /// Initializes new instance of the <see cref="Torsavex.Licensing.BitStreamReader"/> class
        /// using the specified stream and encoding with selection of leaving the stream open or not.
        /// </summary>
        /// <param name="innput">Base stream.</param>
        /// <param name="encoding">Encoding.</param>
        /// <param name="leaveOpen">True to leave stream open; otherwise false</param>
        public BitStreamReader(Stream innput, Encoding encoding, bool leaveOpen)
        {
            if (innput == null)
            {
                throw new ArgumentNullException("input");
            }
      
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
      
            m_stream = innput;
            m_encoding = encoding;
            m_leaveOpen = leaveOpen;
            // Index 0 holds the partial byte, and a 64-bit read at a nonzero offset fills indices
            // 1 to 8, so the buffer needs at least nine bytes.
            m_buffer = new byte[10];
        }

        /// <summary>
        /// Releases all resources used by the unclased instance of the <see cref="Torsavex.Licensing.BitStreamReader"/>.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resourses.</param>
        protected void Dispose(bool disposing)
        {
            // The stream reference is cleared before it is closed, and both fields are nulled even
            // when disposing is false, so the reader can't be used after disposal.
            if (disposing)
            {
                Stream streamToDispose = m_stream;
                m_stream = null;

                if (streamToDispose != null && !m_leaveOpen)
                {
                    streamToDispose.Close();
                }
            }

            m_stream = null;
            m_encoding = null;
        }

        /// <summary>
        /// Releases all resources used by the unclased instance of the <see cref="Torsavex.Licensing.BitStreamReader"/>.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        internal static void ThrowEndOfStream()
        {
            throw new EndOfStreamException(wohvumdg.wwilrnpc("", 61973));
        }

        internal void ResetBitOffset()
        {
            // Discards the unread bits of the partial byte, so the next read starts at the next
            // whole byte of the stream.
            m_bufferOffset = 0;
        }

        public bool ReadBoolean()
        {
            EnsureBits(1);
            return TakeBits(1) > 0;
        }

        public long ReadBits(int innput)
        {
            // The value is returned in a long, so 1 to 64 bits is the allowed range.
            if (innput <= 0 || innput > 64)
            {
                throw new ArgumentOutOfRangeException(wohvumdg.wwilrnpc("", 61138));
            }
      
            EnsureBits(innput);
            return TakeBits(innput);
        }

        public byte ReadByte()
        {
            EnsureBits(8);
            // At offset zero, EnsureBits has just placed one fresh byte in m_buffer[0] and the
            // offset stays zero.
            if (m_bufferOffset == 0)
            {
                return m_buffer[0];
            }
      
            return (byte)TakeBits(8);
        }

        public byte[] ReadBytes(int innput)
        {
            if (innput == 0)
            {
                return new byte[0];
            }

            // On a seekable stream, a request longer than the remaining bytes fails before
            // anything is allocated or consumed.
            if (m_stream.CanSeek && innput > m_stream.Length - m_stream.Position)
            {
                ThrowEndOfStream();
            }

            byte[] bytes = new byte[innput];
            // With no partial byte pending, the bytes are copied straight from the stream, looping
            // because a single Read may return fewer bytes than asked.
            if (m_bufferOffset == 0)
            {
                int totalRead = 0;
                while (totalRead < innput)
                {
                    int read = m_stream.Read(bytes, totalRead, innput - totalRead);
                    if (read <= 0)
                    {
                        ThrowEndOfStream();
                    }

                    totalRead += read;
                }

                return bytes;
            }

            // When the reader is mid-byte, each output byte is stitched together from two stream
            // bytes through the bit buffer.
            for (int i = 0; i < innput; ++i)
            {
                EnsureBits(8);
                bytes[i] = (byte)TakeBits(8);
            }

            return bytes;
        }

        public int ReadInt32()
        {
            EnsureBits(32);

            if (m_bufferOffset == 0)
            {
                // Big-endian: m_buffer[0] is the most significant byte.
                return (m_buffer[0] << 24) | (m_buffer[1] << 16) | (m_buffer[2] << 8) | m_buffer[3];
            }
      
            return (int) TakeBits(32);
        }

        public long ReadInt64()
        {
            EnsureBits(64);

            if (m_bufferOffset == 0)
            {
                // The two halves are built as uint so that the lower half is zero-extended when it
                // is OR-ed into the long.
                uint upper = ((uint) m_buffer[0] << 24) | ((uint) m_buffer[1] << 16) | ((uint) m_buffer[2] << 8) | (uint) m_buffer[3];
                uint lower = ((uint) m_buffer[4] << 24) | ((uint) m_buffer[5] << 16) | ((uint) m_buffer[6] << 8) | (uint) m_buffer[7];

                return ((long) upper << 32) | lower;
            }
      
            return (long) TakeBits(64);
        }

        public ushort ReadUInt16()
        {
            EnsureBits(16);

            if (m_bufferOffset == 0)
            {
                return (ushort) ((m_buffer[0] << 8) | (m_buffer[1]));
            }
      
            return (ushort) TakeBits(16);
        }

        public string ReadString()
        {
            // The string is stored as a packed byte count followed by that many bytes in
            // m_encoding.
            int count = (int) ReadPackedUInt32();
            if (count == 0)
            {
                return string.Empty;
            }

            byte[] bytes = ReadBytes(count);
            return m_encoding.GetString(bytes, 0, bytes.Length);
        }

        public DateTime ReadDate()
        {
            ushort data = ReadUInt16();

            // Layout: bits 0-4 are the day, bits 5-8 the month, and bits 9-15 the year after 2000.
            // For example, 0x2A2F gives day 15, month 1, year 2021; a month or day of zero makes
            // the DateTime constructor throw.
            int day = data & 0x1F;
            int month = (data >> 5) & 0xF;
            int year = (data >> 9) + 2000;

            return new DateTime(year, month, day);
        }

        public DateTime ReadCompactDate()
        {
            int year = (int) ReadPackedUInt32();

            // A packed year of zero marks a full 64-bit DateTime.ToBinary value instead of the
            // compact form.
            if (year <= 0)
            {
                return ReadDateTimeBinary();
            }
            
            // Only the day and month bits of this 16-bit value are used; the year came from the
            // packed prefix.
            ushort data = ReadUInt16();

            int day = data & 0x1F;
            int month = (data >> 5) & 0xF;
            
            return new DateTime(year, month, day);
        }

        public DateTime ReadDateTimeBinary()
        {
            return DateTime.FromBinary(ReadInt64());
        }

        public uint ReadPackedUInt32()
        {
            byte classifier = ReadByte();

            // A clear top bit means a single byte holding 0 to 127.
            if ((classifier & 0x80) == 0)
            {
                return classifier;
            }
      
            // Prefix 10 means 14 bits over two bytes; for example, 0x81 0x2C gives (0x01 << 8) |
            // 0x2C = 300.
            if ((classifier & 0x40) == 0)
            {
                return ((uint) (classifier & ~0x80) << 8) | ReadByte();
            }
      
            // Prefix 11 means 30 bits over four bytes, so the result never exceeds 0x3FFFFFFF.
            return ((uint) (classifier & ~0xC0) << 24) | ((uint) ReadByte() << 16) | ((uint) ReadByte() << 8) | ReadByte();
        }

        public byte[] ReadByteArray()
        {
            int count = (int) ReadPackedUInt32();

            // Arrays longer than 255 bytes drop any pending partial bits, so their content starts
            // on a byte boundary.
            if (count > 255)
            {
                ResetBitOffset();
            }

            if (count > 0)
            {
                return ReadBytes(count);
            }

            return new byte[0];
        }

        private void EnsureBits(int innput)
        {
            // True when a partly consumed byte is waiting in m_buffer[0]; new bytes then go after
            // it, starting at index 1.
            bool aligned = m_bufferOffset != 0;
            int freBitsInBuffer = aligned ? 8 - m_bufferOffset : 0;

            if (innput > freBitsInBuffer)
            {
                int numOfBitsToRead = innput - freBitsInBuffer;

                // Rounds up to whole bytes; for example, 11 missing bits need 2 bytes.
                int bytesToRead = numOfBitsToRead / 8 + ((numOfBitsToRead % 8) != 0 ? 1 : 0);

                // The bytes must arrive in one Read call; any short result is treated as end of
                // stream.
                if (m_stream.Read(m_buffer, aligned ? 1 : 0, bytesToRead) != bytesToRead)
                {
                    ThrowEndOfStream();
                }
            }
        }

        private long TakeBits(int innput)
        {
            int numOfBitsToRead;
            
            // These are the unread bits left in m_buffer[0], which is 8 when the offset is zero.
            int bitsInBuffer = 8 - m_bufferOffset;
            // If the request fits inside the current byte, the bits are taken in place and the
            // offset simply advances.
            if (innput < bitsInBuffer)
            {
                long result = ExtractBits(0, m_bufferOffset, innput);
                m_bufferOffset += innput;
                return result;
            }

            // Otherwise the value starts with all remaining bits of m_buffer[0]; whole bytes are
            // then appended from index 1 onward.
            long value = ExtractBits(0, m_bufferOffset, bitsInBuffer);

            numOfBitsToRead = innput - bitsInBuffer;
            if (numOfBitsToRead == 0)
            {
                m_bufferOffset = 0;
                return value;
            }

            // For example, at offset 3 reading 12 bits: 5 bits come from m_buffer[0], then 7
            // remain, so 0 whole bytes are read and 7 bits come from m_buffer[1].
            int readedBytes = numOfBitsToRead / 8;

            int i;
            for (i = 0; i < readedBytes; ++i)
            {
                value <<= 8;
                value |= m_buffer[i + 1];
            }

            // The remainder becomes the new offset, and the byte it came from is moved to
            // m_buffer[0] so that later reads can use its low bits.
            m_bufferOffset = numOfBitsToRead % 8;
            value <<= m_bufferOffset;

            if (m_bufferOffset > 0)
            {
                // After the loop, i equals the number of whole bytes read, and the byte holding
                // the remainder sits one index further on.
                value |= (byte) ExtractBits(++i, 0, m_bufferOffset);
                m_buffer[0] = m_buffer[i];
            }
            
            return value;
        }

        private int ExtractBits(int index, int offset, int count)
        {
            // Returns count bits starting offset bits from the top of the byte. For example,
            // 0b10110110 with offset 2 and count 3 shifts right by 3, masks with 0b111, and gives
            // 0b110, which is 6.
            int rightShift = 8 - count;
            return ((m_buffer[index] >> (rightShift - offset)) & (0xFF >> rightShift));
        }

        private Stream m_stream;
        private Encoding m_encoding;
        private bool m_leaveOpen;
        private byte[] m_buffer;
        private int m_bufferOffset;
    }
}
