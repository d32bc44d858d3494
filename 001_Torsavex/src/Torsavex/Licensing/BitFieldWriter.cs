/*
 * Writes values to a stream one bit at a time. Bits go into a pending byte starting from its top
 * bit. When a write starts on a byte boundary, the byte and integer methods send it straight to
 * the stream in big-endian order. Otherwise they go through WriteBitsCore. Strings and buffers are
 * prefixed with the variable-length WriteUInt32. FlushCache, which Dispose also runs, writes out a
 * trailing partial byte with its unused bits set to zero.
 */
using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
	internal sealed class BitFieldWriter : IDisposable
	{
		public BitFieldWriter(Stream stream)
			: this(stream, Encoding.UTF8, false)
		{
		}

		public BitFieldWriter(Stream stream, Encoding encoding, Boolean fLeaveOpen)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}
			if (encoding == null)
			{
				throw new ArgumentNullException("encoding");
			}

			stream_ = stream;
			encoding_ = encoding;
			fLeaveOpen_ = fLeaveOpen;
			p_ = new Byte[10];
		}

		protected void Dispose(Boolean fDisposing)
		{
			if (fDisposing)
			{
				// Writes out the pending partial byte before the stream is released, so the last
				// bits are not lost.
				FlushCache();
				Stream stream = stream_;
				stream_ = null;
				if (stream != null && !fLeaveOpen_)
				{
					stream.Close();
				}
			}

			stream_ = null;
			encoding_ = null;
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			Dispose(true);
		}

		public void FlushCache()
		{
			// Zero pending bits means there is nothing to write. Otherwise the unused low bits go
			// out as zeros, and later writes start on a byte boundary.
			if (bitFieldIndex_ <= 0)
			{
				return;
			}
			stream_.WriteByte(p_[0]);
			p_[0] = 0;
			bitFieldIndex_ = 0;
		}

		public void WriteBoolean(Boolean value)
		{
			if (value)
			{
				WriteBitsCore(1L, 1);
			}
			else
			{
				WriteBitsCore(0L, 1);
			}
		}

		public void WriteBits(Int64 value, Int32 cBits)
		{
			if (64 < cBits || cBits < 1)
			{
				throw new ArgumentOutOfRangeException("cBits");
			}
			WriteBitsCore(value, cBits);
		}

		public void WriteByte(Byte value)
		{
			if (bitFieldIndex_ == 0)
			{
				stream_.WriteByte(value);
			}
			else
			{
				WriteBitsCore(value, 8);
			}
		}

		public void WriteBytes(Byte[] bytes)
		{
			if (bytes == null)
			{
				throw new ArgumentNullException("bytes");
			}

			if (bitFieldIndex_ == 0)
			{
				stream_.Write(bytes, 0, bytes.Length);
			}
			else
			{
				for (Int32 i = 0; i < bytes.Length; i++)
				{
					WriteBitsCore(bytes[i], 8);
				}
			}
		}

		public void WriteInt16(Int16 value)
		{
			if (bitFieldIndex_ == 0)
			{
				// p_[0] holds the pending byte, so aligned writes put their big-endian bytes in p_
				// starting at index 1.
				p_[2] = (Byte)value;
				p_[1] = (Byte)(value >> 8);
				stream_.Write(p_, 1, 2);
			}
			else
			{
				WriteBitsCore(value, 16);
			}
		}

		public void WriteInt32(Int32 value)
		{
			if (bitFieldIndex_ == 0)
			{
				p_[1] = (Byte)(value >> 24);
				p_[2] = (Byte)(value >> 16);
				p_[3] = (Byte)(value >> 8);
				p_[4] = (Byte)value;

				stream_.Write(p_, 1, 4);
			}
			else
			{
				WriteBitsCore(value, 32);
			}
		}

		public void WriteInt64(Int64 value)
		{
			if (bitFieldIndex_ == 0)
			{
				p_[1] = (Byte)(value >> 56);
				p_[2] = (Byte)(value >> 48);
				p_[3] = (Byte)(value >> 40);
				p_[4] = (Byte)(value >> 32);
				p_[5] = (Byte)(value >> 24);
				p_[6] = (Byte)(value >> 16);
				p_[7] = (Byte)(value >> 8);
				p_[8] = (Byte)value;

				stream_.Write(p_, 1, 8);
			}
			else
			{
				WriteBitsCore(value, 64);
			}
		}

		public void WriteString(String value)
		{
			// A null string and an empty string both get a zero length prefix.
			Byte[] bytes = value == null ? new Byte[0] : encoding_.GetBytes(value);

			WriteUInt32((UInt32)bytes.Length);
			for (Int32 i = 0; i < bytes.Length; i++)
			{
				WriteByte(bytes[i]);
			}
		}

		public void WriteUInt32(UInt32 value)
		{
			const UInt32 c0 = (UInt32)(1 << 07);
			const UInt32 c1 = (UInt32)(1 << 14);

			// The first byte's leading bits give the size: 0 means one byte, 10 means two, 11
			// means four. For example, 300 becomes 0x81 followed by 0x2C.
			if (value < c0)
			{
				WriteByte((Byte)(value));
			}
			else if (value < c1)
			{
				WriteByte((Byte)(c0 | (value >> 08)));
				WriteByte((Byte)(value & 0xFF));
			}
			else
			{
				WriteByte((Byte)((value >> 24) | 0xC0));
				WriteByte((Byte)((value >> 16) & 0xFF));
				WriteByte((Byte)((value >> 08) & 0xFF));
				WriteByte((Byte)(value & 0xFF));
			}
		}

		public void WriteBuffer(Byte[] bytes)
		{
			Int32 length = (bytes == null || bytes.Length == 0) ? 0 : bytes.Length;

			WriteUInt32((UInt32)length);
			if (length <= 0)
			{
				return;
			}

			// Buffers longer than 255 bytes are first aligned by padding the pending byte, so
			// WriteBytes can take the bulk Stream.Write path.
			if (length > 255)
			{
				FlushCache();
			}
			WriteBytes(bytes);
		}

		public void WriteDate(DateTime value)
		{
			// The year offset goes in bits 9 to 15, so it is clamped to 0..127. A year of 2130 or
			// later is stored as 127. The day uses bits 0 to 4 and the month bits 5 to 8.
			Int32 d = value.Year - 2000;
			if (d < 0)
			{
				d = 0;
			}
			else if (127 < d)
			{
				d = 127;
			}

			Int32 m = value.Day;
			m |= (value.Month << 5);
			m |= (d << 9);
			WriteInt16((Int16)m);
		}

		public void WriteDateTime(DateTime value)
		{
			// Only the year, month and day are written, and the time of day is dropped.
			WriteUInt32((UInt32)value.Year);

			Int32 m = value.Day;
			m |= value.Month << 5;

			WriteInt16((Int16)m);
		}

		private void WriteBitsCore(Int64 value, Int32 cBits)
		{
			// bitFieldIndex_ counts the bits already filled in p_[0], starting from the top.
			Int32 writingBitsLeft = 8 - bitFieldIndex_;

			if (cBits < writingBitsLeft)
			{
				Int32 valueWriteMask = 0xFF >> (8 - cBits);
				p_[0] |= (Byte)((value & valueWriteMask) << (writingBitsLeft - cBits));
				bitFieldIndex_ += cBits;
				return;
			}

			// The top writingBitsLeft bits complete p_[0]. For example, with 3 bits pending and 12
			// to write, the top 5 complete the byte and the low 7 become the new pending byte.
			Int32 cacheWriteShiftCount = cBits - writingBitsLeft;

			p_[0] |= (Byte)((value >> cacheWriteShiftCount) & (0xFF >> bitFieldIndex_));
			bitFieldIndex_ = 0;

			if (cacheWriteShiftCount == 0)
			{
				stream_.WriteByte(p_[0]);
				p_[0] = 0;
				return;
			}

			// Whole bytes of the remainder are placed after p_[0], so one Write call sends them
			// all. There are at most seven extra bytes.
			Int32 byteCount = cacheWriteShiftCount / 8;
			Int32 dstIndex = 1;
			for (; dstIndex <= byteCount; dstIndex++)
			{
				cacheWriteShiftCount -= 8;
				p_[dstIndex] = (Byte)(value >> cacheWriteShiftCount);
			}
			stream_.Write(p_, 0, dstIndex);

			bitFieldIndex_ = cacheWriteShiftCount % 8;
			if (bitFieldIndex_ > 0)
			{
				value <<= 8 - bitFieldIndex_;
				p_[0] = (Byte)value;
			}
			else
			{
				p_[0] = 0;
			}
		}

		private Stream stream_ = null;
		private Boolean fLeaveOpen_ = false;
		private Encoding encoding_ = null;
		/// <summary>
		/// Index 0 is the pending partial byte, and the remaining bytes hold output before it is
		/// written.
		/// </summary>
		private Byte[] p_ = null;
		/// <summary>
		/// Ranges from 0 to 7, and zero means the writer is byte-aligned.
		/// </summary>
		private Int32 bitFieldIndex_ = 0;
	}
}
