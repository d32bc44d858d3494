/*
 * Writes the binary layout that LicenseBinaryReader consumes: integers as explicit little-endian
 * bytes, booleans as one byte, strings and byte arrays behind a length prefix, and timestamps as
 * the raw bits of an OLE Automation date. Small values are staged in a scratch buffer and written
 * straight to the stream. Disposing closes the stream, which for a CryptoStream also writes its
 * final block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
	internal sealed class LicenseBinaryWriter : IDisposable
	{
		private Stream stream;
		private byte[] buffer;
		private int state;
		private Encoding encoding;
		private bool isAsync;

		public LicenseBinaryWriter(Stream stream)
			: this(stream, Encoding.UTF8, false)
		{
		}

		public LicenseBinaryWriter(Stream stream, Encoding encoding, bool isAsync)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			if (encoding == null)
				throw new ArgumentNullException("encoding");
			this.stream = stream;
			this.encoding = encoding;
			this.isAsync = isAsync;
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

		public void ResetState()
		{
			state = 0;
		}

		public void WriteBoolean(bool value)
		{
			if (value)
				buffer[0] = (byte)1;
			else
				buffer[0] = (byte)0;
			stream.Write(buffer, 0, 1);
		}

		/// <summary>Write long int with variable byte count.</summary>
		public void WriteInteger(long n, int byteCount)
		{
			WriteLittleEndian(n, byteCount);
		}

		/// <summary>Write byte.</summary>
		public void WriteByte(byte n)
		{
			buffer[0] = n;
			stream.Write(buffer, 0, 1);
		}

		/// <summary>Write byte[].</summary>
		public void WriteBlock(byte[] data)
		{
			// Unlike WriteLengthPrefixedBytes, this prefix is a four-byte Int32, so it reads back
			// with ReadInt32 followed by ReadBytes.
			WriteInt32(data.Length);
			stream.Write(data, 0, data.Length);
		}

		public void WriteInt16(short value)
		{
			WriteInteger((long)value, 2);
		}

		public void WriteInt32(int value)
		{
			WriteInteger((long)value, 4);
		}

		public void WriteInt64(long value)
		{
			WriteLittleEndian(value, 8);
		}

		public void WriteString(string value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			// Null is rejected; an empty string writes just a zero length.
			byte[] data = encoding.GetBytes(value);
			WriteLengthPrefixedBytes(data);
		}

		public void WriteUInt32(uint value)
		{
			WriteInteger((long)value, 4);
		}

		public void WriteLengthPrefixedBytes(byte[] data)
		{
			// The length goes out low byte first, so 300 bytes become 2C 01, followed by the data.
			ushort num = (ushort)data.Length;
			buffer[0] = (byte)num;
			buffer[1] = (byte)((uint)num >> 8);
			stream.Write(buffer, 0, 2);
			stream.Write(data, 0, (int)num);
		}

		public void WriteLocalDateTime(DateTime value)
		{
			// Values that are not already UTC are treated as local time and converted, which pairs
			// with ReadLocalDateTime converting back to local.
			WriteInt64(BitConverter.ToInt64(BitConverter.GetBytes((value.Kind == DateTimeKind.Utc ? value : TimeZoneInfo.ConvertTimeToUtc(value)).ToOADate()), 0));
		}

		public void WriteDateTime(DateTime value)
		{
			WriteInt64(BitConverter.ToInt64(BitConverter.GetBytes(value.ToOADate()), 0));
		}

		public void WriteUtcDateTime(DateTime value)
		{
			// ToUniversalTime treats Unspecified values as local time.
			WriteInt64(BitConverter.ToInt64(BitConverter.GetBytes(value.ToUniversalTime().ToOADate()), 0));
		}

		private void WriteLittleEndian(long n, int byteCount)
		{
			// Each branch extracts the lowest byte first: 0x01020304 with byteCount 4 becomes 04
			// 03 02 01. Sizes other than 2, 4 and 8 throw before anything is written.
			if (byteCount == 2)
			{
				buffer[0] = (byte)n;
				buffer[1] = (byte)(n >> 8);
			}
			else if (byteCount == 4)
			{
				buffer[0] = (byte)n;
				buffer[1] = (byte)(n >> 8);
				buffer[2] = (byte)(n >> 16);
				buffer[3] = (byte)(n >> 24);
			}
			else
			{
				if (byteCount != 8)
					throw new ArgumentOutOfRangeException(nameof(byteCount), string.Format(CultureInfo.CurrentCulture, "Unsupported integer size: {0}.", (object)byteCount));
				buffer[0] = (byte)n;
				buffer[1] = (byte)(n >> 8);
				buffer[2] = (byte)(n >> 16);
				buffer[3] = (byte)(n >> 24);
				buffer[4] = (byte)(n >> 32);
				buffer[5] = (byte)(n >> 40);
				buffer[6] = (byte)(n >> 48);
				buffer[7] = (byte)(n >> 56);
			}
			stream.Write(buffer, 0, byteCount);
		}
	}
}
