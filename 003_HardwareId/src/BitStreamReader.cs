using System;
using System.IO;
using System.Text;

internal sealed class BitStreamReader : IDisposable {
	private Stream stream;
	private Encoding encoding;
	private bool leaveOpen;
	private byte[] buffer;
	private int bitOffset;
	private const int ReadChunkSize = 81920;

	public Stream BaseStream {
		get { return stream; }
	}

	public BitStreamReader(Stream input)
		: this(input, Encoding.UTF8, false) {
	}

	public BitStreamReader(Stream input, Encoding textEncoding, bool keepOpen) {
		if (input == null)
			throw new ArgumentNullException(qqdebwev.pgnfnahx("5J7b*:\\5Ne,dC1*_BC)Odpdb7", 58374));
		if (textEncoding == null)
			throw new ArgumentNullException(qqdebwev.pgnfnahx("5J7b*:\\5Ne,dC1*_BC)Onphkld*k`", 63362));
		stream = input;
		leaveOpen = keepOpen;
		encoding = textEncoding;
		buffer = new byte[10];
	}

	/// <summary>
	/// Releases the underlying stream unless it should be left open.
	/// </summary>
	/// <param name="disposing">True if we should dispose all managed objects we own.</param>
	protected void Dispose(bool disposing) {
		if (disposing) {
			if (stream != null) {
				if (!leaveOpen) {
					stream.Close();
				}
			}
		}
		stream = null;
		encoding = null;
	}

	/// <summary>
	/// Destroy resources.
	/// </summary>
	public void Dispose() {
		GC.SuppressFinalize(this);

		Dispose(true);
	}

	internal static void ThrowEndOfStream() {
		throw new EndOfStreamException(qqdebwev.pgnfnahx("5L9", 60114));
	}

	internal void AlignToByte() {
		bitOffset = 0;
	}

	/// <summary>
	/// Read boolean from the bit stream.
	/// </summary>
	/// <returns>Boolean value read from the stream.</returns>
	public bool ReadBoolean() {
		EnsureBits(1);
		return ExtractBits(1) > 0;
	}

	/// <summary>
	/// Read unsigned integer from the bit stream.
	/// Max 64 bits.
	/// </summary>
	/// <param name="bits">Number of bits.</param>
	/// <returns>Unsigned integer value.</returns>
	public long ReadBits(int bits) {
		if (bits <= 0 || bits > 64)
			throw new ArgumentOutOfRangeException(qqdebwev.pgnfnahx("7BBd@m[1X8Be", 61224));
		EnsureBits(bits);
		return ExtractBits(bits);
	}

	/// <summary>
	/// Read single byte from the bit stream.
	/// </summary>
	/// <returns>Byte value.</returns>
	public byte ReadByte() {
		EnsureBits(8);
		if (bitOffset == 0) return buffer[0];
		return (byte)ExtractBits(8);
	}

	/// <summary>
	/// Read a number of bytes from the stream.
	/// </summary>
	/// <param name="count">Number of bytes to read</param>
	/// <returns>The read bytes</returns>
	public byte[] ReadBytes(int count) {
		if (count == 0) return new byte[0];
		byte[] result = new byte[Math.Min(count, ReadChunkSize)];
		int filled = 0;
		while (filled < count) {
			if (filled == result.Length) {
				Array.Resize(ref result, (int)Math.Min((long)count, (long)result.Length * 2));
			}
			if (bitOffset == 0) {
				int read = stream.Read(result, filled, result.Length - filled);
				if (read <= 0) ThrowEndOfStream();
				filled += read;
			} else {
				EnsureBits(8);
				result[filled++] = (byte)ExtractBits(8);
			}
		}
		return result;
	}

	/// <summary>
	/// Read 32bit integer from the bit stream.
	/// </summary>
	/// <returns>Integer value.</returns>
	public int ReadInt32() {
		EnsureBits(32);
		if (bitOffset == 0) {
			return (buffer[3] | (buffer[2] << 8) | (buffer[1] << 16) | (buffer[0] << 24));
		} else {
			return (int)ExtractBits(32);
		}
	}

	/// <summary>
	/// Read 64bit integer from the bit stream.
	/// </summary>
	/// <returns>Integer value.</returns>
	public long ReadInt64() {
		EnsureBits(64);
		if (bitOffset == 0) {
			uint low = (uint)(buffer[7] | (buffer[6] << 8) | (buffer[5] << 16) | (buffer[4] << 24));
			return ((long)(buffer[3] | (buffer[2] << 8) | (buffer[1] << 16) | (buffer[0] << 24))) << 32 | (long)low;
		} else {
			return ExtractBits(64);
		}
	}

	/// <summary>
	/// Read 16bit integer from the bit stream.
	/// </summary>
	/// <returns>Integer value.</returns>
	public ushort ReadUInt16() {
		EnsureBits(16);
		if (bitOffset == 0) {
			return (ushort)(buffer[1] | buffer[0] << 8);
		} else {
			return (ushort)(ExtractBits(16));
		}
	}

	/// <summary>
	/// Read string.
	/// Format of string is next:
	///		ENCODED_LEN + TEXT_BYTES[ENCODED_LEN]
	/// </summary>
	/// <returns>The string.</returns>
	public string ReadString() {
		int length = (int)ReadEncodedUInt32();
		if (length == 0) return string.Empty;
		byte[] bytes = ReadBytes(length);
		return encoding.GetString(bytes, 0, bytes.Length);
	}

	/// <summary>
	/// Read date packed to ushort.
	/// 
	/// 0-4.	Bits: Day of the month.
	/// 5-8.	Bits: Month of the year.
	/// 9-15.	Bits: Year since 2000.
	/// </summary>
	/// <returns>The date.</returns>
	public DateTime ReadPackedDate() {
		ushort packed = ReadUInt16();
		int day = packed & 31;
		int month = (packed >> 5) & 15;
		return new DateTime((packed >> 9) + 2000, month, day);
	}

	/// <summary>
	/// Read a <see cref="DateTime"/> stored in one of two methods:
	/// * A positive encoded year followed by a UInt16 holding
	///   the day (bits 0-4) and the month (bits 5-8).
	/// * A zero year followed by a UInt64 binary <see cref="DateTime"/>.
	/// </summary>
	/// <returns>The date.</returns>
	public DateTime ReadDate() {
		int year = (int)ReadEncodedUInt32();
		if (year <= 0) return ReadDateTime();
		ushort packed = ReadUInt16();
		int day = packed & 31;
		int month = (packed >> 5) & 15;
		return new DateTime(year, month, day);
	}

	/// <summary>
	/// Read date with time.
	/// </summary>
	/// <returns>DateTime.</returns>
	public DateTime ReadDateTime() {
		return DateTime.FromBinary(ReadInt64());
	}

	/// <summary>
	/// Read unsigned integer stored in one of three methods:
	/// 1.	If value is below or equal to 127 then is stored as byte.
	///		Format is tightly packed:
	///			0XXXXXXX
	/// 2.	If value is upto 16383 then is stored as word with set
	///		highest bit.
	///		
	///		Format is next:
	///			10XXXXXX XXXXXXXX
	/// 3.	Otherwise is stored as integer with two highest bits set.
	///		
	///		Format is next:
	///			11XXXXXX XXXXXXXX XXXXXXXX XXXXXXXX
	/// </summary>
	/// <returns>Integer value.</returns>
	public uint ReadEncodedUInt32() {
		byte first = ReadByte();
		if ((first & 128) == 0) {
			return first;
		} else {
			if ((first & 64) == 0) {
				return ((uint)(first & ~128) << 8 | (uint)ReadByte());
			} else {
				return ((uint)(first & ~192) << 24) | ((uint)ReadByte() << 16) | ((uint)ReadByte() << 8) | ((uint)ReadByte());
			}
		}
	}

	/// <summary>
	/// Read a length prefixed buffer from the bit stream.
	/// First reads the length then the data; buffers longer
	/// than 255 bytes start at a byte boundary.
	/// </summary>
	/// <returns>The length prefixed buffer.</returns>
	public byte[] ReadBuffer() {
		int length = (int)ReadEncodedUInt32();
		if (length <= 0)
			return new byte[0];
		if (length > 255)
			AlignToByte();
		return ReadBytes(length);
	}

	/// <summary>
	/// Fill the buffer with enough bytes from the stream to read the given bits.
	/// </summary>
	/// <param name="bits">The bits to read.</param>
	private void EnsureBits(int bits) {
		int byteCount;
		bool hasPartial = (bitOffset != 0);
		int available = (hasPartial) ? 8 - bitOffset : 0;
		if (bits > available) {
			int missing = bits - available;
			byteCount = missing / 8 + ((missing % 8) == 0 ? 0 : 1);
			int offset = (hasPartial) ? 1 : 0;
			while (byteCount > 0) {
				int read = stream.Read(buffer, offset, byteCount);
				if (read <= 0) {
					ThrowEndOfStream();
				}
				offset += read;
				byteCount -= read;
			}
		}
	}

	/// <summary>
	/// Takes the requested bits from the buffer filled by
	/// <see cref="EnsureBits"/> and keeps any unread bits
	/// of the last byte for the next read.
	/// </summary>
	/// <param name="bits">The bits to read.</param>
	/// <returns>The requested bits.</returns>
	private long ExtractBits(int bits) {
		int available = 8 - bitOffset;
		if (bits < available) {
			long partial = GetBits(0, bitOffset, bits);
			bitOffset = bitOffset + bits;
			return partial;
		}
		long value = GetBits(0, bitOffset, available);
		int remaining = bits - available;

		if (remaining == 0) bitOffset = 0;
		else {
			int fullBytes = remaining / 8;
			int index;
			for (index = 0; index < fullBytes; index++) {
				value <<= 8;
				value |= buffer[index + 1];
			}
			bitOffset = (remaining % 8);
			if (bitOffset > 0) {
				value <<= bitOffset;
				value |= (byte)GetBits(++index, 0, bitOffset);
				buffer[0] = buffer[index];
			}
		}
		return value;
	}

	/// <summary>
	/// Utility method to read X bits from a byte location in buffer.
	/// </summary>
	/// <param name="location">The location to read the bits.</param>
	/// <param name="offset">The offset in the bits.</param>
	/// <param name="bits">The number of bits to read.</param>
	/// <returns>The requested bits.</returns>
	private int GetBits(int location, int offset, int bits) {
		int shift = 8 - bits;
		return buffer[location] >> (shift - offset) & (0xff >> (shift));
	}

}
