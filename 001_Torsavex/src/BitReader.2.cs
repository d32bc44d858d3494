/*
 * Reads values from a stream most-significant bit first, so fields need not start on byte
 * boundaries. EnsureBits pulls just enough whole bytes into a small buffer, and ReadBitsCore
 * assembles the requested bits from it. A half-used byte stays in buffer[0], and bitPosition
 * counts how many of its bits are already consumed. Multi-byte integers are big-endian and are
 * decoded straight from the buffer when no partial byte is pending. Strings and byte arrays carry
 * a length prefix read by ReadCompressedUInt32, and each ReadBitsCore call must be preceded by
 * EnsureBits for the same bit count.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BitReader : IDisposable
{
    #region Fields

    /// <summary>
    /// Index 0 holds the partial byte when bitPosition is nonzero, and new bytes follow it; ten
    /// bytes cover the worst case of a 64-bit read with a partial byte, which needs 1 + 8 bytes.
    /// </summary>
    private byte[] buffer;

    /// <summary>
    /// Ranges from 0 to 7; zero means no partial byte is pending and the next read starts at a byte
    /// boundary in the stream.
    /// </summary>
    private int bitPosition;

    private System.Text.Encoding encoding;

    private bool leaveOpen;

    private System.IO.Stream stream;

    #endregion Fields

    #region Properties

    public System.IO.Stream BaseStream
    {
        get
        {
            return stream;
        }
    }

    #endregion Properties

    #region Constructors and Destructors

    /// <summary>
    /// Uses UTF-8 for strings and closes the stream on Dispose.
    /// </summary>
    public BitReader(System.IO.Stream input) : this(input, System.Text.Encoding.UTF8, false)
    {
    }

    public BitReader(System.IO.Stream input, System.Text.Encoding encoding, bool leaveOpen)
    {
        if (input == null)
        {
            throw new System.ArgumentNullException(@"input");
        }

        if (encoding == null)
        {
            throw new System.ArgumentNullException(@"encoding");
        }

        stream = input;
        this.leaveOpen = leaveOpen;
        buffer = new byte[10];
        this.encoding = encoding;
    }

    #endregion Constructors and Destructors

    #region Public Methods and Operators

    public void Dispose()
    {
        System.GC.SuppressFinalize(this);
        Dispose(true);
    }

    public bool ReadBoolean()
    {
        EnsureBits(1);
        return ReadBitsCore(1) > 0L;
    }

    public long ReadBits(int bitCount)
    {
        // The result sits in the low bits of the long, so a 64-bit read can come back negative.
        if (bitCount <= 0 || bitCount > 64)
        {
            throw new System.ArgumentOutOfRangeException(@"bitCount");
        }

        EnsureBits(bitCount);
        return ReadBitsCore(bitCount);
    }

    public byte ReadByte()
    {
        EnsureBits(8);
        // With no partial byte, EnsureBits has just put one fresh byte into buffer[0], so it is
        // returned whole and bitPosition stays zero.
        if (bitPosition == 0)
        {
            return buffer[0];
        }

        return (byte)ReadBitsCore(8);
    }

    public byte[] ReadBytes(int count)
    {
        if (count == 0)
        {
            return new byte[0];
        }

        if (count < 0)
        {
            throw new System.ArgumentOutOfRangeException(@"count");
        }

        if (!stream.CanSeek)
        {
            return ReadBytesIncrementally(count);
        }

        if (count > stream.Length - stream.Position)
        {
            ThrowEndOfStream();
        }

        byte[] result = new byte[count];
        // Aligned data is copied straight from the stream, looping because Read may return fewer
        // bytes than requested.
        if (bitPosition == 0)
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
            return result;
        }

        // Unaligned, each result byte straddles two stream bytes and is assembled from bits.
        for (int i = 0; i < count; i++)
        {
            EnsureBits(8);
            result[i] = (byte)ReadBitsCore(8);
        }

        return result;
    }

    public int ReadInt32()
    {
        EnsureBits(32);
        if (bitPosition == 0)
        {
            return buffer[3] | buffer[2] << 8 | buffer[1] << 16 | buffer[0] << 24;
        }

        return (int)ReadBitsCore(32);
    }

    public long ReadInt64()
    {
        EnsureBits(64);
        if (bitPosition != 0)
        {
            return ReadBitsCore(64);
        }

        uint low = buffer[7] | (uint)buffer[6] << 8 | (uint)buffer[5] << 16 | (uint)buffer[4] << 24;
        // The high word is an int, sign-extended to long, but the extension bits are shifted out
        // by the 32-bit shift; low is uint, so it is OR-ed in without sign extension.
        return (long)(buffer[3] | buffer[2] << 8 | buffer[1] << 16 | buffer[0] << 24) << 32 | low;
    }

    public ushort ReadUInt16()
    {
        EnsureBits(16);
        if (bitPosition == 0)
        {
            return (ushort)(buffer[1] | buffer[0] << 8);
        }

        return (ushort)ReadBitsCore(16);
    }

    public string ReadString()
    {
        int length = (int)ReadCompressedUInt32();
        if (length == 0)
        {
            return string.Empty;
        }

        byte[] bytes = ReadBytes(length);
        return encoding.GetString(bytes, 0, bytes.Length);
    }

    public System.DateTime ReadShortDate()
    {
        ushort value = ReadUInt16();
        // The 16 bits hold the day in bits 0-4, the month in bits 5-8 and the years after 2000 in
        // bits 9-15; a zero day or month makes the DateTime constructor throw
        // ArgumentOutOfRangeException.
        int day = value & 31;
        int month = value >> 5 & 15;
        return new System.DateTime((value >> 9) + 2000, month, day);
    }

    public System.DateTime ReadDate()
    {
        uint year = ReadCompressedUInt32();
        ushort value = ReadUInt16();
        // The year comes separately here, so bits 9-15 of the value are ignored.
        int day = value & 31;
        int month = value >> 5 & 15;
        return new System.DateTime((int)year, month, day);
    }

    public uint ReadCompressedUInt32()
    {
        byte first = ReadByte();
        // A clear top bit means one byte holding 0-127; prefix bits 10 mean a 14-bit value in two
        // bytes, and prefix bits 11 mean a 30-bit value in four bytes, all big-endian.
        if ((first & 128) == 0)
        {
            return first;
        }

        if ((first & 64) == 0)
        {
            // For example, 0x81 0x02 gives (0x01 << 8) | 0x02 = 258; C# evaluates the ReadByte
            // calls left to right, so they consume the stream in order.
            return (first & 0xFFFFFF7Fu) << 8 | ReadByte();
        }

        return (first & 0xFFFFFF3Fu) << 24 | (uint)ReadByte() << 16 | (uint)ReadByte() << 8 | ReadByte();
    }

    public byte[] ReadByteArray()
    {
        int length = (int)ReadCompressedUInt32();
        if (length > 0)
        {
            // Longer arrays first drop any unread bits of the pending partial byte, so they start
            // at the next whole stream byte.
            if (length > 255)
            {
                ResetBitPosition();
            }

            return ReadBytes(length);
        }

        return new byte[0];
    }

    #endregion Public Methods and Operators

    #region Internal Methods

    internal static void ThrowEndOfStream()
    {
        throw new System.IO.EndOfStreamException();
    }

    internal void ResetBitPosition()
    {
        bitPosition = 0;
    }

    #endregion Internal Methods

    #region Protected Methods

    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (stream != null)
            {
                if (!leaveOpen)
                {
                    stream.Close();
                }
            }

            stream = null;
        }

        encoding = null;
    }

    #endregion Protected Methods

    #region Private Methods

    private void EnsureBits(int bitCount)
    {
        bool hasPartialByte = bitPosition != 0;
        int available = hasPartialByte ? 8 - bitPosition : 0;
        if (bitCount <= available)
        {
            return;
        }

        // For example, with bitPosition 3 and 10 bits requested, available is 5, missing is 5 and
        // byteCount is 1.
        int missing = bitCount - available;
        int byteCount = missing / 8 + (missing % 8 != 0 ? 1 : 0);
        // New bytes go after the partial byte, and a single Read call must return exactly
        // byteCount bytes or EndOfStreamException is thrown.
        if (stream.Read(buffer, hasPartialByte ? 1 : 0, byteCount) != byteCount)
        {
            ThrowEndOfStream();
        }
    }

    private byte[] ReadBytesIncrementally(int count)
    {
        using (MemoryStream collected = new MemoryStream())
        {
            if (bitPosition == 0)
            {
                byte[] chunk = new byte[4096];
                int remaining = count;
                while (remaining > 0)
                {
                    int read = stream.Read(chunk, 0, Math.Min(chunk.Length, remaining));
                    if (read <= 0)
                    {
                        ThrowEndOfStream();
                    }

                    collected.Write(chunk, 0, read);
                    remaining -= read;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    EnsureBits(8);
                    collected.WriteByte((byte)ReadBitsCore(8));
                }
            }

            return collected.ToArray();
        }
    }

    private long ReadBitsCore(int bitCount)
    {
        // When bitPosition is zero, available is 8, so a freshly filled buffer[0] counts as the
        // first byte.
        int available = 8 - bitPosition;
        if (bitCount < available)
        {
            long value = ExtractBits(0, bitPosition, bitCount);
            bitPosition += bitCount;
            return value;
        }

        // With bitPosition 3 and 10 bits requested, this takes the 5 low bits of buffer[0]; there
        // are no whole bytes, so the 5 high bits of buffer[1] are appended, buffer[1] moves to
        // buffer[0] and bitPosition becomes 5.
        long result = ExtractBits(0, bitPosition, available);
        bitPosition = 0;
        int remaining = bitCount - available;
        if (remaining == 0)
        {
            return result;
        }

        int wholeBytes = remaining / 8;
        int index = 0;
        while (index < wholeBytes)
        {
            result <<= 8;
            result |= buffer[index + 1];
            index++;
        }

        bitPosition = remaining % 8;
        if (bitPosition > 0)
        {
            result <<= bitPosition;
            result |= (byte)ExtractBits(++index, 0, bitPosition);
            // The byte whose bits were only partly used becomes the new pending partial byte.
            buffer[0] = buffer[index];
        }

        return result;
    }

    /// <summary>
    /// Returns count bits right-aligned, starting offset bits below the most significant bit of
    /// buffer[index]; for offset 3 and count 5, the shift is 0 and the mask is 31, which keeps the
    /// low five bits.
    /// </summary>
    private int ExtractBits(int index, int offset, int count)
    {
        int shift = 8 - count;
        return (buffer[index] >> (shift - offset)) & (255 >> shift);
    }

    #endregion Private Methods
}
