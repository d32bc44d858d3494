/*
 * Packs values into a stream most significant bit first, keeping a partly filled byte pending
 * until it fills up or Flush pads it with zero bits. The whole-byte writers take a direct
 * big-endian path when no bits are pending. Otherwise they go through WriteBitsCore, so mixed bit
 * and byte writes stay contiguous. Length-prefixed strings, byte arrays and dates are built on
 * WriteCompressedUInt32 and WriteInt16. Dispose writes the pending byte before it may close the
 * stream.
 */
using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
	internal sealed class BinaryBitWriter : IDisposable
	{
		public BinaryBitWriter(Stream stream) : this(stream, Encoding.UTF8, false)
		{
		}

		public BinaryBitWriter(Stream stream, Encoding encoding, bool leaveOpen)
		{
			if (stream == null)
			{
				throw new ArgumentNullException(string.Empty);
			}
			if (encoding == null)
			{
				throw new ArgumentNullException(string.Empty);
			}
			this._stream = stream;
			this._leaveOpen = leaveOpen;
			// Index 0 holds the pending partial byte and indices 1 to 8 are scratch for big-endian
			// output, so the aligned writers start at offset 1 and leave the pending byte
			// untouched.
			this._buffer = new byte[10];
			this._encoding = encoding;
		}

		protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Flushing first writes any pending bits, zero-padded, while the stream is still
				// open.
				this.Flush();
				Stream stream = this._stream;
				if (!this._leaveOpen && stream != null)
				{
					stream.Close();
				}
			}
			this._stream = null;
			this._encoding = null;
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			this.Dispose(true);
		}

		public void Flush()
		{
			int num = this._bitCount;
			if (num != 0)
			{
				this._stream.WriteByte(this._buffer[0]);
				this._buffer[0] = 0;
				this._bitCount = 0;
			}
		}

		public void WriteBoolean(bool value)
		{
			this.WriteBitsCore((!value) ? 0L : 1L, 1);
		}

		public void WriteBits(long value, int count)
		{
			if (count <= 0 || count > 64)
			{
				throw new ArgumentOutOfRangeException(string.Empty);
			}
			this.WriteBitsCore(value, count);
		}

		public void WriteByte(byte value)
		{
			if (this._bitCount == 0)
			{
				this._stream.WriteByte(value);
				return;
			}
			this.WriteBitsCore((long)((ulong)value), 8);
		}

		public void WriteBytes(byte[] value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(string.Empty);
			}
			int num = this._bitCount;
			if (num == 0)
			{
				this._stream.Write(value, 0, value.Length);
				return;
			}
			for (int i = 0; i < value.Length; i++)
			{
				this.WriteBitsCore((long)value[i], 8);
			}
		}

		public void WriteInt16(short value)
		{
			int num = this._bitCount;
			if (num == 0)
			{
				// The most significant byte goes first, the same order WriteBitsCore produces when
				// the stream is unaligned.
				this._buffer[2] = (byte)value;
				this._buffer[1] = (byte)(value >> 8);
				this._stream.Write(this._buffer, 1, 2);
				return;
			}
			this.WriteBitsCore((long)((ulong)value), 16);
		}

		public void WriteInt32(int value)
		{
			int num = this._bitCount;
			if (num == 0)
			{
				this._buffer[4] = (byte)value;
				this._buffer[3] = (byte)(value >> 8);
				this._buffer[2] = (byte)(value >> 16);
				this._buffer[1] = (byte)(value >> 24);
				this._stream.Write(this._buffer, 1, 4);
				return;
			}
			this.WriteBitsCore((long)((ulong)value), 32);
		}

		public void WriteInt64(long value)
		{
			int num = this._bitCount;
			if (num == 0)
			{
				this._buffer[8] = (byte)value;
				this._buffer[7] = (byte)(value >> 8);
				this._buffer[6] = (byte)(value >> 16);
				this._buffer[5] = (byte)(value >> 24);
				this._buffer[4] = (byte)(value >> 32);
				this._buffer[3] = (byte)(value >> 40);
				this._buffer[2] = (byte)(value >> 48);
				this._buffer[1] = (byte)(value >> 56);
				this._stream.Write(this._buffer, 1, 8);
				return;
			}
			this.WriteBitsCore(value, 64);
		}

		public void WriteString(string value)
		{
			// The prefix counts encoded bytes, not characters, so null and empty strings both
			// write only a zero length.
			byte[] array = (value != null) ? this._encoding.GetBytes(value) : new byte[0];
			this.WriteCompressedUInt32((uint)array.Length);
			byte[] array2 = array;
			int i = 0;
			while (i < array2.Length)
			{
				byte b = array2[i];
				this.WriteByte(b);
				i++;
			}
		}

		public void WriteCompressedUInt32(uint value)
		{
			uint num = value;
			// Values below 128 take one byte with top bit 0. Values below 16384 take two bytes
			// tagged 10 in the top bits, so 300 becomes 0x81 0x2C. Larger values take four bytes
			// tagged 11.
			if (num < 128u)
			{
				this.WriteByte((byte)value);
				return;
			}
			uint num2 = value;
			if (num2 < 16384u)
			{
				byte b = (byte)(128u | value >> 8);
				this.WriteByte(b);
				this.WriteByte((byte)(value & 255u));
				return;
			}
			this.WriteByte((byte)(value >> 24 | 192u));
			this.WriteByte((byte)(value >> 16 & 255u));
			this.WriteByte((byte)(value >> 8 & 255u));
			this.WriteByte((byte)(value & 255u));
		}

		public void WriteByteArray(byte[] value)
		{
			int num = (!iiykppup.jpftyrnw(value)) ? value.Length : 0;
			this.WriteCompressedUInt32((uint)num);
			if (num > 0)
			{
				// Longer arrays are first realigned to a byte boundary so they go out in one Write
				// call, which leaves padding bits between the length and the data.
				if (num > 255)
				{
					this.Flush();
				}
				this.WriteBytes(value);
			}
		}

		public void WriteShortDate(DateTime value)
		{
			int num = value.Year - 2000;
			if (num < 0)
			{
				num = 0;
			}
			if (num > 127)
			{
				num = 127;
			}
			// Day goes into bits 0-4, month into bits 5-8 and the clamped year offset into bits
			// 9-15. Offset 24, month 3 and day 15 give 12288 + 96 + 15 = 12399.
			int num2 = value.Day;
			num2 |= value.Month << 5;
			num2 |= num << 9;
			this.WriteInt16((short)num2);
		}

		public void WriteDate(DateTime value)
		{
			this.WriteCompressedUInt32((uint)value.Year);
			// Uses the same day and month packing as WriteShortDate, with the full year written
			// separately before it.
			int num = value.Day;
			num |= value.Month << 5;
			this.WriteInt16((short)num);
		}

		/// <summary>
		/// Only the low count bits of value are written, most significant first.
		/// </summary>
		private void WriteBitsCore(long value, int count)
		{
			int freeBits = 8 - this._bitCount;
			// The bits fit in the pending byte without completing it, and count is at most 7 here,
			// so the mask stays within a byte.
			if (count < freeBits)
			{
				int mask = 255 >> (8 - count);
				this._buffer[0] |= (byte)((value & mask) << (freeBits - count));
				this._bitCount += count;
				return;
			}
			int remaining = count - freeBits;
			// The top bits of the value complete the pending byte. With three bits pending and the
			// seven bits 1010110, the first five bits 10101 finish the byte, which is written, and
			// the last two become the pending byte 10000000.
			this._buffer[0] |= (byte)(value >> remaining & 255 >> this._bitCount);
			this._bitCount = 0;
			if (remaining == 0)
			{
				this._stream.WriteByte(this._buffer[0]);
				this._buffer[0] = 0;
				return;
			}
			int byteCount = remaining / 8;
			int i;
			for (i = 1; i <= byteCount; i++)
			{
				remaining -= 8;
				this._buffer[i] = (byte)(value >> remaining);
			}
			// Writes the completed byte at index 0 plus byteCount full bytes in one call.
			this._stream.Write(this._buffer, 0, i);
			// Remaining is already below 8 after the loop, and any leftover low bits are shifted
			// to the top of the new pending byte.
			this._bitCount = remaining % 8;
			if (this._bitCount > 0)
			{
				value <<= 8 - this._bitCount;
				this._buffer[0] = (byte)value;
			}
			else
			{
				this._buffer[0] = 0;
			}
		}

		private Stream _stream;

		private Encoding _encoding;

		private bool _leaveOpen;

		private byte[] _buffer;

		/// <summary>
		/// Number of bits already used in _buffer[0], from 0 to 7.
		/// </summary>
		private int _bitCount;
	}
}
