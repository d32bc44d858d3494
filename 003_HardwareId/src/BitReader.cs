/*
 * Reads big-endian values from a stream bit by bit, most significant bit first, so fields need not
 * start on byte boundaries. Each read first calls FillBuffer to fetch just enough bytes into a
 * small buffer. ReadBitsCore then builds the value from that buffer. When no bits of the current
 * byte are pending, several readers take a faster byte-aligned path instead. The shared _bitOffset
 * must stay consistent between calls, and compact integers, strings, dates and byte arrays are
 * built on these reads.
 */
using System;
using System.IO;
using System.Text;
using HardwareId;

internal sealed class BitReader : IDisposable
{
	private Stream _stream;

	private Encoding _encoding;

	private bool _leaveOpen;

	/// <summary>
	/// When _bitOffset is non-zero, index 0 holds the partly used byte and new bytes start at index
	/// 1. Ten bytes fit a 64-bit read that starts mid-byte: one pending byte plus eight new ones.
	/// </summary>
	private byte[] _buffer;

	/// <summary>
	/// Counts the bits already taken from _buffer[0] and stays between 0 and 7. Zero means the
	/// reader sits on a byte boundary.
	/// </summary>
	private int _bitOffset;

	public Stream BaseStream => _stream;

	public BitReader(Stream stream)
		: this(stream, Encoding.UTF8, leaveOpen: false)
	{
	}

	public BitReader(Stream stream, Encoding encoding, bool leaveOpen)
	{
		if (!(stream != null))
		{
			throw new ArgumentNullException(xcjfowkc.mpsvpjxl("Ẩὲᦍ㚺Ḻ⿋䦭⫸ᡎ⒐Ⱂ᭩㔇䞇ᔿὛ◨➳‽⥶\ud9e2㉏㞣🜘瓂⚝⽊᥽ⵅ⦐❫\udaa3\uda1b\U0001d8a0攨⪸\uf93d\ude7d肈Ⰰᬠ押繠鑪ᙽ᭸㈦⅜᬴톈᜿㖵㶸㶼쬅ḁ㸡䙻", 60269));
		}
		if (!(encoding != null))
		{
			throw new ArgumentNullException(xcjfowkc.mpsvpjxl("⅝'ⱈ⤲ⓠ ᭺", 62859));
		}
		_stream = stream;
		_encoding = encoding;
		_leaveOpen = leaveOpen;
		_buffer = new byte[10];
	}

	protected void Dispose(bool disposing)
	{
		Stream stream = null;
		if (disposing)
		{
			stream = _stream;
			if (stream != null && !_leaveOpen)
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
		Dispose(disposing: true);
	}

	internal static void ThrowEndOfStream()
	{
		throw new EndOfStreamException(xcjfowkc.mpsvpjxl("ἺḚᦍ㚺Ḻ⿋䦭⫸ᡎ⒐Ⱂ▬Ṏ⤀Ἧἐ✟⥶\ud9e2㉏㞣🜘瓂⚝⽊᥽⥴⏒⤏\ud99e\ude03Ἵ\ude06Ⓞ灰肈Ⰰᬠ押繠䬞⑖㢥㮳⫨Ṗ ᩝǾ舮㱌톈᜿㖵㶸㶼쬅ḁ㸡䙻", 60035));
	}

	internal void ResetBitOffset()
	{
		// Drops the unread bits of the current byte, so the next read starts at the following
		// byte.
		_bitOffset = 0;
	}

	public bool ReadBoolean()
	{
		FillBuffer(1);
		return ReadBitsCore(1) > 0L;
	}

	public long ReadBits(int count)
	{
		if (count <= 0 || count > 64)
		{
			throw new ArgumentOutOfRangeException(xcjfowkc.mpsvpjxl("⅃⹲⏿⚋⬹Ḵ⹝⾝〶⍆‥ḼẀ⃭\u2e51⢲℅⥠▼⿄ḠⳢṽ⇞Ṝ≽ⵦ㶃殉ᅏ❸⧢\udfd2≮✔\udc9a⟹捡糧⚤᛭盜\u2e86硏⑀Ὧ䔌", 59749));
		}
		FillBuffer(count);
		return ReadBitsCore(count);
	}

	public byte ReadByte()
	{
		FillBuffer(8);
		// On a boundary, FillBuffer has put the whole byte in _buffer[0], so it is returned as is
		// and the offset stays zero.
		if (_bitOffset == 0)
		{
			return _buffer[0];
		}
		return (byte)ReadBitsCore(8);
	}

	public byte[] ReadBytes(int count)
	{
		if (count == 0)
		{
			return new byte[0];
		}
		byte[] array = new byte[count];
		// Aligned reads go straight to the stream and loop, because Read may return fewer bytes
		// than asked. Unaligned reads build each byte from bits of two buffered bytes.
		if (_bitOffset == 0)
		{
			int read = 0;
			while (read < count)
			{
				int n = _stream.Read(array, read, count - read);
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
				FillBuffer(8);
				array[i] = (byte)ReadBitsCore(8);
			}
		}
		return array;
	}

	public int ReadInt32()
	{
		FillBuffer(32);
		if (_bitOffset == 0)
		{
			// _buffer[0] is the most significant byte.
			return _buffer[3] | (_buffer[2] << 8) | (_buffer[1] << 16) | (_buffer[0] << 24);
		}
		return (int)ReadBitsCore(32);
	}

	public long ReadInt64()
	{
		FillBuffer(64);
		long result;
		if (_bitOffset == 0)
		{
			uint low = _buffer[7] | ((uint)_buffer[6] << 8) | ((uint)_buffer[5] << 16) | ((uint)_buffer[4] << 24);
			result = ((long)(_buffer[3] | (_buffer[2] << 8) | (_buffer[1] << 16) | (_buffer[0] << 24)) << 32) | low;
		}
		else
		{
			result = ReadBitsCore(64);
		}
		return result;
	}

	public ushort ReadUInt16()
	{
		FillBuffer(16);
		ushort result;
		if (_bitOffset == 0)
		{
			result = (ushort)(_buffer[0] << 8 | _buffer[1]);
		}
		else
		{
			result = (ushort)ReadBitsCore(16);
		}
		return result;
	}

	public string ReadString()
	{
		int num = (int)ReadCompactUInt32();
		if (num == 0)
		{
			return string.Empty;
		}
		byte[] array = ReadBytes(num);
		return _encoding.GetString(array, 0, array.Length);
	}

	public DateTime ReadPackedDate()
	{
		ushort num = ReadUInt16();
		// The word packs the day in bits 0-4, the month in bits 5-8 and the years after 2000 in
		// bits 9-15. For example, 0x3021 gives 24, 1, 1, which is 1 January 2024.
		int day = num & 0x1F;
		int num2 = (num >> 5) & 0xF;
		return new DateTime((num >> 9) + 2000, num2, day);
	}

	public DateTime ReadDate()
	{
		int year = (int)ReadCompactUInt32();
		// A year of zero means a 64-bit binary DateTime follows instead of the month/day word.
		if (year > 0)
		{
			ushort num = ReadUInt16();
			int day = num & 0x1F;
			int month = (num >> 5) & 0xF;
			return new DateTime(year, month, day);
		}
		return ReadBinaryDate();
	}

	public DateTime ReadBinaryDate()
	{
		return DateTime.FromBinary(ReadInt64());
	}

	public uint ReadCompactUInt32()
	{
		// The top bits of the first byte set the width: 0 gives 7 bits, 10 gives 14 bits using one
		// more byte, and 11 gives 30 bits using three more. For example, 0x81 0x02 yields 258.
		byte b = ReadByte();
		if ((b & 0x80) == 0)
		{
			return b;
		}
		if ((b & 0x40) == 0)
		{
			return ((b & 0x7Fu) << 8) | ReadByte();
		}
		return ((b & 0x3Fu) << 24) | ((uint)ReadByte() << 16) | ((uint)ReadByte() << 8) | ReadByte();
	}

	public byte[] ReadByteArray()
	{
		int num = (int)ReadCompactUInt32();
		if (num <= 0)
		{
			return new byte[0];
		}
		// Longer arrays drop any pending bits so that ReadBytes takes its aligned bulk path.
		if (num > 255)
		{
			ResetBitOffset();
		}
		return ReadBytes(num);
	}

	private void FillBuffer(int count)
	{
		bool flag = _bitOffset != 0;
		// Only the bits missing from _buffer[0] are fetched, rounded up to whole bytes. For
		// example, a 12-bit read at offset 5 has 3 bits left, so it fetches 2 bytes into index 1
		// onward.
		int num = (flag ? (8 - _bitOffset) : 0);
		if (count > num)
		{
			int num2 = count - num;
			int num3 = num2 / 8 + (num2 % 8 != 0 ? 1 : 0);
			int offset = flag ? 1 : 0;
			while (num3 > 0)
			{
				int read = _stream.Read(_buffer, offset, num3);
				if (read <= 0)
				{
					ThrowEndOfStream();
				}
				offset += read;
				num3 -= read;
			}
		}
	}

	private long ReadBitsCore(int count)
	{
		int num = 8 - _bitOffset;
		// A read that fits inside the current byte only advances the offset.
		if (count < num)
		{
			long num2 = ExtractBits(0, _bitOffset, count);
			_bitOffset += count;
			return num2;
		}
		// Otherwise the rest of _buffer[0] is taken and whole bytes from index 1 are shifted in. A
		// final partial byte gives its top bits and is copied to _buffer[0], so the next read
		// continues from it.
		long num3 = ExtractBits(0, _bitOffset, num);
		_bitOffset = 0;
		int remaining = count - num;
		if (remaining == 0)
		{
			return num3;
		}
		int wholeBytes = remaining / 8;
		int index = 0;
		while (index < wholeBytes)
		{
			num3 <<= 8;
			num3 |= _buffer[index + 1];
			index++;
		}
		_bitOffset = remaining % 8;
		if (_bitOffset > 0)
		{
			num3 <<= _bitOffset;
			num3 |= (byte)ExtractBits(++index, 0, _bitOffset);
			_buffer[0] = _buffer[index];
		}
		return num3;
	}

	private int ExtractBits(int index, int bitOffset, int count)
	{
		int num = 8 - count;
		// Takes count bits starting bitOffset from the top. For example, 0b10110100 with offset 2
		// and count 3 shifts right 3 and masks to 0b110, which is 6.
		return (_buffer[index] >> num - bitOffset) & (0xFF >> num) & 0xFF;
	}
}
