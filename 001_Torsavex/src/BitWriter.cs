using System;
using System.IO;
using System.Text;

/// <summary>
/// Packs values into a stream most-significant bit first, so fields need not end on byte
/// boundaries. Multi-byte integers are big-endian. When no bits are pending, whole bytes go
/// straight to the stream; otherwise they are merged into the pending partial byte.
/// </summary>
internal sealed class BitWriter : IDisposable
{
    private Stream stream;
    private Encoding encoding;
    private bool leaveOpen;
    /// <summary>
    /// Slot 0 holds the pending partial byte. Slots 1 to 8 are scratch space for multi-byte writes,
    /// so those writes never touch the pending byte.
    /// </summary>
    private byte[] buffer;
    /// <summary>
    /// Number of bits already filled in buffer[0], counted from its high end; it stays between 0
    /// and 7.
    /// </summary>
    private int bitCount;

    public BitWriter(Stream stream) : this(stream, Encoding.UTF8, false)
    {
    }

    public BitWriter(Stream stream, Encoding encoding, bool leaveOpen)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringLookup.GetString("\b\a泺誎畃\b嚤鎅婩跌\f숞歃﹝⺃嚥獄", 59190));
        }
        if (encoding == null)
        {
            throw new ArgumentNullException(StringLookup.GetString("\b\a泺誎畃\v嚥鎋婥跈嗚歈疴\u2e2f嚶摒咱紝志", 58543));
        }
        this.stream = stream;
        this.encoding = encoding;
        this.leaveOpen = leaveOpen;
        // Ten bytes covers the worst case in WriteBitsCore: the pending byte plus up to eight
        // whole bytes of a 64-bit write.
        this.buffer = new byte[10];
    }

    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Pending bits must reach the stream before it is closed, or the last partial byte
            // would be lost.
            this.FlushBuffer();
            if (this.stream != null)
            {
                Stream stream = this.stream;
                this.stream = null;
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

    public void FlushBuffer()
    {
        // Any unused low bits of the partial byte are written as zeros, so this also aligns the
        // writer to the next byte boundary.
        if (this.bitCount != 0)
        {
            this.stream.WriteByte(this.buffer[0]);
            this.buffer[0] = 0;
            this.bitCount = 0;
        }
    }

    public void WriteBit(bool bit)
    {
        this.WriteBitsCore(bit ? 1 : 0, 1);
    }

    public void WriteBits(long value, int count)
    {
        // Counts above 64 would exceed the width of a long, and the core routine assumes at least
        // one bit.
        if (count <= 0 || count > 64)
        {
            throw new ArgumentOutOfRangeException(StringLookup.GetString("\0\x0010潜誂畅\x0019嚬銹婈跓\fᚘ歃﹝⺃嚥獄", 63084));
        }
        this.WriteBitsCore(value, count);
    }

    public void WriteByte(byte value)
    {
        if (this.bitCount == 0)
        {
            this.stream.WriteByte(value);
        }
        else
        {
            this.WriteBitsCore(value, 8);
        }
    }

    public void WriteBytes(byte[] bytes)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException(StringLookup.GetString("\0\x0010潜誂畅\x0019嚬銹婈跘䀝歛﹝⺅嚩獖", 61049));
        }
        // When aligned, the whole array goes out in one stream write instead of byte-by-byte bit
        // merging.
        if (this.bitCount == 0)
        {
            this.stream.Write(bytes, 0, bytes.Length);
        }
        else
        {
            int num = 0;
            while (num < bytes.Length)
            {
                this.WriteBitsCore(bytes[num], 8);
                num++;
            }
        }
    }

    public void WriteInt16(short value)
    {
        if (this.bitCount != 0)
        {
            this.WriteBitsCore(value, 16);
            return;
        }
        this.buffer[1] = (byte)(value >> 8);
        this.buffer[2] = (byte)value;
        this.stream.Write(this.buffer, 1, 2);
    }

    public void WriteInt32(int value)
    {
        if (this.bitCount != 0)
        {
            this.WriteBitsCore(value, 32);
            return;
        }
        this.buffer[1] = (byte)(value >> 24);
        this.buffer[2] = (byte)(value >> 16);
        this.buffer[3] = (byte)(value >> 8);
        this.buffer[4] = (byte)value;
        this.stream.Write(this.buffer, 1, 4);
    }

    public void WriteInt64(long value)
    {
        if (this.bitCount != 0)
        {
            this.WriteBitsCore(value, 64);
            return;
        }
        this.buffer[1] = (byte)(value >> 56);
        this.buffer[2] = (byte)(value >> 48);
        this.buffer[3] = (byte)(value >> 40);
        this.buffer[4] = (byte)(value >> 32);
        this.buffer[5] = (byte)(value >> 24);
        this.buffer[6] = (byte)(value >> 16);
        this.buffer[7] = (byte)(value >> 8);
        this.buffer[8] = (byte)value;
        this.stream.Write(this.buffer, 1, 8);
    }

    public void WriteString(string value)
    {
        // A null string is written exactly like an empty one: a zero length and no bytes. The
        // prefix counts encoded bytes, not characters.
        byte[] array = ((value == null) ? new byte[0] : this.encoding.GetBytes(value));
        this.WriteVarUInt((uint)array.Length);
        for (int i = 0; i < array.Length; i++)
        {
            byte b = array[i];
            this.WriteByte(b);
        }
    }

    public void WriteVarUInt(uint value)
    {
        // The top bits of the first byte carry the size. Below 128 is one byte with the top bit
        // clear. Below 16384 is two bytes starting with binary 10; for example, 300 gives 0x81
        // then 0x2C. Anything larger takes four bytes with the first starting 11.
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

    public void WriteLengthPrefixedBytes(byte[] data)
    {
        int num = (ArrayExtensions.IsNullOrEmpty(data) ? 0 : data.Length);
        this.WriteVarUInt((uint)num);
        if (num > 0)
        {
            // Payloads longer than 255 bytes are forced onto a byte boundary first. This pads the
            // partial byte with zero bits and lets WriteBytes use its single bulk write.
            if (num > 255)
            {
                this.FlushBuffer();
            }
            this.WriteBytes(data);
        }
    }

    public void WriteDosDate(DateTime date)
    {
        // The year is stored as an offset from 2000, clamped to 0–127 to fit seven bits. Day takes
        // bits 0–4, month bits 5–8 and year bits 9–15. For example, 2023-03-15 gives 23<<9 | 3<<5
        // | 15 = 11887.
        int num = date.Year - 2000;
        if (num < 0)
        {
            num = 0;
        }
        else if (num > 127)
        {
            num = 127;
        }
        int num2 = date.Day;
        num2 |= date.Month << 5;
        num2 |= num << 9;
        this.WriteInt16((short)num2);
    }

    public void WriteDate(DateTime date)
    {
        // The full year goes out as a variable-length integer, followed by a 16-bit word holding
        // day in bits 0–4 and month from bit 5.
        this.WriteVarUInt((uint)date.Year);
        int num = date.Day;
        num |= date.Month << 5;
        this.WriteInt16((short)num);
    }

    private void WriteBitsCore(long value, int count)
    {
        // num is the free space left in the pending byte.
        int num = 8 - this.bitCount;
        // If the value fits without completing the byte, it is masked and shifted into place, and
        // the byte stays pending. For example, with 0 bits pending, one bit lands in bit 7.
        if (count < num)
        {
            byte b = (byte)(byte.MaxValue >> 8 - count);
            this.buffer[0] |= (byte)((value & b) << num - count);
            this.bitCount += count;
            return;
        }
        int num2 = count - num;
        // The top bits of the value fill the rest of the pending byte, and num2 is how many bits
        // remain. For example, 2 bits pending and a 16-bit write leaves num2 = 10.
        this.buffer[0] |= (byte)(value >> num2 & (byte.MaxValue >> this.bitCount));
        this.bitCount = 0;
        if (num2 == 0)
        {
            this.stream.WriteByte(this.buffer[0]);
            this.buffer[0] = 0;
            return;
        }
        int num3 = num2 / 8;
        int i;
        // Whole bytes of the remainder are staged in slots 1 onward. Continuing the example, one
        // byte (value >> 2) is staged, and slots 0–1 are written together.
        for (i = 1; i <= num3; i++)
        {
            num2 -= 8;
            this.buffer[i] = (byte)(value >> num2);
        }
        this.stream.Write(this.buffer, 0, i);
        // The leftover low bits (2 in the example) are shifted to the top of a fresh pending byte.
        this.bitCount = num2 % 8;
        if (this.bitCount > 0)
        {
            value <<= 8 - this.bitCount;
            this.buffer[0] = (byte)value;
        }
        else
        {
            this.buffer[0] = 0;
        }
    }

    internal static int GetConstant(int index)
    {
        // Returns a fixed value for each listed index and -1 for any other.
        switch (index)
        {
            case 47:
                return -63;
            case 48:
                return 18;
            case 49:
                return 126;
            case 50:
                return -15;
            case 53:
                return 7;
            case 54:
                return -14;
            case 55:
                return -2;
            case 56:
                return -19;
            case 58:
                return 1;
            case 60:
                return 11;
            case 62:
                return 125;
            case 64:
                return -116;
            case 66:
                return 123;
            default:
                return -1;
        }
    }
}
