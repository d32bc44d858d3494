/*
 * Reads values from a stream bit by bit, most significant bit first, so fields need not start on
 * byte boundaries. Each read first calls EnsureBits to pull just enough whole bytes into the small
 * buffer, then ReadBitsCore assembles the value. While bitOffset is nonzero, buffer[0] holds the
 * partly consumed byte. When bitOffset is zero, fast paths decode big-endian values straight from
 * the buffer or the stream. Lengths for strings and byte arrays come from a variable-length prefix
 * read by ReadEncodedUInt32.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BitStreamReader : IDisposable
{
	private Stream stream;

	private Encoding encoding;

	private bool leaveOpen;

	/// <summary>
	/// Holds at most a partial byte plus eight fresh bytes, which is enough for a 64-bit read at
	/// any offset.
	/// </summary>
	private byte[] buffer = new byte[10];

	/// <summary>
	/// Number of bits already consumed from buffer[0], from 0 to 7; zero means the reader is byte
	/// aligned.
	/// </summary>
	private int bitOffset;

	public Stream BaseStream
	{
		get
		{
			return this.stream;
		}
	}

	public BitStreamReader(Stream input)
		: this(input, Encoding.UTF8, false)
	{
	}

	/// <summary>
	/// leaveOpen decides whether Dispose closes the stream.
	/// </summary>
	public BitStreamReader(Stream input, Encoding encoding, bool leaveOpen)
	{
		if (input == null)
		{
			throw new ArgumentNullException("input");
		}
		if (encoding == null)
		{
			throw new ArgumentNullException("encoding");
		}
		this.stream = input;
		this.leaveOpen = leaveOpen;
		this.encoding = encoding;
	}

	protected void Dispose(bool disposing)
	{
		if (disposing)
		{
			Stream stream = this.stream;
			this.stream = null;
			if (stream != null && !this.leaveOpen)
			{
				stream.Close();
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

	internal static void ThrowEndOfStream()
	{
		throw new EndOfStreamException("Read past end of stream");
	}

	/// <summary>
	/// Drops any unread bits left in buffer[0], so the next read starts at the next stream byte.
	/// </summary>
	internal void ResetBitOffset()
	{
		this.bitOffset = 0;
	}

	public bool ReadBoolean()
	{
		this.EnsureBits(1);
		return this.ReadBitsCore(1) != 0;
	}

	public long ReadBits(int count)
	{
		if (count <= 0 || count > 64)
		{
			throw new ArgumentOutOfRangeException("cnt");
		}
		this.EnsureBits(count);
		return this.ReadBitsCore(count);
	}

	public byte ReadByte()
	{
		this.EnsureBits(8);
		// When aligned, the byte just read into buffer[0] is used whole and bitOffset stays zero,
		// so the next EnsureBits overwrites it.
		if (this.bitOffset == 0)
		{
			return this.buffer[0];
		}
		return (byte)this.ReadBitsCore(8);
	}

	public byte[] ReadBytes(int count)
	{
		if (count == 0)
		{
			return new byte[0];
		}
		byte[] array = new byte[count];
		// When aligned, bytes come straight from the stream. Read may return fewer bytes than
		// asked, so the loop repeats until the array is filled or the stream ends.
		if (this.bitOffset == 0)
		{
			int read = 0;
			while (read < count)
			{
				int n = this.stream.Read(array, read, count - read);
				if (n <= 0)
				{
					ThrowEndOfStream();
				}
				read += n;
			}
			return array;
		}
		// When unaligned, each output byte straddles two stream bytes and goes through the bit
		// path.
		for (int i = 0; i < count; i++)
		{
			this.EnsureBits(8);
			array[i] = (byte)this.ReadBitsCore(8);
		}
		return array;
	}

	public int ReadInt32()
	{
		this.EnsureBits(32);
		if (this.bitOffset == 0)
		{
			return this.buffer[0] << 24 | this.buffer[1] << 16 | this.buffer[2] << 8 | this.buffer[3];
		}
		return (int)this.ReadBitsCore(32);
	}

	public long ReadInt64()
	{
		this.EnsureBits(64);
		if (this.bitOffset != 0)
		{
			return this.ReadBitsCore(64);
		}
		// The low word is kept unsigned so its top bit does not sign-extend over the high word
		// when the two are combined.
		uint num = (uint)(this.buffer[4] << 24 | this.buffer[5] << 16 | this.buffer[6] << 8) | this.buffer[7];
		return (long)(this.buffer[0] << 24 | this.buffer[1] << 16 | this.buffer[2] << 8 | this.buffer[3]) << 32 | num;
	}

	public ushort ReadUInt16()
	{
		this.EnsureBits(16);
		if (this.bitOffset == 0)
		{
			return (ushort)(this.buffer[0] << 8 | this.buffer[1]);
		}
		return (ushort)this.ReadBitsCore(16);
	}

	public string ReadString()
	{
		uint num = this.ReadEncodedUInt32();
		if (num == 0)
		{
			return string.Empty;
		}
		byte[] array = this.ReadBytes((int)num);
		return this.encoding.GetString(array, 0, array.Length);
	}

	public DateTime ReadShortDate()
	{
		// Day is in the low 5 bits, month in the next 4, and the top 7 bits give the years after
		// 2000.
		ushort num = this.ReadUInt16();
		int num2 = num & 0x1F;
		int month = (num >> 5) & 0xF;
		return new DateTime((num >> 9) + 2000, month, num2);
	}

	public DateTime ReadDate()
	{
		// The year is read as a full encoded integer, and the day and month use the same layout as
		// ReadShortDate; the top 7 bits of the ushort are ignored.
		uint year = this.ReadEncodedUInt32();
		ushort num = this.ReadUInt16();
		int num2 = num & 0x1F;
		int month = (num >> 5) & 0xF;
		return new DateTime((int)year, month, num2);
	}

	/// <summary>
	/// A clear top bit gives one byte, 0 to 127. Prefix 10 gives 14 bits over two bytes, so 0x81
	/// 0x02 is 258. Prefix 11 gives 30 bits over four bytes.
	/// </summary>
	public uint ReadEncodedUInt32()
	{
		byte b = this.ReadByte();
		if ((b & 0x80) == 0)
		{
			return b;
		}
		if ((b & 0x40) == 0)
		{
			return (uint)(((b & 0x7F) << 8) | this.ReadByte());
		}
		return (uint)(((b & 0x3F) << 24) | (this.ReadByte() << 16) | (this.ReadByte() << 8) | this.ReadByte());
	}

	public byte[] ReadByteArray()
	{
		int len = (int)this.ReadEncodedUInt32();
		if (len <= 0)
		{
			return new byte[0];
		}
		// Longer arrays skip the leftover bits so that ReadBytes can take its aligned path.
		if (len > 255)
		{
			this.ResetBitOffset();
		}
		return this.ReadBytes(len);
	}

	private void EnsureBits(int count)
	{
		// num is the number of bits still unread in buffer[0]. Only the shortfall is fetched,
		// rounded up to whole bytes. For example, offset 3 and count 8 leave 5 bits, need 3 more,
		// and read 1 byte into buffer[1].
		int num = ((this.bitOffset == 0) ? 0 : (8 - this.bitOffset));
		if (count > num)
		{
			int num2 = count - num;
			int num3 = num2 / 8 + ((num2 % 8 == 0) ? 0 : 1);
			if (this.stream.Read(this.buffer, (this.bitOffset != 0) ? 1 : 0, num3) != num3)
			{
				ThrowEndOfStream();
			}
		}
	}

	private long ReadBitsCore(int count)
	{
		// The method takes the rest of buffer[0], then whole bytes from buffer[1] on, then the
		// leading bits of the next byte. That byte is moved to buffer[0], and bitOffset is set to
		// the number of its bits used.
		int available = 8 - this.bitOffset;
		if (count < available)
		{
			long bits = this.ExtractBits(0, this.bitOffset, count);
			this.bitOffset += count;
			return bits;
		}
		long num = this.ExtractBits(0, this.bitOffset, available);
		this.bitOffset = 0;
		int remaining = count - available;
		if (remaining == 0)
		{
			return num;
		}
		int byteCount = remaining / 8;
		int i;
		for (i = 0; i < byteCount; i++)
		{
			num <<= 8;
			num |= this.buffer[i + 1];
		}
		this.bitOffset = remaining % 8;
		if (this.bitOffset > 0)
		{
			num <<= this.bitOffset;
			num |= (byte)this.ExtractBits(++i, 0, this.bitOffset);
			this.buffer[0] = this.buffer[i];
		}
		return num;
	}

	/// <summary>
	/// Returns count bits starting offset bits below the MSB of buffer[index]. For example,
	/// 10110010 with offset 2 and count 3 gives 110, which is 6.
	/// </summary>
	private int ExtractBits(int index, int offset, int count)
	{
		int num = 8 - count;
		return (this.buffer[index] >> num - offset) & (255 >> num);
	}
}
