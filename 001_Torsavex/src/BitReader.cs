/*
 * Reads values from a stream as a big-endian bit sequence, most significant bit first, so fields
 * need not start on byte boundaries. Each typed read calls FillBuffer to pull just enough whole
 * bytes into a small buffer, then TakeBits assembles the bits. Between calls buffer[0] holds the
 * partly used byte, and bitOffset counts its consumed leading bits. When bitOffset is zero, the
 * byte, integer and byte-array reads take bytes directly instead.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BitReader : IDisposable
{
    private Stream stream;
    private Encoding encoding;
    private bool leaveOpen;
    private byte[] buffer;
    /// <summary>
    /// Bits already consumed from buffer[0], 0 to 7 after any read; zero means the next read starts
    /// on a byte boundary.
    /// </summary>
    private int bitOffset;

    public Stream BaseStream
    {
        get => stream;
    }

    public BitReader(Stream stream)
        : this(stream, Encoding.UTF8, false)
    {
    }

    public BitReader(Stream stream, Encoding encoding, bool leaveOpen)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(yujlvgfv.wlwbpyjg("", 58441));
        }

        if (encoding == null)
        {
            throw new ArgumentNullException(yujlvgfv.wlwbpyjg("", 57564));
        }

        this.stream = stream;
        this.encoding = encoding;
        this.leaveOpen = leaveOpen;
        // Ten bytes hold the largest case, a 64-bit read that starts mid-byte and needs the
        // partial byte plus eight more.
        buffer = new byte[10];
    }

    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            var current = stream;
            stream = null;
            // The stream is closed only when the reader owns it; with leaveOpen the caller keeps
            // it.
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
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    internal static void ThrowEndOfStream()
    {
        throw new EndOfStreamException(yujlvgfv.wlwbpyjg("", 62648));
    }

    /// <summary>
    /// Unread bits of the partial byte are dropped, so the next read starts at a fresh stream byte.
    /// </summary>
    internal void ResetBitPosition()
    {
        bitOffset = 0;
    }

    public bool ReadBoolean()
    {
        FillBuffer(1);
        return TakeBits(1) > 0L;
    }

    public long ReadBits(int bitCount)
    {
        if (bitCount <= 0 || bitCount > 64)
        {
            throw new ArgumentOutOfRangeException(yujlvgfv.wlwbpyjg("", 60288));
        }

        FillBuffer(bitCount);
        return TakeBits(bitCount);
    }

    public byte ReadByte()
    {
        FillBuffer(8);
        if (bitOffset == 0)
        {
            return buffer[0];
        }

        return (byte)TakeBits(8);
    }

    public byte[] ReadBytes(int count)
    {
        if (count == 0)
        {
            return new byte[0];
        }

        var array = new byte[count];
        if (bitOffset == 0)
        {
            var read = 0;
            while (read < count)
            {
                // Stream.Read may return fewer bytes than asked, so the loop repeats until count
                // bytes arrive or the stream ends.
                var n = stream.Read(array, read, count - read);
                if (n <= 0)
                {
                    ThrowEndOfStream();
                }

                read += n;
            }
        }
        else
        {
            for (var i = 0; i < count; i++)
            {
                // Unaligned bytes straddle two stream bytes, so each one goes through the bit
                // buffer.
                FillBuffer(8);
                array[i] = (byte)TakeBits(8);
            }
        }

        return array;
    }

    public int ReadInt32()
    {
        FillBuffer(32);
        if (bitOffset == 0)
        {
            return buffer[3] | (buffer[2] << 8) | (buffer[1] << 16) | (buffer[0] << 24);
        }

        return (int)TakeBits(32);
    }

    public long ReadInt64()
    {
        FillBuffer(64);
        if (bitOffset == 0)
        {
            // The low half is taken as uint so its top bit is not sign-extended over the high
            // half.
            uint num = (uint)(buffer[7] | (buffer[6] << 8) | (buffer[5] << 16) | (buffer[4] << 24));
            return ((long)(buffer[3] | (buffer[2] << 8) | (buffer[1] << 16) | (buffer[0] << 24)) << 32) | num;
        }

        return TakeBits(64);
    }

    public ushort ReadUInt16()
    {
        FillBuffer(16);
        if (bitOffset == 0)
        {
            return (ushort)(buffer[1] | (buffer[0] << 8));
        }

        return (ushort)TakeBits(16);
    }

    public string ReadString()
    {
        var num = (int)ReadPackedUInt32();
        if (num == 0)
        {
            return string.Empty;
        }

        var array = ReadBytes(num);
        return encoding.GetString(array, 0, array.Length);
    }

    public DateTime ReadDate()
    {
        var num = ReadUInt16();
        // Day sits in bits 0-4, month in bits 5-8 and the year minus 2000 in bits 9-15.
        var day = num & 0x1F;
        var num2 = (num >> 5) & 0xF;
        var num3 = (num >> 9) + 2000;
        return new DateTime(num3, num2, day);
    }

    public DateTime ReadCompactDate()
    {
        // A nonzero packed value is the year, followed by a month/day word laid out as in
        // ReadDate; zero selects a full 64-bit DateTime instead.
        var value = (int)ReadPackedUInt32();
        if (value <= 0)
        {
            return ReadDateTime();
        }

        var num = ReadUInt16();
        var day = num & 0x1F;
        var num2 = (num >> 5) & 0xF;
        return new DateTime(value, num2, day);
    }

    public DateTime ReadDateTime()
    {
        return DateTime.FromBinary(ReadInt64());
    }

    public uint ReadPackedUInt32()
    {
        // The leading bits set the width: 0xxxxxxx is 7 bits in one byte, 10xxxxxx 14 bits in two,
        // 11xxxxxx 30 bits in four. For example, 0x81 0x2C gives (0x01 << 8) | 0x2C = 300.
        var b = ReadByte();
        if ((b & 0x80) == 0)
        {
            return b;
        }

        if ((b & 0x40) == 0)
        {
            return (((uint)b & 0xFFFFFF7F) << 8) | ReadByte();
        }

        return ((uint)b & 0xFFFFFF3F) << 24 | ((uint)ReadByte() << 16) | ((uint)ReadByte() << 8) | ReadByte();
    }

    public byte[] ReadByteArray()
    {
        var num = (int)ReadPackedUInt32();
        if (num <= 0)
        {
            return new byte[0];
        }

        // Arrays longer than 255 bytes discard the partial byte's leftover bits and start at the
        // next whole byte.
        if (num > 255)
        {
            ResetBitPosition();
        }

        return ReadBytes(num);
    }

    private void FillBuffer(int bitCount)
    {
        var num = bitOffset != 0;
        var num2 = (num ? 8 - bitOffset : 0);
        if (bitCount > num2)
        {
            var num3 = bitCount - num2;
            // The count rounds up to whole bytes. With bitOffset 3 and a 10-bit request, 5 bits
            // remain, so one byte is read into buffer[1].
            var num4 = num3 / 8 + ((num3 % 8 == 0) ? 0 : 1);
            // One Read call must supply every byte; a short read counts as end of stream.
            if (stream.Read(buffer, num ? 1 : 0, num4) != num4)
            {
                ThrowEndOfStream();
            }
        }
    }

    private long TakeBits(int bitCount)
    {
        var num = 8 - bitOffset;
        if (bitCount < num)
        {
            var result = ExtractBits(0, bitOffset, bitCount);
            bitOffset += bitCount;
            return result;
        }

        long num2 = ExtractBits(0, bitOffset, num);
        bitOffset = 0;
        var num3 = bitCount - num;
        if (num3 != 0)
        {
            var num4 = num3 / 8;
            var i = 0;
            for (; i < num4; i++)
            {
                num2 = (num2 << 8) | buffer[i + 1];
            }

            bitOffset = num3 % 8;
            if (bitOffset > 0)
            {
                num2 <<= bitOffset;
                i++;
                num2 |= (byte)ExtractBits(i, 0, bitOffset);
                // In the example, buffer[1] gave its top 5 bits, so it becomes the partial byte
                // and bitOffset is 5.
                buffer[0] = buffer[i];
            }
        }

        return num2;
    }

    /// <summary>
    /// Returns count bits of buffer[index], starting offset bits below the top. For offset 3 and
    /// count 2, the shift is 3 and the mask is 0x03.
    /// </summary>
    private int ExtractBits(int index, int offset, int count)
    {
        var num = 8 - count;
        return (buffer[index] >> (num - offset)) & (0xFF >> num);
    }
}
