/*
 * Writes typed values to a stream. Integers are split into bytes in the scratch buffer and sent in
 * one Write call, while single bytes and raw arrays go straight to the stream. Dates are written
 * field by field through the recursive WriteBits. A string is written as a WriteUInt32 prefix,
 * then its encoded bytes, then one terminating byte. Dispose disposes the underlying stream.
 */
using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class LicenseBinaryWriter : IDisposable
    {
        private Stream stream;
        private Encoding encoding;
        private bool leaveOpen;
        private byte[] buffer;
        private int position;
        /// <summary>
        /// Uses the same defaults as the reader: UTF-8, with keepOpen computed from
        /// kqbemorz.uivysowx(0) != 0.
        /// </summary>
        public LicenseBinaryWriter(Stream output)
            : this(output, Encoding.UTF8, kqbemorz.uivysowx(0) != 0)
        {
        }

        public LicenseBinaryWriter(Stream output, Encoding textEncoding, bool keepOpen)
        {
            if (output == null)
            {
                throw new ArgumentNullException(kqbemory.uivysowt(8150));
            }
            if (textEncoding == null)
            {
                throw new ArgumentNullException(kqbemory.uivysowt(7735));
            }
            stream = output;
            encoding = textEncoding;
            leaveOpen = keepOpen;
            buffer = new byte[kqbemorz.uivysowx(12)];
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                stream.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        /// <summary>
        /// Emits the value 0u through WriteUInt32.
        /// </summary>
        public void WriteEmpty()
        {
            WriteUInt32(0u);
        }

        public void WriteBoolean(bool value)
        {
            // True writes the byte kqbemozn.efynqqzs and false writes 0.
            WriteByte((byte)(value ? kqbemozn.efynqqzs : 0));
        }

        /// <summary>
        /// Only sizes 0, 2, 4 and 8 are accepted: 0 writes nothing and any other size throws
        /// InvalidOperationException. The value is narrowed by a cast, so 70000 at size 2 is
        /// written as (short)70000, which is 4464.
        /// </summary>
        public void WriteValue(long value, int size)
        {
            switch (size)
            {
                case 0:
                    break;
                case 2:
                    WriteInt16((short)value);
                    break;
                case 4:
                    WriteInt32((int)value);
                    break;
                case 8:
                    WriteInt64(value);
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        public void WriteByte(byte value)
        {
            stream.WriteByte(value);
        }

        /// <summary>
        /// Writes the whole array directly; a null array throws NullReferenceException when
        /// data.Length is read.
        /// </summary>
        public void WriteBytes(byte[] data)
        {
            stream.Write(data, kqbemorz.uivysowx(0), data.Length);
        }

        public void WriteInt16(short value)
        {
            buffer[kqbemorz.uivysowx(0)] = (byte)((uint)value & kqbemorz.uivysowx(255));
            buffer[kqbemorz.uivysowx(1)] = (byte)((uint)(value >> kqbemorz.uivysowx(8)) & kqbemorz.uivysowx(255));
            stream.Write(buffer, kqbemorz.uivysowx(0), kqbemorz.uivysowx(2));
        }

        public void WriteInt32(int value)
        {
            buffer[kqbemorz.uivysowx(0)] = (byte)((uint)value & kqbemorz.uivysowx(255));
            buffer[kqbemorz.uivysowx(1)] = (byte)((uint)(value >> kqbemorz.uivysowx(8)) & kqbemorz.uivysowx(255));
            buffer[kqbemorz.uivysowx(2)] = (byte)((uint)(value >> kqbemorz.uivysowx(16)) & kqbemorz.uivysowx(255));
            buffer[kqbemorz.uivysowx(3)] = (byte)((uint)(value >> kqbemorz.uivysowx(24)) & kqbemorz.uivysowx(255));
            stream.Write(buffer, kqbemorz.uivysowx(0), kqbemorz.uivysowx(4));
        }

        public void WriteInt64(long value)
        {
            WriteBits(value, kqbemorz.uivysowx(0));
        }

        public void WriteString(string value)
        {
            WriteUInt32((uint)kqbemorz.uivysowx(0));
            // Null and empty strings produce the same bytes: only the prefix and the terminator.
            if (!string.IsNullOrEmpty(value))
            {
                byte[] bytes = encoding.GetBytes(value);
                stream.Write(bytes, kqbemorz.uivysowx(0), bytes.Length);
            }
            stream.WriteByte((byte)kqbemorz.uivysowx(0));
        }

        public void WriteUInt32(uint value)
        {
            buffer[kqbemorz.uivysowx(0)] = (byte)(value & kqbemorz.uivysowx(255));
            buffer[kqbemorz.uivysowx(1)] = (byte)((value >> kqbemorz.uivysowx(8)) & kqbemorz.uivysowx(255));
            buffer[kqbemorz.uivysowx(2)] = (byte)((value >> kqbemorz.uivysowx(16)) & kqbemorz.uivysowx(255));
            buffer[kqbemorz.uivysowx(3)] = (byte)((value >> kqbemorz.uivysowx(24)) & kqbemorz.uivysowx(255));
            stream.Write(buffer, kqbemorz.uivysowx(0), kqbemorz.uivysowx(4));
        }

        public void WriteRaw(byte[] data)
        {
            stream.Write(data, kqbemorz.uivysowx(0), data.Length);
        }

        public void WriteDate(DateTime value)
        {
            WriteBits(value.Year, kqbemorz.uivysowx(0));
            WriteBits(value.Month, kqbemorz.uivysowx(8));
            WriteBits(value.Day, kqbemorz.uivysowx(16));
        }

        public void WriteDateTime(DateTime value)
        {
            WriteBits(value.Year, kqbemorz.uivysowx(0));
            WriteBits(value.Month, kqbemorz.uivysowx(8));
            WriteBits(value.Day, kqbemorz.uivysowx(16));
            WriteBits(value.Hour, kqbemorz.uivysowx(32));
            WriteBits(value.Minute, kqbemorz.uivysowx(40));
            WriteBits(value.Second, kqbemorz.uivysowx(48));
            WriteBits(value.Millisecond, kqbemorz.uivysowx(56));
        }

        public void WriteDayDate(DateTime value)
        {
            WriteBits(value.Year, kqbemorz.uivysowx(0));
            WriteBits(value.Month, kqbemorz.uivysowx(8));
            // The stored day is the number of whole days since the first of the month plus
            // kqbemorz.uivysowx(1). The long cast truncates TotalDays, so 15 March at 18:00 gives
            // 14 days from 1 March and the time of day is dropped.
            WriteBits((long)(value - new DateTime(value.Year, value.Month, kqbemorz.uivysowx(1))).TotalDays + kqbemorz.uivysowx(1), kqbemorz.uivysowx(32));
        }

        /// <summary>
        /// A bits value of 0 writes the low byte with WriteByte, and 8 writes it through the
        /// scratch buffer. Any other value recurses twice, once on value and once on value shifted
        /// right by kqbemorz.uivysowx(8), each with bits reduced by that amount. A bits value that
        /// never reaches 0 or 8 this way recurses without end.
        /// </summary>
        private void WriteBits(long value, int bits)
        {
            switch (bits)
            {
                case 0:
                    stream.WriteByte((byte)((uint)value & kqbemorz.uivysowx(255)));
                    break;
                case 8:
                    buffer[kqbemorz.uivysowx(0)] = (byte)((uint)value & kqbemorz.uivysowx(255));
                    stream.Write(buffer, kqbemorz.uivysowx(0), kqbemorz.uivysowx(1));
                    break;
                default:
                    WriteBits(value, bits - kqbemorz.uivysowx(8));
                    WriteBits(value >> kqbemorz.uivysowx(8), bits - kqbemorz.uivysowx(8));
                    break;
            }
        }
    }
}
