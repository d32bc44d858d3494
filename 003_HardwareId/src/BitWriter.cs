/*
 * Packs values into a stream most-significant bit first, keeping an unfinished byte in buffer[0]
 * and its used bit count in bitCount. Each write takes a direct byte-aligned path when bitCount is
 * zero and otherwise goes through WriteBitsCore, so multi-byte integers are big-endian either way.
 * Strings and byte arrays get a WriteVarUInt32 length prefix. Flush, which Dispose also runs, pads
 * a pending partial byte with zero bits and writes it.
 */
#pragma warning disable CS1591
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;

internal sealed class BitWriter : IDisposable
{
	private Stream stream;

	private Encoding encoding;

	private bool leaveOpen;

	/// <summary>
	/// Index 0 holds the partial byte, filled from its high bit; indices 1 to 8 hold whole bytes,
	/// enough for a 64-bit write.
	/// </summary>
	private byte[] buffer;

	/// <summary>
	/// Bits already used in buffer[0], kept between 0 and 7; whenever it is 0, buffer[0] is also 0.
	/// </summary>
	private int bitCount;

	public BitWriter(Stream stream)
		: this(stream, Encoding.UTF8, leaveOpen: false)
	{
	}

	public BitWriter(Stream stream, Encoding encoding, bool leaveOpen)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(vnydalay.kaikkoud("", 59705));
		}
		if (encoding == null)
		{
			throw new ArgumentNullException(vnydalay.kaikkoud("", 60859));
		}
		this.stream = stream;
		this.leaveOpen = leaveOpen;
		this.encoding = encoding;
		buffer = new byte[10];
	}

	protected void Dispose(bool flag)
	{
		if (flag)
		{
			Flush();
			Stream stream = this.stream;
			this.stream = null;
			if (stream != null && !leaveOpen)
			{
				stream.Close();
			}
		}
		this.stream = null;
		encoding = null;
	}

	public void Dispose()
	{
		GC.SuppressFinalize(this);
		Dispose(flag: true);
	}

	public void Flush()
	{
		if (bitCount > 0)
		{
			stream.WriteByte(buffer[0]);
			buffer[0] = 0;
			bitCount = 0;
		}
	}

	public void WriteBit(bool flag)
	{
		WriteBitsCore(flag ? 1 : 0, 1);
	}

	public void WriteBits(long value, int size)
	{
		if (size <= 0 || size > 64)
		{
			throw new ArgumentOutOfRangeException(vnydalay.kaikkoud("", 63547));
		}
		WriteBitsCore(value, size);
	}

	public void WriteByte(byte value)
	{
		if (bitCount == 0)
		{
			stream.WriteByte(value);
		}
		else
		{
			WriteBitsCore(value, 8);
		}
	}

	public void WriteBytes(byte[] aBytes)
	{
		if (aBytes == null)
		{
			throw new ArgumentNullException(vnydalay.kaikkoud("", 61672));
		}
		if (bitCount == 0)
		{
			stream.Write(aBytes, 0, aBytes.Length);
			return;
		}
		for (int i = 0; i < aBytes.Length; i++)
		{
			WriteBitsCore(aBytes[i], 8);
		}
	}

	public void WriteInt16(short aValue)
	{
		if (bitCount == 0)
		{
			buffer[2] = (byte)aValue;
			buffer[1] = (byte)((uint)aValue >> 8);
			stream.Write(buffer, 1, 2);
		}
		else
		{
			WriteBitsCore(aValue, 16);
		}
	}

	public void WriteInt32(int aValue)
	{
		if (bitCount == 0)
		{
			buffer[4] = (byte)aValue;
			buffer[3] = (byte)((uint)aValue >> 8);
			buffer[2] = (byte)(aValue >> 16);
			buffer[1] = (byte)(aValue >> 24);
			stream.Write(buffer, 1, 4);
		}
		else
		{
			WriteBitsCore(aValue, 32);
		}
	}

	public void WriteInt64(long aValue)
	{
		if (bitCount == 0)
		{
			buffer[8] = (byte)aValue;
			buffer[7] = (byte)(aValue >> 8);
			buffer[6] = (byte)(aValue >> 16);
			buffer[5] = (byte)(aValue >> 24);
			buffer[4] = (byte)(aValue >> 32);
			buffer[3] = (byte)(aValue >> 40);
			buffer[2] = (byte)(aValue >> 48);
			buffer[1] = (byte)(aValue >> 56);
			stream.Write(buffer, 1, 8);
		}
		else
		{
			WriteBitsCore(aValue, 64);
		}
	}

	public void WriteString(string aString)
	{
		byte[] array = ((aString == null) ? new byte[0] : encoding.GetBytes(aString));
		WriteVarUInt32((uint)array.Length);
		for (int i = 0; i < array.Length; i++)
		{
			WriteByte(array[i]);
		}
	}

	public void WriteVarUInt32(uint aValue)
	{
		if (aValue < 128)
		{
			WriteByte((byte)aValue);
		}
		else if (aValue < 16384)
		{
			// The two-byte form marks the top byte with 0x80 and carries 14 bits, so 300 gives
			// 0x81, 0x2C.
			WriteByte((byte)(0x80 | (aValue >> 8)));
			WriteByte((byte)(aValue & 0xFF));
		}
		else
		{
			// The four-byte form marks the top byte with 0xC0.
			WriteByte((byte)(aValue >> 24 | 0xC0));
			WriteByte((byte)((aValue >> 16) & 0xFF));
			WriteByte((byte)((aValue >> 8) & 0xFF));
			WriteByte((byte)(aValue & 0xFF));
		}
	}

	public void WriteByteArray(byte[] aBytes)
	{
		int num = ((aBytes != null) ? aBytes.Length : 0);
		WriteVarUInt32((uint)num);
		if (num > 0)
		{
			// Longer arrays are first padded to a byte boundary so that WriteBytes takes the bulk
			// Write path, and those padding bits become part of the output.
			if (num > 255)
			{
				Flush();
			}
			WriteBytes(aBytes);
		}
	}

	public void WriteDate(DateTime aValue)
	{
		int num = aValue.Year - 2000;
		if (num < 0)
		{
			num = 0;
		}
		else if (num > 127)
		{
			num = 127;
		}
		// Day goes in bits 0-4, month in bits 5-8 and the clamped year offset in bits 9-15, so 15
		// March 2024 gives 15 | 96 | 12288 = 12399.
		int value = aValue.Day;
		value |= aValue.Month << 5;
		value |= num << 9;
		WriteInt16((short)value);
	}

	public void WriteTaggedDateTime(DateTime aValue)
	{
		// A zero varint byte comes before the eight-byte ToBinary value.
		WriteVarUInt32(0u);
		WriteDateTime(aValue);
	}

	public void WriteDateTime(DateTime aValue)
	{
		WriteInt64(aValue.ToBinary());
	}

	private void WriteBitsCore(long aValue, int aSize)
	{
		int num = 8 - bitCount;
		if (aSize < num)
		{
			// The value fits without completing the byte, so its low aSize bits are masked and
			// shifted to sit just below the used bits.
			int num2 = 255 >> 8 - aSize;
			buffer[0] |= (byte)((aValue & num2) << num - aSize);
			bitCount += aSize;
			return;
		}
		// Otherwise the top bits of the value complete buffer[0], whole bytes follow, and any rest
		// is carried over: with bitCount 3 and the 7 bits 1011011, 10110 completes the byte and 11
		// starts the next one.
		int num3 = aSize - num;
		buffer[0] |= (byte)((aValue >> num3) & (255 >> bitCount));
		bitCount = 0;
		if (num3 == 0)
		{
			stream.WriteByte(buffer[0]);
			buffer[0] = 0;
			return;
		}
		int num4 = num3 / 8;
		int i = 1;
		while (i <= num4)
		{
			num3 -= 8;
			buffer[i] = (byte)(aValue >> num3);
			i++;
		}
		stream.Write(buffer, 0, i);
		buffer[0] = 0;
		// num3 is now below 8, and those leftover low bits are shifted to the high end of the new
		// partial byte.
		bitCount = num3 % 8;
		if (bitCount > 0)
		{
			aValue <<= 8 - bitCount;
			buffer[0] = (byte)aValue;
		}
	}
}
