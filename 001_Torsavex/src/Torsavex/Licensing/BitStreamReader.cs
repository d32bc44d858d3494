using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing;

/// <summary>
/// Implement a simple binary stream reader with bit support.
/// </summary>
internal sealed class BitStreamReader : IDisposable
{
    /// <summary>
    /// Holds the binary data to convert from
    /// </summary>
    private Stream _input;

    /// <summary>
    /// Holds the encoding to use when converting text
    /// </summary>
    private Encoding _encoding;

    /// <summary>
    /// Determines if we should leave the input stream opened
    /// </summary>
    private bool _leaveOpen;

    /// <summary>
    /// Holds a temporary read buffer for data and bits
    /// </summary>
    private byte[] _buffer;

    /// <summary>
    /// Holds the bit position within the first byte of the buffer
    /// </summary>
    private int _bitPosition;

    /// <summary>
    /// <para>Gets the input stream this instance is reading from</para>
    /// </summary>
    public Stream BaseStream
    {
        get
        {
            return _input;
        }
    }

    /// <summary>
    /// <para>
    /// Initializes a new instance of the BitStreamReader using
    /// the specified Stream to read data from. Note, this will equate to
    /// calling the same constructor supplying Encoding.UTF8 as the second
    /// argument, and false for the third.
    /// </para>
    /// </summary>
    ///
    /// <param name="input">The input Stream to read from.</param>
    ///
    /// <exception cref="ArgumentNullException">
    /// Thrown when one or more arguments are null references.
    /// </exception>
    public BitStreamReader(Stream input) : this(input, Encoding.UTF8, false)
    {
    }

    /// <summary>
    /// <para>
    /// Initializes a new instance of the BitStreamReader using
    /// the specified Stream to read data from.
    /// </para>
    /// </summary>
    ///
    /// <param name="input">The input Stream to read from.</param>
    ///
    /// <param name="encoding">
    /// The encoding to use when converting to text.
    /// </param>
    ///
    /// <param name="leaveOpen">
    /// Value indicating if the source Stream will be left open when the
    /// BitStreamReader has been disposed.
    /// </param>
    ///
    /// <exception cref="ArgumentNullException">
    /// Thrown when one or more arguments are null references.
    /// </exception>
    public BitStreamReader(Stream input, Encoding encoding, bool leaveOpen)
    {
        if (input == null)
        {
            throw new ArgumentNullException(efcrdmng.cwdobbgf("", 59245));
        }

        if (encoding == null)
        {
            throw new ArgumentNullException(efcrdmng.cwdobbgf("", 63369));
        }

        _input = input;
        _leaveOpen = leaveOpen;
        _buffer = new byte[10];
        _encoding = encoding;
    }

    /// <summary>
    /// <para>
    /// Disposes this instance of the BitStreamReader and releases
    /// unmanaged resources associated with it.
    /// </para>
    /// </summary>
    ///
    /// <param name="disposing">
    /// Value indicating if the instance is being disposed
    /// </param>
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            Stream stream = _input;

            if (stream != null)
            {
                if (!_leaveOpen)
                    stream.Close();
            }
        }

        _input = null;
        _encoding = null;
    }

    /// <summary>
    /// <para>Disposes this instance and releases unmanaged resources.</para>
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// Throws the exception raised when the end of the stream is reached.
    /// </summary>
    internal static void ThrowEndOfStream()
    {
        throw new EndOfStreamException(efcrdmng.cwdobbgf("", 61284));
    }

    /// <summary>
    /// Resets bit position counter to zero.
    /// </summary>
    internal void ResetBitPosition()
    {
        _bitPosition = 0;
    }

    /// <summary>
    /// <para>
    /// Reads a boolean value from the underlying stream.
    /// </para>
    /// </summary>
    ///
    /// <returns>The value read from the underlying stream.</returns>
    public bool ReadBoolean()
    {
        FillBuffer(1);
        return ReadBufferedBits(1) > 0;
    }

    /// <summary>
    /// <para>
    /// Reads a bitfield from underlying stream.
    /// </para>
    /// </summary>
    ///
    /// <param name="count">The number of bits in the bitfield.</param>
    ///
    /// <returns>The value read from the underlying stream.</returns>
    ///
    /// <exception cref="ArgumentOutOfRangeException">
    /// The count is less than one or greater than 64.
    /// </exception>
    public long ReadBits(int count)
    {
        if (count <= 0 || count > 64)
        {
            throw new ArgumentOutOfRangeException(
                efcrdmng.cwdobbgf("", 59054)
                );
        }

        FillBuffer(count);
        return ReadBufferedBits(count);
    }

    /// <summary>
    /// <para>Reads a byte from the underlying stream.</para>
    /// </summary>
    ///
    /// <returns>The byte read from the stream.</returns>
    public byte ReadByte()
    {
        FillBuffer(8);
        return _bitPosition != 0 ? (byte)ReadBufferedBits(8) : _buffer[0];
    }

    /// <summary>
    /// <para>Reads a byte array from the underlying stream.</para>
    /// </summary>
    ///
    /// <param name="count">The number of bytes to read.</param>
    ///
    /// <returns>The bytes read from the stream.</returns>
    public byte[] ReadBytes(int count)
    {
        if (count == 0)
        {
            return new byte[0];
        }

        // Grow the result as data actually arrives, so that the declared
        // count never allocates more than the stream can supply.
        byte[] result = new byte[Math.Min(count, 81920)];
        int filled = 0;

        while (filled < count)
        {
            if (filled == result.Length)
            {
                Array.Resize(ref result, (int)Math.Min((long)count, (long)result.Length * 2));
            }

            if (_bitPosition == 0)
            {
                int read = _input.Read(result, filled, result.Length - filled);

                if (read == 0)
                {
                    ThrowEndOfStream();
                }

                filled += read;
            }
            else
            {
                FillBuffer(8);
                result[filled++] = (byte)ReadBufferedBits(8);
            }
        }

        return result;
    }

    /// <summary>
    /// <para>Reads a 32-bit value from the underlying stream.</para>
    /// </summary>
    ///
    /// <returns>The value read from the stream.</returns>
    public int ReadInt32()
    {
        FillBuffer(32);

        if (_bitPosition == 0)
        {
            return
                (_buffer[3] << 0) |
                (_buffer[2] << 8) |
                (_buffer[1] << 16) |
                (_buffer[0] << 24);
        }

        return (int)ReadBufferedBits(32);
    }

    /// <summary>
    /// <para>Reads a 64-bit value from the underlying stream.</para>
    /// </summary>
    ///
    /// <returns>The value read from the stream.</returns>
    public long ReadInt64()
    {
        FillBuffer(64);

        if (_bitPosition == 0)
        {
            uint low =
                ((uint)_buffer[7] << 0) |
                ((uint)_buffer[6] << 8) |
                ((uint)_buffer[5] << 16) |
                ((uint)_buffer[4] << 24);

            int high =
                (_buffer[3] << 0)
                | (_buffer[2] << 8)
                | (_buffer[1] << 16)
                | (_buffer[0] << 24);

            return ((long)high << 32) | low;
        }

        return ReadBufferedBits(64);
    }

    /// <summary>
    /// <para>Reads a short from the underlying stream.</para>
    /// </summary>
    ///
    /// <returns>The value read from the stream.</returns>
    public ushort ReadUInt16()
    {
        FillBuffer(16);

        if (_bitPosition == 0)
        {
            return (ushort)(
                ((int)_buffer[1] << 0) |
                ((int)_buffer[0] << 8)
            );
        }

        return (ushort)ReadBufferedBits(16);
    }

    /// <summary>
    /// <para>Reads a string from the underlying stream.</para>
    /// </summary>
    ///
    /// <returns>The value read from the stream.</returns>
    public string ReadString()
    {
        uint length = ReadPackedUInt32();

        if (length == 0)
        {
            return string.Empty;
        }

        byte[] data = ReadBytes((int)length);
        return _encoding.GetString(data, 0, data.Length);
    }

    /// <summary>
    /// Reads a date from the underlying byte stream.
    /// </summary>
    /// 
    /// <returns>The read value.</returns>
    public DateTime ReadDate()
    {
        ushort packed = ReadUInt16();

        int day = packed & 31;
        int month = (packed >> 5) & 15;

        return new DateTime((packed >> 9) + 2000, month, day);
    }

    public DateTime ReadDateTime()
    {
        int day;
        int month;

        int year = (int)ReadPackedUInt32();

        if (year > 0)
        {
            ushort packed = ReadUInt16();

            day = packed & 31;
            month = (packed >> 5) & 15;

            return new DateTime(year, month, day);
        }
        
        return ReadBinaryDateTime();
    }

    /// <summary>
    /// Reads a date time from the underlying byte stream as binary
    /// </summary>
    /// 
    /// <returns>The read value.</returns>
    public DateTime ReadBinaryDateTime()
    {
        return DateTime.FromBinary(ReadInt64());
    }

    /// <summary>
    /// <para>
    /// Reads a variable-length encoded unsigned integer of one, two or
    /// four bytes from the underlying stream.
    /// </para>
    /// </summary>
    ///
    /// <returns>The value read from the stream.</returns>
    public uint ReadPackedUInt32()
    {
        byte first = ReadByte();

        if ((first & 0x80) == 0)
        {
            return first;
        }

        if ((first & 0x40) == 0)
        {
            return ((uint)(first & ~0xC0) << 8) | ReadByte();
        }

        return
            ((uint)(first & ~0xC0) << 24) |
            ((uint)ReadByte() << 16) |
            ((uint)ReadByte() << 8) |
            ReadByte();
    }

    /// <summary>
    /// <para>
    /// Reads an array of bytes from the underlying stream. The array
    /// is prefixed with its variable-length encoded size.
    /// </para>
    /// </summary>
    ///
    /// <returns>The byte array read from the stream.</returns>
    public byte[] ReadByteArray()
    {
        int length = (int)ReadPackedUInt32();

        if (length > 255)
        {
            ResetBitPosition();
        }

        if (length <= 0)
        {
            return new byte[0];
        }

        return ReadBytes(length);
    }

    /// <summary>
    /// <para>Reads data from the underlying stream.</para>
    /// </summary>
    ///
    /// <param name="count">The number of bits to read from the stream.</param>
    private void FillBuffer(int count)
    {
        int byteCount;
        bool hasBits = _bitPosition != 0;
        int availableBits = hasBits ? 8 - _bitPosition : 0;

        if (count > availableBits)
        {
            int missingBits = count - availableBits;
            byteCount = (missingBits / 8) + (((missingBits % 8) != 0) ? 1 : 0);

            if (_input.Read(_buffer, hasBits ? 1 : 0, byteCount) != byteCount)
            {
                ThrowEndOfStream();
            }
        }
    }

    /// <summary>
    /// <para>Reads bits from the local read buffer.</para>
    /// </summary>
    ///
    /// <param name="count">The number of bits to read from the buffer.</param>
    /// <returns>The actual bits read in a 64-bit data value.</returns>
    private long ReadBufferedBits(int count)
    {
        int remaining;
        int available = 8 - _bitPosition;

        if (count < available)
        {
            long bits = ExtractBits(0, _bitPosition, count);
            _bitPosition += count;
            return bits;
        }

        long value = ExtractBits(0, _bitPosition, available);
        _bitPosition = 0;

        remaining = count - available;

        if (remaining == 0)
        {
            return value;
        }

        int byteCount = remaining / 8;
        int index;

        for (index = 0; index < byteCount; index++)
        {
            value <<= 8;
            value |= _buffer[index + 1];
        }

        _bitPosition = remaining % 8;

        if (_bitPosition > 0)
        {
            value <<= _bitPosition;
            value |= (byte)ExtractBits(++index, 0, _bitPosition);
            _buffer[0] = _buffer[index];
        }

        return value;
    }

    /// <summary>
    /// <para>Extracts a bitfield from a byte in the local read buffer.</para>
    /// </summary>
    ///
    /// <param name="index">The index of the byte to read.</param>
    /// <param name="offset">The starting bit offset of the bitshift.</param>
    /// <param name="count">The number of bits to shift.</param>
    ///
    /// <returns>The bits read from specified position.</returns>
    private int ExtractBits(int index, int offset, int count)
    {
        int shift = 8 - count;
        return (_buffer[index] >> (shift - offset)) & (0xFF >> shift);
    }
}
