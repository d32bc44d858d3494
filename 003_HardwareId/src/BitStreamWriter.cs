using System;

/// <summary>
/// Writes bits, integers, strings and dates to a stream, most significant byte first.
/// </summary>

internal sealed class BitStreamWriter : IDisposable
{
    private System.IO.Stream baseStream;

    private System.Text.Encoding encoding;

    private bool leaveOpen;

    private byte[] buffer;

    private int bitPosition;

    #region Construction and Disposing
    public BitStreamWriter(System.IO.Stream stream) : this(stream, System.Text.Encoding.UTF8, false)
    {
    }

    public BitStreamWriter(System.IO.Stream stream, System.Text.Encoding encoding, bool leaveOpen)
    {
        if (stream == null)
            throw new System.ArgumentNullException("input");
        if (encoding == null)
            throw new System.ArgumentNullException("encoding");

        this.baseStream = stream;
        this.leaveOpen = leaveOpen;
        this.buffer = new byte[10];
        this.encoding = encoding;
    }

    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            Flush();
            {
                var withBlock = this.baseStream;
                if (withBlock != null && this.leaveOpen == false)
                    withBlock.Close();
            }
        }
        baseStream = null;
        encoding = null;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }
    #endregion

    public void Flush()
    {
        if (bitPosition > 0)
        {
            baseStream.WriteByte(buffer[0]);
            buffer[0] = 0;
            bitPosition = 0;
        }
    }
    #region Writing
    
    // Writes a single bit as represented by a boolean (True = 1/False = 0)
    public void WriteBit(bool input)
    {
        WriteBitsCore((input ? 1L : 0L), 1);
    }

    // Writes the lowest bits of a value, up to 64 bits
    public void WriteBits(long input, int numBits)
    {
        if (numBits <= 0 || numBits > 64)
            throw new System.ArgumentOutOfRangeException("numBits");
        this.WriteBitsCore(input, numBits);
    }

    // Writes up to eight bits as an unsigned byte
    public void WriteByte(byte input)
    {
        if (bitPosition == 0)
            baseStream.WriteByte(input);
        else
            WriteBitsCore(input, 8);
    }

    // Writes a collection of unsigned, 1-byte values
    public void WriteBytes(byte[] input)
    {
        if (input == null)
            throw new System.ArgumentNullException();
        if (bitPosition == 0)
            this.baseStream.Write(input, 0, input.Length);
        else
        {
            int index = 0;
            while (index < input.Length)
            {
                this.WriteBitsCore(input[index], 8);
                index += 1;
            }
        }
    }

    // Writes a 2-byte value
    public void WriteInt16(short input)
    {
        if (bitPosition == 0)
        {
            buffer[2] = (byte)input;
            buffer[1] = (byte)((ushort)input >> 8);
            this.baseStream.Write(buffer, 1, 2);
        }
        else
            this.WriteBitsCore(input, 16);
    }

    // Writes a 4-byte value
    public void WriteInt32(int input)
    {
        if (bitPosition == 0)
        {
            buffer[4] = (byte)input;
            buffer[3] = (byte)(input >> 8);
            buffer[2] = (byte)(input >> 16);
            buffer[1] = (byte)(input >> 24);
            this.baseStream.Write(buffer, 1, 4);
        }
        else
            this.WriteBitsCore(input, 32);
    }

    // Writes an 8-byte value
    public void WriteInt64(long input)
    {
        if (bitPosition == 0)
        {
            buffer[8] = (byte)input;
            buffer[7] = (byte)(input >> 8);
            buffer[6] = (byte)(input >> 16);
            buffer[5] = (byte)(input >> 24);
            buffer[4] = (byte)(input >> 32);
            buffer[3] = (byte)(input >> 40);
            buffer[2] = (byte)(input >> 48);
            buffer[1] = (byte)(input >> 56);
            this.baseStream.Write(buffer, 1, 8);
        }
        else
            this.WriteBitsCore(input, 64);
    }

    // Writes a string as a compressed length followed by its encoded bytes
    public void WriteString(string input)
    {
        byte[] inChars;
        int length;
        if (input == null)
            inChars = new byte[0];
        else
        {
            inChars = encoding.GetBytes(input);
        }
        WriteCompressedUInt32((uint)inChars.Length);
        length = 0;
        byte inByteTemp;
        while (length < inChars.Length)
        {
            inByteTemp = inChars[length];
            WriteByte(inByteTemp);
            length += 1;
        }
    }

    // Writes an unsigned value in a compressed 1, 2 or 4 byte format
    public void WriteCompressedUInt32(uint input)
    {
        //not in 7-bit format if the value is less than or equal to 127
        if (input < (uint)128)
        {
            this.WriteByte((byte)input);
        }
        else
        {
            //set the flag for 2-byte sequence if the value is less than or equal to 16383
            if (input < 16384u)
            {
                this.WriteByte(((byte)(128u | input >> 8)));
                this.WriteByte((byte)(input & (uint)0xFF));
            }
            else
            {
                this.WriteByte((byte)((uint)input >> 24 | 192u));
                this.WriteByte((byte)((uint)(input >> 16) & (uint)0xFF));
                this.WriteByte((byte)((uint)(input >> 8) & (uint)0xFF));
                this.WriteByte((byte)(input & (uint)0xFF));
            }
        }
    }

    // Write a count-prefixed series of bytes.
    public void WriteEntireBlock(byte[] value)
    {
        int v = qqdebwdb.mvdudcan(value) ? 0 : value.Length;
        WriteCompressedUInt32((uint)v);
        if (v <= 0)
            return;
        if (v > 255)
            Flush();
        WriteBytes(value);
    }
    
    // Writes a date packed into two bytes: day, month and years since 2000.
    public void WriteDate(System.DateTime input)
    {
        int y = input.Year - 2000;
        if (y < 0)
            y = 0;
        if (y > 127)
            y = 127;
        int days = input.Day;
        days |= input.Month << 5;
        days |= y << 9;
        
        WriteInt16((short)days);
    }
    
    // Write a date, as (type, ticks)
    public void WriteDateTime(System.DateTime input)
    {
        WriteCompressedUInt32(0);
        WriteDate64(input);
    }

    // Write a date as 64-bit ticks
    public void WriteDate64(System.DateTime input)
    {
        WriteInt64(input.ToBinary());
    }

    // Write the lowest bits of a long
    private void WriteBitsCore(long value, int numBits)
    {
        int available = 8 - bitPosition;
        if (numBits < available)
        {
            int mask = 0xFF >> (8 - numBits);
            buffer[0] |= (byte)((value & mask) << (available - numBits));
            bitPosition += numBits;
            return;
        }
        int numBytesToWrite = numBits - available;
        buffer[0] |= (byte)((long)(value >> numBytesToWrite) & (0xFF >> bitPosition));
        bitPosition = 0;
        if (numBytesToWrite == 0)
        {
            baseStream.WriteByte(buffer[0]);
            buffer[0] = 0;
            return;
        }
        int count = numBytesToWrite / 8;
        int ww = 1;
        while (ww <= count)
        {
            numBytesToWrite -= 8;
            buffer[ww] = (byte)(value >> numBytesToWrite);
            ww += 1;
        }
        baseStream.Write(buffer, 0, ww);
        buffer[0] = 0;
        bitPosition = numBytesToWrite % 8;
        if (bitPosition > 0)
        {
            value <<= (8 - bitPosition);
            buffer[0] = (byte)value;
        }
    }
    #endregion
}
