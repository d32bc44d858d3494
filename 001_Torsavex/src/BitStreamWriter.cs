using System;
using System.IO;
using System.Text;

internal sealed class BitStreamWriter : IDisposable
{
    /// <summary>
    /// Target of every write; set to null on dispose, so any write after Dispose fails on a null
    /// stream.
    /// </summary>
    private Stream _stream;

    private Encoding _encoding;

    private bool _leaveStreamOpen;

    /// <summary>
    /// Slot 0 holds the partly filled byte, and slots 1 to 9 are scratch space for multi-byte
    /// writes. Ten slots cover a 64-bit write that spills past the partial byte.
    /// </summary>
    private byte[] _buffer;

    /// <summary>
    /// Bits already used in _buffer[0], from 0 to 7, filled from the high bit down. Zero means the
    /// stream is byte-aligned, and the aligned fast paths depend on this.
    /// </summary>
    private int _bufferBitCount;

    public BitStreamWriter(Stream stream)
        : this(stream, Encoding.UTF8, false)
    {
    }

    public BitStreamWriter(Stream stream, Encoding encoding, bool leaveStreamOpen)
    {
        if (stream == null)
        {
            throw new ArgumentNullException("stream");
        }
        if (encoding == null)
        {
            throw new ArgumentNullException("encoding");
        }
        _stream = stream;
        _buffer = new byte[10];
        _encoding = encoding;
        _leaveStreamOpen = leaveStreamOpen;
    }

    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Flushes first so that a trailing partial byte reaches the stream before it may be
            // closed.
            FlushBitBuffer();
            Stream stream = _stream;
            _stream = null;
            if (stream != null && !_leaveStreamOpen)
            {
                stream.Close();
            }
        }
        _stream = null;
        _encoding = null;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    public void FlushBitBuffer()
    {
        int bufferBitCount = _bufferBitCount;
        if (bufferBitCount == 0)
        {
            return;
        }
        // Unused low bits are written as zeros. For example, three pending bits 101 go out as
        // 0xA0.
        _stream.WriteByte(_buffer[0]);
        _bufferBitCount = 0;
        _buffer[0] = 0;
    }

    public void WriteBit(bool n)
    {
        int num = (n ? 1 : 0);
        WriteBitsCore(num, 1);
    }

    public void WriteBits(long n, int size)
    {
        int num = size;
        if (num <= 0 || num > 64)
        {
            throw new ArgumentOutOfRangeException("size  不正确。");
        }
        WriteBitsCore(n, size);
    }

    public void WriteByte(byte n)
    {
        // When aligned, the byte goes straight to the stream. Otherwise it is split across the
        // partial byte and the next one.
        if (_bufferBitCount == 0)
        {
            _stream.WriteByte(n);
        }
        else
        {
            WriteBitsCore(n, 8);
        }
    }

    public void WriteBytes(byte[] buffer)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException("buffer");
        }
        int bufferBitCount = _bufferBitCount;
        if (bufferBitCount == 0)
        {
            _stream.Write(buffer, 0, buffer.Length);
            return;
        }
        int i = 0;
        while (true)
        {
            if (i < buffer.Length)
            {
                WriteBitsCore(buffer[i], 8);
                i++;
                continue;
            }
            break;
        }
    }

    public void WriteInt16(short n)
    {
        int bufferBitCount = _bufferBitCount;
        if (bufferBitCount == 0)
        {
            // Writes big-endian into slots 1 and 2, leaving slot 0 alone, so the layout matches
            // WriteBitsCore's output for the unaligned case.
            _buffer[2] = (byte)n;
            _buffer[1] = (byte)(n >> 8);
            _stream.Write(_buffer, 1, 2);
        }
        else
        {
            WriteBitsCore(n, 16);
        }
    }

    public void WriteInt64(long n)
    {
        int bufferBitCount = _bufferBitCount;
        if (bufferBitCount == 0)
        {
            _buffer[8] = (byte)n;
            _buffer[7] = (byte)(n >> 8);
            _buffer[6] = (byte)(n >> 16);
            _buffer[5] = (byte)(n >> 24);
            _buffer[4] = (byte)(n >> 32);
            _buffer[3] = (byte)(n >> 40);
            _buffer[2] = (byte)(n >> 48);
            _buffer[1] = (byte)(n >> 56);
            _stream.Write(_buffer, 1, 8);
        }
        else
        {
            WriteBitsCore(n, 64);
        }
    }

    public void WriteString(string n)
    {
        // A null string is written the same way as an empty one, as a zero length prefix.
        byte[] array = (n == null) ? new byte[0] : _encoding.GetBytes(n);
        Write7BitEncodedUInt32((uint)array.Length);
        for (int i = 0; i < array.Length; i++)
        {
            WriteByte(array[i]);
        }
    }

    public void Write7BitEncodedUInt32(uint n)
    {
        uint num = n;
        int num2 = 128;
        // The high bits of the first byte tell the length. Values below 128 take one byte. Values
        // below 16384 take two bytes tagged 0x80, so 300 is written as 0x81 0x2C. Larger values
        // take four bytes tagged 0xC0.
        if (num < num2)
        {
            WriteByte((byte)n);
            return;
        }
        uint num3 = n;
        int num4 = 16384;
        if (num3 < num4)
        {
            WriteByte((byte)(0x80u | (n >> 8)));
            WriteByte((byte)(n & 0xFFu));
        }
        else
        {
            WriteByte((byte)((n >> 24) | 0xC0u));
            WriteByte((byte)((n >> 16) & 0xFFu));
            WriteByte((byte)((n >> 8) & 0xFFu));
            WriteByte((byte)(n & 0xFFu));
        }
    }

    public void WriteLengthPrefixedBytes(byte[] buffer)
    {
        int length = DataHelpers.IsNullOrEmptyBytes(buffer) ? 0 : buffer.Length;
        Write7BitEncodedUInt32((uint)length);
        if (length <= 0)
        {
            return;
        }
        // Over 255 bytes, the bit buffer is zero-padded to a byte boundary so that WriteBytes can
        // copy the whole array in one call.
        if (length > 255)
        {
            FlushBitBuffer();
        }
        WriteBytes(buffer);
    }

    public void WriteDosDate(DateTime n)
    {
        // The year is stored as an offset from 2000, clamped to 0..127 to fit seven bits.
        int num = n.Year - 2000;
        if (num < 0)
        {
            num = 0;
        }
        else if (num > 127)
        {
            num = 127;
        }
        // The day goes in bits 0-4, the month in 5-8 and the year in 9-15. For 15 March 2024 this
        // gives 15 | 96 | 12288 = 0x306F.
        int num3 = n.Day;
        num3 |= n.Month << 5;
        num3 |= num << 9;
        WriteInt16((short)num3);
    }

    public void WriteDosTime(DateTime n)
    {
        // The full year is written as a variable-length prefix, followed by day | month << 5 as 16
        // bits.
        Write7BitEncodedUInt32((uint)n.Year);
        int num = n.Day;
        num |= n.Month << 5;
        WriteInt16((short)num);
    }

    private void WriteBitsCore(long n, int size)
    {
        int freeBits = 8 - _bufferBitCount;
        // The bits fit without filling the byte. The low `size` bits of n are masked and placed
        // just below the used bits. With 0 bits used, n = 5 and size 3, the buffer becomes 0xA0.
        if (size < freeBits)
        {
            int mask = 255 >> (8 - size);
            _buffer[0] |= (byte)((n & mask) << (freeBits - size));
            _bufferBitCount += size;
            return;
        }

        int remaining = size - freeBits;
        // The top freeBits of the value complete the current byte.
        _buffer[0] |= (byte)((n >> remaining) & (255 >> _bufferBitCount));
        _bufferBitCount = 0;
        if (remaining == 0)
        {
            _stream.WriteByte(_buffer[0]);
            _buffer[0] = 0;
            return;
        }

        // Whole bytes go into slots 1..count and are written along with slot 0. For example, with
        // 3 bits used, 16 bits of 0xABCD write 0x15, 0x79 and leave 3 bits pending.
        int count = remaining / 8;
        int index = 1;
        while (index <= count)
        {
            remaining -= 8;
            _buffer[index] = (byte)(n >> remaining);
            index++;
        }
        _stream.Write(_buffer, 0, index);
        _buffer[0] = 0;

        // Any leftover low bits of n are shifted up to the top of a fresh partial byte. In the
        // example above, bits 101 become 0xA0.
        _bufferBitCount = remaining % 8;
        if (_bufferBitCount > 0)
        {
            n <<= 8 - _bufferBitCount;
            _buffer[0] = (byte)n;
        }
    }
}
