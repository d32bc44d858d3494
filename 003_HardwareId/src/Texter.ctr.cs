/*
 * Reads values from a stream as a most-significant-bit-first sequence, so fields from 1 to 64 bits
 * wide can follow each other without byte alignment. Every read first calls EnsureBits to pull
 * just enough whole bytes into a small buffer, and then TakeBits assembles the value from that
 * buffer. Whenever bitOffset is nonzero, buffer[0] holds the partly used byte. On a byte boundary,
 * byte-sized reads use the buffer or the stream directly and treat multi-byte integers as
 * big-endian. Strings, byte arrays and dates are built on a variable-length compact integer.
 */
using System;
using System.Text;
using System.IO;

internal sealed class BitStreamReader : IDisposable
{

    private Stream stream;

    private Encoding encoding;

    private bool leaveOpen;

    /// <summary>
    /// Scratch space for bytes pulled in by EnsureBits; ten bytes fit a 64-bit read plus the partly
    /// used byte carried in slot 0.
    /// </summary>
    private byte[] buffer;

    /// <summary>
    /// Bits (0 to 7) already consumed from buffer[0]; zero means the reader sits on a byte
    /// boundary.
    /// </summary>
    private int bitOffset;

    public Stream BaseStream
    {
        get
        {
            return stream;
        }
    }

    public BitStreamReader(Stream input) : this(input, Encoding.UTF8, false)
    {
    }

    public BitStreamReader(Stream input, Encoding encoding, bool leaveOpen)
    {
        if ((input == null ? 0 : 1) == 0)
        {
            throw new ArgumentNullException(vnydalay.kaikkoud("", 61966));
        }
        if ((encoding == null ? 0 : 1) == 0)
        {
            throw new ArgumentNullException(vnydalay.kaikkoud("", 60663));
        }
        stream = input;
        this.leaveOpen = leaveOpen;
        buffer = new byte[10];
        this.encoding = encoding;
    }

    /// <summary>
    /// When disposing is true, the stream is closed unless leaveOpen was set; in both cases the
    /// stream and encoding references are cleared.
    /// </summary>
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            Stream current = stream;
            stream = null;
            if (current != null && !leaveOpen)
            {
                current.Close();
            }
        }
        stream = null;
        encoding = null;
    }

    public void Dispose()
    {
        GC.SuppressFinalize((object)this);
        Dispose(true);
    }

    internal static void ThrowEndOfStream()
    {
        throw new EndOfStreamException(vnydalay.kaikkoud("", 62512));
    }

    /// <summary>
    /// Discards the unread bits of the current partial byte, so the next read starts at the next
    /// stream byte.
    /// </summary>
    internal void ResetBitOffset()
    {
        bitOffset = 0;
    }

    public bool ReadBoolean()
    {
        EnsureBits(1);
        return TakeBits(1) > 0L;
    }

    public long ReadBits(int count)
    {
        if (count <= 0 || count > 64)
        {
            throw new ArgumentOutOfRangeException(vnydalay.kaikkoud("", 63309));
        }
        EnsureBits(count);
        return TakeBits(count);
    }

    public byte ReadByte()
    {
        EnsureBits(8);
        // On a boundary, EnsureBits has just read one whole byte into buffer[0], so it is returned
        // without shifting.
        if ((bitOffset == 0 ? 0 : 1) == 0)
        {
            return buffer[0];
        }
        return (byte)TakeBits(8);
    }

    public byte[] ReadBytes(int count)
    {
        if ((count == 0 ? 0 : 1) == 0)
        {
            return new byte[0];
        }
        // A seekable stream lets a count that is too large fail before any allocation; an
        // unseekable stream with more than 4096 bytes is built in 4096-byte pieces instead.
        if (stream.CanSeek)
        {
            if (count > stream.Length - stream.Position)
            {
                ThrowEndOfStream();
            }
        }
        else if (count > 4096)
        {
            return ReadBytesInChunks(count);
        }
        byte[] result = new byte[count];
        // Aligned reads go straight to the stream, looping because Read may return fewer bytes
        // than asked; otherwise each byte is reassembled from 8 bits that straddle two stream
        // bytes.
        if ((bitOffset == 0 ? 0 : 1) == 0)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(result, read, count - read);
                if (n <= 0)
                {
                    ThrowEndOfStream();
                }
                read += n;
            }
        }
        else
        {
            for (int index = 0; index < count; index++)
            {
                EnsureBits(8);
                result[index] = (byte)TakeBits(8);
            }
        }
        return result;
    }

    /// <summary>
    /// Always takes the bit path one byte at a time, collecting 4096-byte pieces in a MemoryStream.
    /// </summary>
    private byte[] ReadBytesInChunks(int count)
    {
        using (MemoryStream output = new MemoryStream())
        {
            byte[] chunk = new byte[4096];
            int remaining = count;
            while (remaining > 0)
            {
                int size = Math.Min(remaining, chunk.Length);
                for (int index = 0; index < size; index++)
                {
                    EnsureBits(8);
                    chunk[index] = (byte)TakeBits(8);
                }
                output.Write(chunk, 0, size);
                remaining -= size;
            }
            return output.ToArray();
        }
    }

    public int ReadInt32()
    {
        EnsureBits(32);
        if ((bitOffset == 0 ? 0 : 1) == 0)
        {
            // Big-endian: buffer[0] is the most significant byte.
            return buffer[3] | buffer[2] << 8 | buffer[1] << 16 | buffer[0] << 24;
        }
        return (int)TakeBits(32);
    }

    public long ReadInt64()
    {
        EnsureBits(64);
        if ((bitOffset == 0 ? 0 : 1) == 0)
        {
            uint low = buffer[7] | (uint)buffer[6] << 8 | (uint)buffer[5] << 16 | (uint)buffer[4] << 24;
            // The first four bytes form the high half, shifted up by 32; the low half is kept as
            // uint so it is not sign-extended when ORed in.
            return (long)(buffer[3] | buffer[2] << 8 | buffer[1] << 16 | buffer[0] << 24) << 32 | low;
        }
        return TakeBits(64);
    }

    public ushort ReadUInt16()
    {
        EnsureBits(16);
        if ((bitOffset == 0 ? 0 : 1) == 0)
        {
            return (ushort)(buffer[1] | buffer[0] << 8);
        }
        return (ushort)TakeBits(16);
    }

    public string ReadString()
    {
        // The length counts bytes in the chosen encoding, not characters.
        int length = (int)ReadCompactUInt32();
        if ((length == 0 ? 0 : 1) == 0)
        {
            return string.Empty;
        }
        byte[] bytes = ReadBytes(length);
        return encoding.GetString(bytes, 0, bytes.Length);
    }

    public DateTime ReadPackedDate()
    {
        ushort packed = ReadUInt16();
        // From the low bits: day in bits 0 to 4, month in bits 5 to 8, years after 2000 in bits 9
        // to 15; an invalid day or month makes the DateTime constructor throw.
        int day = packed & 31;
        int month = packed >> 5 & 15;
        return new DateTime((int)(packed >> 9) + 2000, month, day);
    }

    public DateTime ReadDate()
    {
        int year = (int)ReadCompactUInt32();
        // A year of zero means a full 64-bit DateTime.FromBinary value follows instead of a packed
        // month and day; the compact value has at most 30 bits, so the cast never turns negative.
        if (year <= 0)
        {
            return ReadDateTime();
        }
        ushort packed = ReadUInt16();
        int day = packed & 31;
        int month = packed >> 5 & 15;
        return new DateTime(year, month, day);
    }

    public DateTime ReadDateTime()
    {
        return DateTime.FromBinary(ReadInt64());
    }

    public uint ReadCompactUInt32()
    {
        byte first = ReadByte();
        // Top bit clear: a single byte holding 0 to 127.
        if (((first & 128) == 0 ? 0 : 1) == 0)
        {
            return (uint)first;
        }
        // Prefix 10: the low 6 bits plus one more byte give 14 bits, e.g. 0x81 0x02 yields (0x01
        // << 8) | 0x02 = 258.
        if (((first & 64) == 0 ? 0 : 1) == 0)
        {
            return (uint)((int)(first & 4294967167u) << 8 | (int)ReadByte());
        }
        // Prefix 11: the mask clears both top bits and three more bytes follow, giving 30 bits.
        return (uint)((int)(first & 4294967103u) << 24 | (int)ReadByte() << 16 | (int)ReadByte() << 8 | (int)ReadByte());
    }

    public byte[] ReadByteArray()
    {
        int length = (int)ReadCompactUInt32();
        if (length <= 0)
        {
            return new byte[0];
        }
        // Lengths over 255 first drop the rest of any partial byte, so long arrays start on a byte
        // boundary and can use the direct stream read.
        if (length > 255)
        {
            ResetBitOffset();
        }
        return ReadBytes(length);
    }

    /// <summary>
    /// Works out how many whole bytes are missing beyond the unused bits of buffer[0] and reads
    /// them into buffer[1..], or into buffer[0..] when aligned. E.g. bitOffset 3 and count 12: 5
    /// bits are available, 7 are missing, so one byte is read into buffer[1].
    /// </summary>
    private void EnsureBits(int count)
    {
        bool partial = bitOffset != 0;
        int available = (!partial ? 0 : 1) != 0 ? 8 - bitOffset : 0;
        if (count > available)
        {
            int missing = count - available;
            int byteCount = missing / 8 + (missing % 8 != 0 ? 1 : 0);
            int offset = partial ? 1 : 0;
            while (byteCount > 0)
            {
                int read = stream.Read(buffer, offset, byteCount);
                if (read <= 0)
                {
                    ThrowEndOfStream();
                }
                offset += read;
                byteCount -= read;
            }
        }
    }

    /// <summary>
    /// Consumes bits most significant first: the rest of buffer[0], then whole bytes from
    /// buffer[1..], then the leading bits of one more byte. That last byte is copied to buffer[0]
    /// so its unused bits carry into the next call. E.g. bitOffset 3 and count 12 take 5 bits from
    /// buffer[0] and 7 from buffer[1], leaving bitOffset 7.
    /// </summary>
    private long TakeBits(int count)
    {
        int available = 8 - bitOffset;
        if (count < available)
        {
            long s = GetBits(0, bitOffset, count);
            bitOffset += count;
            return s;
        }
        long value = GetBits(0, bitOffset, available);
        bitOffset = 0;
        int remaining = count - available;
        if (remaining == 0)
        {
            return value;
        }
        int fullBytes = remaining / 8;
        int index = 0;
        for (; index < fullBytes; index++)
        {
            value <<= 8;
            value |= buffer[index + 1];
        }
        bitOffset = remaining % 8;
        if (bitOffset > 0)
        {
            value <<= bitOffset;
            value |= (byte)GetBits(index = index + 1, 0, bitOffset);
            buffer[0] = buffer[index];
        }
        return value;
    }

    /// <summary>
    /// Returns count bits of buffer[index] that start offset bits below the top bit; e.g. offset 2
    /// and count 3 shift right by 3 and mask with 7.
    /// </summary>
    private int GetBits(int index, int offset, int count)
    {
        int shift = 8 - count;
        return buffer[index] >> shift - offset & 255 >> shift;
    }
}
