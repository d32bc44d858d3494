/*
 * Reads the binary layout produced by LicenseBinaryWriter from a stream: fixed-width integers,
 * one-byte booleans, strings and byte arrays behind a two-byte length, and timestamps stored as
 * the bit pattern of an OLE Automation date. Fixed-width values go through FillBuffer into one
 * scratch buffer and throw EndOfStreamException when the stream runs short, while ReadBytes
 * returns whatever it could read. Disposing the reader closes the underlying stream.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
	internal sealed class LicenseBinaryReader : IDisposable
	{
		private Stream stream;
		private byte[] buffer;
		private int lastReadCount;
		private Encoding encoding;
		private bool isAsync = false;

		/// <summary>Underlying stream.</summary>
		public Stream BaseStream
		{
			get { return stream; }
		}

		public LicenseBinaryReader(Stream stream)
			: this(stream, Encoding.UTF8, false)
		{
		}

		public LicenseBinaryReader(Stream stream, Encoding encoding, bool isAsync)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			if (encoding == null)
				throw new ArgumentNullException("encoding");
			this.stream = stream;
			this.encoding = encoding;
			this.isAsync = isAsync;
			// The widest integer needs only 8 bytes of this scratch buffer; for UTF-8,
			// GetMaxByteCount(512) gives (512 + 1) * 3 = 1539 bytes.
			buffer = new byte[encoding.GetMaxByteCount(512)];
		}

		protected void Dispose(bool disposing)
		{
			if (disposing)
				stream.Close();
		}

		public void Dispose()
		{
			Dispose(true);
		}

		internal static void ThrowEndOfStream()
		{
			throw new EndOfStreamException(lmsfghmz.obehuwys(5260));
		}

		internal void ResetReadCount()
		{
			lastReadCount = 0;
		}

		public bool ReadBoolean()
		{
			int num = FillBuffer(0, 1, 1);
			if (num == 0)
				ThrowEndOfStream();
			// Any non-zero byte reads as true.
			return buffer[0] != 0;
		}

		public long ReadInteger(int n)
		{
			return ReadLittleEndian(n);
		}

		public byte ReadByte()
		{
			int num = FillBuffer(0, 1, 1);
			if (num == 0)
				ThrowEndOfStream();
			return buffer[0];
		}

		public byte[] ReadBytes(int n)
		{
			byte[] array = new byte[n];
			int num1 = 0;
			do
			{
				// Stops early without an error when the stream ends, so a short stream leaves
				// trailing zero bytes in the returned array.
				int num2 = stream.Read(array, num1, n);
				if (num2 != 0)
				{
					num1 += num2;
					n -= num2;
				}
				else
					break;
			}
			while (n > 0);
			return array;
		}

		/// <summary>Read next 4 bytes as Int32.</summary>
		public int ReadInt32()
		{
			if (FillBuffer(0, 4, 4) != 4)
				ThrowEndOfStream();
			return BitConverter.ToInt32(buffer, 0);
		}

		/// <summary>Read next 8 bytes as Int64.</summary>
		public long ReadInt64()
		{
			if (FillBuffer(0, 8, 8) != 8)
				ThrowEndOfStream();
			return BitConverter.ToInt64(buffer, 0);
		}

		/// <summary>Read next 2 bytes as UInt16.</summary>
		public ushort ReadUInt16()
		{
			if (FillBuffer(0, 2, 2) != 2)
				ThrowEndOfStream();
			return BitConverter.ToUInt16(buffer, 0);
		}

		/// <summary>Read string from stream.</summary>
		public string ReadString()
		{
			byte[] data = ReadLengthPrefixedBytes();
			return encoding.GetString(data, 0, data.Length);
		}

		/// <summary>Read DateTime and convert it to local timezone.</summary>
		public DateTime ReadLocalDateTime()
		{
			// The 8 bytes are reinterpreted as a double, not converted numerically. A zero pattern
			// means no date, and an out-of-range value falls back to MinValue; the stored value is
			// taken as UTC and shifted to local time.
			double oaDate = BitConverter.Int64BitsToDouble(ReadInteger(8));
			if (oaDate == 0.0)
				return DateTime.MinValue;
			try
			{
				return TimeZoneInfo.ConvertTimeFromUtc(DateTime.FromOADate(oaDate), TimeZoneInfo.Local);
			}
			catch
			{
				return DateTime.MinValue;
			}
		}

		/// <summary>Read DateTime without conversion to local timezone.</summary>
		public DateTime ReadDateTime()
		{
			double oaDate = BitConverter.Int64BitsToDouble(ReadInteger(8));
			if (oaDate == 0.0)
				return DateTime.MinValue;
			try
			{
				return DateTime.FromOADate(oaDate);
			}
			catch
			{
				return DateTime.MinValue;
			}
		}

		/// <summary>Read long int as DateTime in UTC.</summary>
		public DateTime ReadUtcDateTime()
		{
			long num = ReadInteger(8);
			// Unlike the other date readers, this one does not special-case zero, and an invalid
			// value throws from FromOADate; the result has Kind Unspecified.
			return DateTime.FromOADate(BitConverter.Int64BitsToDouble(num));
		}

		/// <summary>Read unsigned Int32.</summary>
		public uint ReadUInt32()
		{
			if (FillBuffer(0, 4, 4) != 4)
				ThrowEndOfStream();
			return BitConverter.ToUInt32(buffer, 0);
		}

		public byte[] ReadLengthPrefixedBytes()
		{
			// The prefix is read as UInt16, so lengths range from 0 to 65535, and a zero length
			// yields an empty array.
			return ReadBytes(ReadUInt16());
		}

		private void Skip(int n)
		{
			while (n > 0)
			{
				int num = FillBuffer(0, Math.Min(n, buffer.Length), 1);
				if (num == 0)
					ThrowEndOfStream();
				n -= num;
			}
		}

		private long ReadLittleEndian(int byteCount)
		{
			if (byteCount != 2 && byteCount != 4 && byteCount != 8)
				throw new ArgumentOutOfRangeException(nameof(byteCount), string.Format(CultureInfo.CurrentCulture, "Unsupported integer size: {0}.", (object)byteCount));
			if (FillBuffer(0, byteCount, byteCount) != byteCount)
				ThrowEndOfStream();
			// A 2-byte value is sign-extended, so bytes FF FF yield -1, not 65535.
			if (byteCount == 2)
				return BitConverter.ToInt16(buffer, 0);
			if (byteCount == 4)
				return BitConverter.ToInt32(buffer, 0);
			return BitConverter.ToInt64(buffer, 0);
		}

		private int FillBuffer(int offset, int count, int minimum)
		{
			int total = 0;
			// Loops because Read may return fewer bytes than asked for. It stops once minimum
			// bytes have arrived or the stream ends, and callers compare the returned count with
			// what they needed.
			while (total < count)
			{
				int num = stream.Read(buffer, offset + total, count - total);
				if (num == 0)
					break;
				total += num;
				if (total >= minimum)
					break;
			}
			lastReadCount = total;
			return total;
		}
	}
}
