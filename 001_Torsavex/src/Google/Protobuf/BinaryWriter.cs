/*
 * Writes values to a stream as a bit-packed, big-endian sequence. m_buffer[0] holds a partial byte
 * whose bitCount bits are filled from the most significant end, and WriteUInt64 carries every
 * unaligned write. When bitCount is zero, the public writers skip the bit path and send bytes
 * straight to the stream, most significant byte first. That matches the bit order, so both paths
 * produce the same output. Clear or Dispose must be called to flush a trailing partial byte, which
 * is padded with zero bits.
 */
using System.IO;
using System.Text;
using System;

namespace Google.Protobuf
{
  internal sealed class BinaryWriter : IDisposable
  {
    public BinaryWriter(Stream stream) : this(stream, Encoding.UTF8, false)
    {
    }

    public BinaryWriter(Stream stream, Encoding encoding, bool leaveOpen)
    {
      if (stream == null)
      {
        throw new ArgumentNullException("stream");
      }

      if (encoding == null)
      {
        throw new ArgumentNullException("encoding");
      }

      this.stream = stream;
      this.encoding = encoding;
      this.leaveOpen = leaveOpen;
      this.m_buffer = new byte[10];
    }

    protected void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Flushes any pending partial byte before the stream is released.
        Clear();
        var stream2 = stream;
        stream = null;
        {
          if (stream2 != null)
          {
            if (!leaveOpen)
            {
              stream2.Close();
            }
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

    public void Clear()
    {
      // The unused low bits are already zero, so the byte goes out padded and the next write
      // starts on a byte boundary.
      if (bitCount > 0)
      {
        stream.WriteByte(m_buffer[0]);
        m_buffer[0] = 0;
        bitCount = 0;
      }
    }

    public void WriteBool(bool value)
    {
      WriteUInt64(value ? 1 : 0, 1);
    }

    public void WriteBits(long value, int numberOfBits)
    {
      if (numberOfBits <= 0 || numberOfBits > 64)
      {
        throw new ArgumentOutOfRangeException("numberOfBits");
      }

      WriteUInt64(value, numberOfBits);
    }

    public void WriteByte(byte value)
    {
      if (bitCount == 0)
      {
        stream.WriteByte(value);

        return;
      }

      WriteUInt64(value, 8);
    }

    public void WriteBytes(byte[] buffer)
    {
      if (buffer == null)
      {
        throw new ArgumentNullException("buffer");
      }

      if (bitCount == 0)
      {
        stream.Write(buffer, 0, buffer.Length);
      }
      else
      {
        for (var i = 0; i < buffer.Length; i++)
        {
          WriteUInt64(buffer[i], 8);
        }
      }
    }

    public void WriteInt16(short value)
    {
      if (bitCount == 0)
      {
        m_buffer[2] = (byte) value;
        m_buffer[1] = (byte) (value >> 8);
        stream.Write(m_buffer, 1, 2);
        return;
      }

      WriteUInt64(value, 16);
    }

    public void WriteInt32(int value)
    {
      if (bitCount == 0)
      {
        m_buffer[4] = (byte) value;
        m_buffer[3] = (byte) (value >> 8);
        m_buffer[2] = (byte) (value >> 16);
        m_buffer[1] = (byte) (value >> 24);
        stream.Write(m_buffer, 1, 4);
        return;
      }

      WriteUInt64(value, 32);
    }

    public void WriteInt64(long value)
    {
      if (bitCount == 0)
      {
        m_buffer[8] = (byte) value;
        m_buffer[7] = (byte) (value >> 8);
        m_buffer[6] = (byte) (value >> 16);
        m_buffer[5] = (byte) (value >> 24);
        m_buffer[4] = (byte) (value >> 32);
        m_buffer[3] = (byte) (value >> 40);
        m_buffer[2] = (byte) (value >> 48);
        m_buffer[1] = (byte) (value >> 56);
        stream.Write(m_buffer, 1, 8);
        return;
      }

      WriteUInt64(value, 64);
    }

    public void WriteString(string value)
    {
      // A null string is written exactly like an empty one, as a zero length; the prefix counts
      // encoded bytes, not characters.
      var chArray = value == null ? new byte[0] : encoding.GetBytes(value);

      // Each byte goes through WriteByte, so the string follows the current bit alignment.
      Write7BitEncodedUInt32((uint) chArray.Length);

      for (var i = 0; i < chArray.Length; i++)
      {
        WriteByte(chArray[i]);
      }
    }


    /// <summary>
    /// Length prefix of one, two or four big-endian bytes chosen by size: a set top bit in the
    /// first byte marks two bytes, 0xC0 marks four. For 300 the bytes are 0x81 then 0x2C.
    /// </summary>
    public void Write7BitEncodedUInt32(uint value)
    {
      if (value < 128U)
      {
        WriteByte((byte) value);

        return;
      }

      if (value < 16384U)
      {
        WriteByte((byte) (128U | (value >> 8)));
        WriteByte((byte) (value & byte.MaxValue));

        return;
      }

      WriteByte((byte) ((value >> 24) | 192U));
      WriteByte((byte) ((value >> 16) & byte.MaxValue));
      WriteByte((byte) ((value >> 8) & byte.MaxValue));
      WriteByte((byte) (value & byte.MaxValue));
    }


    public void WriteByteArray(byte[] buffer)
    {
      // When the check reports true, only a zero length prefix is written.
      var count = Utils.IsNullOrEmpty(buffer) ? 0 : buffer.Length;

      Write7BitEncodedUInt32((uint) count);

      if (count > 0)
      {
        // Longer arrays are first padded to a byte boundary, so WriteBytes takes its single Write
        // call instead of the per-byte bit path.
        if (count > 255)
        {
          Clear();
        }

        WriteBytes(buffer);
      }
    }

    public void WriteDate(DateTime value)
    {
      // Packs into 16 bits: day in bits 0-4, month in bits 5-8 and years since 2000 in bits 9-15,
      // clamped to 0..127.
      var year = value.Year - 2000;

      if (year < 0)
      {
        year = 0;
      }
      else if (year > 127)
      {
        year = 127;
      }

      var packed = value.Day;
      packed |= value.Month << 5;
      packed |= year << 9;
      WriteInt16((short) packed);
    }

    public void WriteDateTime(DateTime value)
    {
      // A zero prefix is followed by ToBinary's 64-bit value, which also carries the DateTime
      // kind.
      Write7BitEncodedUInt32(0U);
      WriteDateTimeBinary(value);
    }

    public void WriteDateTimeBinary(DateTime value)
    {
      WriteInt64(value.ToBinary());
    }

    private void WriteUInt64(long value, int numberOfBits)
    {
      var available = 8 - bitCount;

      // The value fits inside the current byte. For example, bitCount 0 and one bit of 1 give mask
      // 1, shift 7, byte 0x80 and bitCount 1.
      if (numberOfBits < available)
      {
        var mask = 255 >> (8 - numberOfBits);
        m_buffer[0] |= (byte) ((value & mask) << (available - numberOfBits));
        bitCount += numberOfBits;

        return;
      }

      // Otherwise the top bits fill the rest of the current byte, whole bytes go to indices 1
      // onward, and leftover low bits start a new partial byte. With bitCount 3, value 0xAB and 8
      // bits, byte 0 becomes 0x15 and is written, then bits 011 remain as 0x60 with bitCount 3.
      var bitsRemaining = numberOfBits - available;

      m_buffer[0] |= (byte) ((value >> bitsRemaining) & (255 >> bitCount));
      bitCount = 0;

      if (bitsRemaining <= 0)
      {
        stream.WriteByte(m_buffer[0]);
        m_buffer[0] = 0;
        return;
      }

      var count = bitsRemaining >> 3;

      var i = 1;
      for (; i <= count; i++)
      {
        bitsRemaining -= 8;
        m_buffer[i] = (byte) (value >> bitsRemaining);
      }

      // i is count + 1 here, so the completed byte 0 and count full bytes go out in one call.
      stream.Write(m_buffer, 0, i);
      m_buffer[0] = 0;
      bitCount = bitsRemaining % 8;

      if (bitCount > 0)
      {
        value = value << (8 - bitCount);
        m_buffer[0] = (byte) value;
      }
    }

    private Stream stream;
    private Encoding encoding;
    private bool leaveOpen;
    /// <summary>
    /// Index 0 is the partial byte; indices 1 to 8 stage big-endian bytes, and WriteUInt64 reaches
    /// at most index 8.
    /// </summary>
    private byte[] m_buffer;

    /// <summary>
    /// Bits already used in m_buffer[0], from 0 to 7; zero means the stream is byte aligned.
    /// </summary>
    private int bitCount;
  }
}
