using System;
using System.IO;
using System.Text;
using static kqvrbtji;

namespace Torsavex.Licensing
{
	/// <summary>Reads bits, bytes, numbers, strings and dates from a stream.</summary>
	internal sealed class BitReader : IDisposable
	{
		private Stream stream;
		private Encoding encoding;
		private bool leaveOpen;
		private byte[] buffer;
		private int bitPosition;

		/// <summary>Gets the base stream for the <see cref="T:Torsavex.Licensing.BitReader" />.</summary>
		/// <returns>The underlying stream.</returns>
		public Stream BaseStream
		{
			get
			{
				return stream;
			}
		}

		/// <summary>Initializes a new instance of the <see cref="T:Torsavex.Licensing.BitReader" /> class for the specified stream.</summary>
		/// <param name="input">Stream to read bits from</param>
		public BitReader(Stream input)
			: this(input, Encoding.UTF8, false)
		{
		}

		/// <summary>Initializes a new instance of the <see cref="T:Torsavex.Licensing.BitReader" /> class for the specified stream and encoding.</summary>
		/// <param name="input">The stream to read from</param>
		/// <param name="textEncoding">Encoding for string</param>
		/// <param name="keepOpen">true to leave the stream open after the reader is disposed</param>
		public BitReader(Stream input, Encoding textEncoding, bool keepOpen)
		{
			if (input == null)
			{
				throw new ArgumentNullException(mlcgwrkg("<qԀԞ", 62678));
			}
			if (textEncoding == null)
			{
				throw new ArgumentNullException(mlcgwrkg("\"ࡐࡸࡪࡩࡾࡪᜀᘪ", 59325));
			}
			stream = input;
			encoding = textEncoding;
			leaveOpen = keepOpen;
			buffer = new byte[10];
		}

		/// <summary>Releases the underlying stream unless it is to be left open.</summary>
		/// <param name="disposing">true to release the stream</param>
		protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				Stream current = stream;
				stream = null;
				if (current != null && !leaveOpen)
				{
					current.Close();
				}
			}
			stream = null;
			encoding = null;
		}

		/// <summary>Releases the underlying stream unless it is to be left open.</summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
			Dispose(true);
		}

		internal static void ThrowEndOfStream()
		{
			throw new EndOfStreamException(mlcgwrkg("魠盎甾猞猚", 60561));
		}

		internal void AlignToByte()
		{
			bitPosition = 0;
		}

		/// <summary>Reads a Boolean value from the current stream and advances the current position of the stream by one bit.</summary>
		/// <returns>true if the bit is set; otherwise, false.</returns>
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is reached.</exception>
		public bool ReadBoolean()
		{
			EnsureBits(1);
			return 0L < TakeBits(1);
		}

		/// <summary>Reads the specified number of bits from the current position in the stream.</summary>
		/// <returns>The specified bits.</returns>
		/// <param name="count">Number of bits</param>
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is reached.</exception>
		public long ReadBits(int count)
		{
			if (count <= 0 || count > 64)
			{
				throw new ArgumentOutOfRangeException(mlcgwrkg("䉜䥤䥞䥤䙠䉜ᱺ᭬ॼब⁨ᭂᡄↆↈ✊℈㭌㈎ᮐ磒㰖㴘㴚敜昞⍠ঢ\u05e4ş⼦您ேㄪൢܬἮ糰淲娴配㜸湺Ἶ炾瘀\u0eb2㹔\u17d6ᕘ൚ᥜೞ᭠䕢剤", 60870));
			}
			EnsureBits(count);
			return TakeBits(count);
		}

		/// <summary>Reads one byte from the current stream and advances the current position by eight bits.</summary>
		/// <returns>The byte read.</returns>
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is reached.</exception>
		public byte ReadByte()
		{
			EnsureBits(8);
			if (bitPosition == 0)
			{
				return buffer[0];
			}
			return (byte)TakeBits(8);
		}

		/// <summary>Reads the specified number of bytes from the current stream into a byte array and advances the current position by that number of bytes.</summary>
		/// <returns>A byte array</returns>
		/// <param name="count">Number of bytes</param>
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is reached.</exception>
		public byte[] ReadBytes(int count)
		{
			if (count == 0)
			{
				return new byte[0];
			}
			byte[] array = new byte[count];
			if (bitPosition == 0)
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

		/// <summary>Reads a 4-byte signed integer from the current stream and advances the current position of the stream by four bytes.</summary>
		/// <returns>A 4-byte signed integer read from the current stream.</returns>
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is reached.</exception>
		public int ReadInt32()
		{
			EnsureBits(32);
			int result;
			if (bitPosition == 0)
			{
				result = (buffer[3] | (buffer[2] << 8) | (buffer[1] << 16) | (buffer[0] << 24));
			}
			else
			{
				result = (int)TakeBits(32);
			}
			return result;
		}

		/// <summary>Reads an 8-byte signed integer from the current stream and advances the current position of the stream by eight bytes.</summary>
		/// <returns>An 8-byte signed integer read from the current stream.</returns>
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is reached.</exception>
		public long ReadInt64()
		{
			EnsureBits(64);
			long result;
			if (bitPosition == 0)
			{
				uint num = (uint)(buffer[7] | (buffer[6] << 8) | (buffer[5] << 16) | (buffer[4] << 24));
				result = (long)((ulong)((long)(buffer[3] | (buffer[2] << 8) | (buffer[1] << 16) | (buffer[0] << 24)) << 32) | num);
			}
			else
			{
				result = TakeBits(64);
			}
			return result;
		}

		/// <summary>Reads a 2-byte unsigned integer from the current stream and advances the position of the stream by two bytes.</summary>
		/// <returns>A 2-byte unsigned integer read from this stream.</returns>
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is reached.</exception>
		public ushort ReadUInt16()
		{
			EnsureBits(16);
			if (bitPosition == 0)
			{
				return (ushort)(buffer[1] | (buffer[0] << 8));
			}
			return (ushort)TakeBits(16);
		}

		/// <summary>Reads a length-prefixed string from the stream.</summary>
		/// <returns>The string</returns>
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is reached.</exception>
		public string ReadString()
		{
			int num = checked((int)ReadPackedUInt32());
			string result;
			if (num != 0)
			{
				byte[] array = ReadBytes(num);
				result = encoding.GetString(array, 0, array.Length);
			}
			else
			{
				result = string.Empty;
			}
			return result;
		}

		/// <summary>Reads a <see cref="T:System.DateTime" /> object from this stream and advances this stream's position by two bytes.</summary>
		/// <returns>Encoded date</returns>
		public DateTime ReadDate()
		{
			uint num = ReadUInt16();
			int num2 = (int)num & 0x1F;
			int num3 = (int)(num >> 5) & 0xF;
			return new DateTime((int)(num >> 9) + 2000, num3, num2);
		}

		/// <summary>Reads a date stored as a packed year followed by month and day, or as a full <see cref="T:System.DateTime" /> when no year is given.</summary>
		/// <returns>The date</returns>
		public DateTime ReadCompactDate()
		{
			int year = (int)ReadPackedUInt32();
			if (year <= 0)
			{
				return ReadDateTime();
			}
			ushort value = ReadUInt16();
			int day = value & 0x1F;
			int month = (value >> 5) & 0xF;
			return new DateTime(year, month, day);
		}

		/// <summary>Reads a <see cref="T:System.DateTime" /> object from this stream and advances the position of the stream by eight bytes.</summary>
		/// <returns>Encoded date</returns>
		public DateTime ReadDateTime()
		{
			return DateTime.FromBinary(ReadInt64());
		}

		/// <summary>Reads an unsigned integer stored in one, two or four bytes.</summary>
		/// <returns>The unsigned integer read from the buffered data.</returns>
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is reached</exception>
		public uint ReadPackedUInt32()
		{
			byte b = ReadByte();
			if ((b & 0x80) == 0)
			{
				return b;
			}
			if ((b & 0x40) == 0)
			{
				return (b & 0xFFFFFF7Fu) << 8 | ReadByte();
			}
			return (b & 0xFFFFFF3Fu) << 24 | (uint)ReadByte() << 16 | (uint)ReadByte() << 8 | ReadByte();
		}

		/// <summary>Reads a length-prefixed byte array from the current stream.</summary>
		/// <returns>The bytes read.</returns>
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is reached.</exception>
		public byte[] ReadByteArray()
		{
			int num = (int)ReadPackedUInt32();
			if (num <= 0)
			{
				return new byte[0];
			}
			if (num > 255)
			{
				AlignToByte();
			}
			return ReadBytes(num);
		}

		private void EnsureBits(int count)
		{
			bool hasPartialByte = bitPosition != 0;
			int available = hasPartialByte ? 8 - bitPosition : 0;
			if (count > available)
			{
				int missing = count - available;
				int byteCount = missing / 8 + ((missing % 8 != 0) ? 1 : 0);
				if (stream.Read(buffer, hasPartialByte ? 1 : 0, byteCount) != byteCount)
				{
					ThrowEndOfStream();
				}
			}
		}

		private long TakeBits(int count)
		{
			int available = 8 - bitPosition;
			if (count < available)
			{
				long value = ExtractBits(0, bitPosition, count);
				bitPosition += count;
				return value;
			}
			long result = ExtractBits(0, bitPosition, available);
			bitPosition = 0;
			int remaining = count - available;
			if (remaining == 0)
			{
				return result;
			}
			int wholeBytes = remaining / 8;
			int index = 0;
			while (index < wholeBytes)
			{
				result <<= 8;
				result |= buffer[index + 1];
				index++;
			}
			bitPosition = remaining % 8;
			if (bitPosition > 0)
			{
				result <<= bitPosition;
				result |= (byte)ExtractBits(index = index + 1, 0, bitPosition);
				buffer[0] = buffer[index];
			}
			return result;
		}

		private int ExtractBits(int index, int offset, int count)
		{
			int shift = 8 - count;
			return (buffer[index] >> (shift - offset)) & (0xFF >> shift);
		}
	}
}
