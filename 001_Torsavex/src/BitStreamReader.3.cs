/*
 * Reads values from a stream most significant bit first, so a field can start at any bit.
 * EnsureBits pulls just enough bytes into a small buffer, and TakeBits builds the value from them.
 * Between calls, buffer[0] holds the partly used byte and bitOffset counts how many of its bits
 * are used. When bitOffset is zero, the aligned reads skip TakeBits and decode the buffer directly
 * as big-endian bytes.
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
	/// Ten bytes are enough for a 64-bit read, which needs at most nine: the pending partial byte
	/// at index 0 plus eight new ones.
	/// </summary>
	private byte[] buffer;

	/// <summary>
	/// Bits already used from buffer[0], from 0 to 7; zero means no partial byte is pending.
	/// </summary>
	private int bitOffset;

	public Stream BaseStream
	{
		get
		{
			return stream;
		}
	}

	public BitStreamReader(Stream input)
		: this(input, Encoding.UTF8, false)
	{
	}

	public BitStreamReader(Stream input, Encoding textEncoding, bool keepOpen)
	{
		if (input == null)
		{
			throw new ArgumentNullException(StringTable3.vvusejtqmppefersdtgyqcnabixwep(6659));
		}
		if (textEncoding == null)
		{
			throw new ArgumentNullException(StringTable3.vvusejtqmppefersdtgyqcnabixwep(6685));
		}
		stream = input;
		encoding = textEncoding;
		leaveOpen = keepOpen;
		buffer = new byte[10];
	}

	protected void Dispose(bool disposing)
	{
		if (disposing && stream != null)
		{
			if (!leaveOpen)
			{
				stream.Close();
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
		throw new EndOfStreamException(StringTable3.vvusejtqmppefersdtgyqcnabixwep(6674));
	}

	/// <summary>
	/// Drops any bits left in the pending byte, so the next read starts with a new byte from the
	/// stream.
	/// </summary>
	internal void AlignToByte()
	{
		bitOffset = 0;
	}

	public bool ReadBoolean()
	{
		EnsureBits(1);
		return TakeBits(1) > 0;
	}

	public long ReadBits(int count)
	{
		if (count <= 0 || count > 64)
		{
			throw new ArgumentOutOfRangeException(StringTable3.vvusejtqmppefersdtgyqcnabixwep(6777));
		}
		EnsureBits(count);
		return TakeBits(count);
	}

	public byte ReadByte()
	{
		EnsureBits(8);
		if (bitOffset != 0)
		{
			return (byte)TakeBits(8);
		}
		return buffer[0];
	}

	public byte[] ReadBytes(int count)
	{
		if (count == 0)
		{
			return new byte[0];
		}
		byte[] array = new byte[count];
		if (bitOffset == 0)
		{
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(array, read, count - read);
				if (n <= 0)
				{
					ThrowEndOfStream();
				}
				read += n;
			}
		}
		else
		{
			for (int i = 0; i < count; i++)
			{
				EnsureBits(8);
				array[i] = (byte)TakeBits(8);
			}
		}
		return array;
	}

	public int ReadInt32()
	{
		EnsureBits(32);
		if (bitOffset != 0)
		{
			return (int)TakeBits(32);
		}
		return buffer[3] | (buffer[2] << 8) | (buffer[1] << 16) | (buffer[0] << 24);
	}

	public long ReadInt64()
	{
		EnsureBits(64);
		if (bitOffset == 0)
		{
			// The high word is widened to long before the shift, and the low word goes through
			// uint so its sign bit does not spread into the high 32 bits.
			long value = (long)(buffer[3] | (buffer[2] << 8) | (buffer[1] << 16) | (buffer[0] << 24)) << 32;
			uint num = (uint)((buffer[7] | (buffer[6] << 8) | (buffer[5] << 16) | (buffer[4] << 24)));
			return value | num;
		}
		return TakeBits(64);
	}

	public ushort ReadUInt16()
	{
		EnsureBits(16);
		if (bitOffset != 0)
		{
			return (ushort)TakeBits(16);
		}
		return (ushort)(buffer[1] | (buffer[0] << 8));
	}

	public string ReadString()
	{
		uint num = Read7BitEncodedUInt32();
		if (num != 0)
		{
			byte[] array = ReadBytes((int)num);
			return encoding.GetString(array, 0, array.Length);
		}
		return string.Empty;
	}

	public DateTime ReadDosDate()
	{
		ushort num = ReadUInt16();
		// Layout from the low end of the word: five bits of day, four bits of month, then seven
		// bits counting years past 2000.
		int day = num & 0x1F;
		int month = (num >> 5) & 0xF;
		int year = (num >> 9) + 2000;
		return new DateTime(year, month, day);
	}

	public DateTime ReadLegacyDate()
	{
		// The year comes from a variable-length number. The next word holds day and month in the
		// same layout as ReadDosDate, and its top seven bits are ignored.
		uint num = (uint)Read7BitEncodedUInt32();
		ushort num2 = ReadUInt16();
		int day = num2 & 0x1F;
		int month = (num2 >> 5) & 0xF;
		return new DateTime((int)num, month, day);
	}

	public uint Read7BitEncodedUInt32()
	{
		// A clear top bit gives a 7-bit value, top bits 10 give 14 bits over two bytes, and top
		// bits 11 give 30 bits over four bytes. Example: 0x81 0x02 gives (1 << 8) | 2 = 258.
		byte num = ReadByte();
		if ((num & 0x80u) == 0)
		{
			return num;
		}
		if ((num & 0x40u) != 0)
		{
			return (uint)((num & 0xFFFFFF3Fu) << 24) | ((uint)ReadByte() << 16) | (uint)(ReadByte() << 8) | ReadByte();
		}
		return (uint)((num & 0xFFFFFF7Fu) << 8) | ReadByte();
	}

	public byte[] ReadLengthPrefixedBytes()
	{
		int num = (int)Read7BitEncodedUInt32();
		if (num <= 0)
		{
			return new byte[0];
		}
		// Payloads longer than 255 bytes start on a byte boundary and drop any leftover bits;
		// shorter ones stay bit-packed.
		if (num > 255)
		{
			AlignToByte();
		}
		return ReadBytes(num);
	}

	private void EnsureBits(int bitCount)
	{
		// Counts the unread bits in the pending byte. New bytes go after it at index 1, or at
		// index 0 when no byte is pending. Example: with bitOffset 5 and 12 bits wanted, 3 bits
		// remain, so the other 9 need 2 bytes. A single Read that returns fewer bytes counts as
		// end of stream.
		int length = (bitOffset != 0) ? (8 - bitOffset) : 0;
		if (bitCount > length)
		{
			int num = bitCount - length;
			int num2 = num / 8 + ((num % 8 != 0) ? 1 : 0);
			if (stream.Read(buffer, (bitOffset != 0) ? 1 : 0, num2) != num2)
			{
				ThrowEndOfStream();
			}
		}
	}

	private long TakeBits(int bitCount)
	{
		int num = 8 - bitOffset;
		long num2;
		if (bitCount < num)
		{
			num2 = ExtractBits(0, bitOffset, bitCount);
			bitOffset += bitCount;
			return num2;
		}
		// Takes the rest of buffer[0], then whole bytes from index 1, then the high bits of the
		// next byte. That byte is copied to buffer[0] to become the new pending byte.
		num2 = ExtractBits(0, bitOffset, num);
		bitOffset = 0;
		int num3 = bitCount - num;
		if (num3 != 0)
		{
			int num4 = num3 / 8;
			int i;
			for (i = 0; i < num4; i++)
			{
				num2 <<= 8;
				num2 |= buffer[i + 1];
			}
			bitOffset = num3 % 8;
			if (bitOffset > 0)
			{
				int num5 = i + 1;
				num2 <<= bitOffset;
				num2 |= (byte)ExtractBits(num5, 0, bitOffset);
				buffer[0] = buffer[num5];
			}
		}
		return num2;
	}

	private int ExtractBits(int index, int offset, int count)
	{
		int num = 8 - count;
		// Shifts the wanted bits, counted from the most significant end, down to the bottom and
		// masks off count bits.
		return (buffer[index] >> (num - offset)) & (0xFF >> num);
	}
}
