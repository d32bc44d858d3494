/*
 * Reads typed values from a stream. Each fixed-size read calls FillBuffer, which goes through
 * ReadIntoBuffer to stage bytes in the internal buffer, and then builds the result only from
 * buffer bytes. bufferedCount records how many staged bytes remain; ReadString and
 * ReadRemainingBytes consult it. ReadBytes bypasses the buffer and reads the stream directly.
 * Running out of data raises EndOfStreamException through ThrowEndOfStream, and Dispose disposes
 * the underlying stream.
 */
using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class LicenseBinaryReader : IDisposable
    {
        private Stream stream;
        private Encoding encoding;
        private bool leaveOpen;
        private byte[] buffer;
        private int bufferedCount;
        public Stream DataStream => this.stream;
        /// <summary>
        /// Defaults to UTF-8; keepOpen is computed from kqbemorz.uivysowx(0) != 0.
        /// </summary>
        public LicenseBinaryReader(Stream input)
            : this(input, Encoding.UTF8, kqbemorz.uivysowx(0) != 0)
        {
        }

        /// <summary>
        /// Rejects a null stream or encoding with ArgumentNullException before any state is set;
        /// the buffer size comes from kqbemorz.uivysowx(12).
        /// </summary>
        public LicenseBinaryReader(Stream input, Encoding textEncoding, bool keepOpen)
        {
            if (input == null)
            {
                throw new ArgumentNullException(kqbemory.uivysowt(6256));
            }
            if (textEncoding == null)
            {
                throw new ArgumentNullException(kqbemory.uivysowt(6262));
            }
            stream = input;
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

        internal static void ThrowEndOfStream()
        {
            throw new EndOfStreamException(kqbemory.uivysowt(8175));
        }

        /// <summary>
        /// Clears the staged count, so the next buffered read goes back to the stream.
        /// </summary>
        internal void ResetBuffer()
        {
            this.bufferedCount = kqbemorz.uivysowx(0);
        }

        /// <summary>
        /// Any nonzero byte reads as true.
        /// </summary>
        public bool ReadBoolean()
        {
            return ReadByte() != 0;
        }

        /// <summary>
        /// Only sizes 1 to 8 are accepted. Each maps to a fixed-width reader: 3 and 4 both use
        /// ReadInt32, and 5 to 8 use ReadInt64, so a size of 3 consumes what ReadInt32 consumes.
        /// Any other size returns -1 and reads nothing.
        /// </summary>
        public long ReadValue(int size)
        {
            switch (size)
            {
                case 1:
                    return ReadByte();
                case 2:
                    return ReadUInt16();
                case 3:
                    return ReadInt32();
                case 4:
                    return ReadInt32();
                case 5:
                    return ReadInt64();
                case 6:
                    return ReadInt64();
                case 7:
                    return ReadInt64();
                case 8:
                    return ReadInt64();
                default:
                    return -1L;
            }
        }

        public byte ReadByte()
        {
            FillBuffer(kqbemorz.uivysowx(1));
            return this.buffer[kqbemorz.uivysowx(0)];
        }

        /// <summary>
        /// A negative count makes the array allocation throw OverflowException, and a count of 0
        /// returns an empty array. Otherwise it loops until count bytes have arrived, throwing if
        /// the stream ends first.
        /// </summary>
        public byte[] ReadBytes(int count)
        {
            byte[] array = new byte[count];
            int num;
            for (int i = kqbemorz.uivysowx(0); i < count; i += num)
            {
                num = this.stream.Read(array, i, count - i);
                if (num == 0)
                {
                    ThrowEndOfStream();
                }
            }
            return array;
        }

        public int ReadInt32()
        {
            FillBuffer(kqbemorz.uivysowx(4));
            // The value is assembled purely from buffer positions, so it reflects whatever
            // FillBuffer has just staged.
            return (this.buffer[kqbemorz.uivysowx(3)] << kqbemorz.uivysowx(24)) | ((this.buffer[kqbemorz.uivysowx(2)] << kqbemorz.uivysowx(16)) | ((this.buffer[kqbemorz.uivysowx(1)] << kqbemorz.uivysowx(8)) | this.buffer[kqbemorz.uivysowx(0)]));
        }

        public long ReadInt64()
        {
            FillBuffer(kqbemorz.uivysowx(8));
            return ToInt64(kqbemorz.uivysowx(0));
        }

        public ushort ReadUInt16()
        {
            FillBuffer(kqbemorz.uivysowx(2));
            return (ushort)((this.buffer[kqbemorz.uivysowx(1)] << kqbemorz.uivysowx(8)) | this.buffer[kqbemorz.uivysowx(0)]);
        }

        /// <summary>
        /// Throws at once when nothing is staged. Otherwise it collects bytes until a 0 byte,
        /// copying into a larger array whenever the current one fills, then decodes everything
        /// collected before the terminator.
        /// </summary>
        public string ReadString()
        {
            if (this.bufferedCount == kqbemorz.uivysowx(0))
            {
                ThrowEndOfStream();
                return string.Empty;
            }
            byte[] array = new byte[kqbemorz.uivysowx(128)];
            bool flag = false;
            int num = kqbemorz.uivysowx(0);
            while (!flag)
            {
                int i;
                for (; this.bufferedCount > kqbemorz.uivysowx(0); this.bufferedCount--, ++num)
                {
                    ReadIntoBuffer(0, num, kqbemorz.uivysowx(1));
                    if (this.buffer[kqbemorz.uivysowx(0)] == 0)
                    {
                        flag = true;
                        break;
                    }
                    if (num == array.Length)
                    {
                        byte[] destinationArray = new byte[num * kqbemorz.uivysowx(2)];
                        Array.Copy(array, destinationArray, num);
                        array = destinationArray;
                    }
                    array[num] = this.buffer[kqbemorz.uivysowx(0)];
                }
                // Once the staged bytes run out without a terminator, it reads one byte directly
                // from the stream only to detect the end, which throws.
                if (!flag && (i = this.stream.ReadByte()) == kqbemorz.uivysowx(-1))
                {
                    ThrowEndOfStream();
                }
            }
            // Decodes with the encoding given to the constructor, which is UTF-8 for the
            // single-argument form.
            return encoding.GetString(array, kqbemorz.uivysowx(0), num);
        }

        /// <summary>
        /// Year, month and day come from three Int64 values at buffer offsets; a combination that
        /// is not a valid date makes the DateTime constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public DateTime ReadDate()
        {
            FillBuffer(kqbemorz.uivysowx(24));
            return new DateTime((int)ToInt64(kqbemorz.uivysowx(0)), (int)ToInt64(kqbemorz.uivysowx(8)), (int)ToInt64(kqbemorz.uivysowx(16)));
        }

        public DateTime ReadDateTime()
        {
            FillBuffer(kqbemorz.uivysowx(24));
            return new DateTime((int)ToInt64(kqbemorz.uivysowx(0)), (int)ToInt64(kqbemorz.uivysowx(8)), (int)ToInt64(kqbemorz.uivysowx(16)), (int)ToInt64(kqbemorz.uivysowx(32)), (int)ToInt64(kqbemorz.uivysowx(40)), (int)ToInt64(kqbemorz.uivysowx(48)), (int)ToInt64(kqbemorz.uivysowx(56)));
        }

        /// <summary>
        /// Starts at the first day of the decoded year and month, then adds the third decoded
        /// number minus kqbemorz.uivysowx(1) days, which mirrors how WriteDayDate encodes the day.
        /// </summary>
        public DateTime ReadDayDate()
        {
            FillBuffer(kqbemorz.uivysowx(16));
            DateTime result = new DateTime((int)ToInt64(kqbemorz.uivysowx(0)), (int)ToInt64(kqbemorz.uivysowx(8)), kqbemorz.uivysowx(1), kqbemorz.uivysowx(0), kqbemorz.uivysowx(0), kqbemorz.uivysowx(0));
            return result.AddDays(ToInt64(kqbemorz.uivysowx(32)) - kqbemorz.uivysowx(1));
        }

        public uint ReadUInt32()
        {
            FillBuffer(kqbemorz.uivysowx(4));
            return (uint)((this.buffer[kqbemorz.uivysowx(3)] << kqbemorz.uivysowx(24)) | ((this.buffer[kqbemorz.uivysowx(2)] << kqbemorz.uivysowx(16)) | ((this.buffer[kqbemorz.uivysowx(1)] << kqbemorz.uivysowx(8)) | this.buffer[kqbemorz.uivysowx(0)])));
        }

        /// <summary>
        /// The result is sized by bufferedCount but filled from the stream, after which the count
        /// is cleared; when nothing is staged it returns an empty array.
        /// </summary>
        public byte[] ReadRemainingBytes()
        {
            byte[] array = new byte[this.bufferedCount];
            if (this.bufferedCount > kqbemorz.uivysowx(0))
            {
                int num;
                for (int i = kqbemorz.uivysowx(0); i < this.bufferedCount; i += num)
                {
                    num = this.stream.Read(array, i, this.bufferedCount - i);
                    if (num == 0)
                    {
                        ThrowEndOfStream();
                    }
                }
                this.bufferedCount = kqbemorz.uivysowx(0);
            }
            return array;
        }

        private void FillBuffer(int count)
        {
            ReadIntoBuffer(0, kqbemorz.uivysowx(0), count);
        }

        /// <summary>
        /// Combines eight buffer bytes starting at offset; every index it touches must lie inside
        /// buffer, or IndexOutOfRangeException is thrown.
        /// </summary>
        private long ToInt64(int offset)
        {
            return (long)(((ulong)this.buffer[offset + kqbemorz.uivysowx(7)] << kqbemorz.uivysowx(56)) | (((ulong)this.buffer[offset + kqbemorz.uivysowx(6)] << kqbemorz.uivysowx(48)) | (((ulong)this.buffer[offset + kqbemorz.uivysowx(5)] << kqbemorz.uivysowx(40)) | (((ulong)this.buffer[offset + kqbemorz.uivysowx(4)] << kqbemorz.uivysowx(32)) | (((ulong)this.buffer[offset + kqbemorz.uivysowx(3)] << kqbemorz.uivysowx(24)) | (((ulong)this.buffer[offset + kqbemorz.uivysowx(2)] << kqbemorz.uivysowx(16)) | ((ulong)this.buffer[offset + kqbemorz.uivysowx(1)] << kqbemorz.uivysowx(8))))))) | this.buffer[offset + kqbemorz.uivysowx(0)]);
        }

        /// <summary>
        /// When nothing is staged, it refills the whole buffer from the stream. If that read
        /// returns exactly count bytes, it returns immediately. A read of zero bytes throws end of
        /// stream. Otherwise it copies up to count staged bytes from sourceOffset to targetOffset,
        /// lowers bufferedCount by the number copied and returns that number.
        /// </summary>
        private int ReadIntoBuffer(int sourceOffset, int targetOffset, int count)
        {
            int num = count;
            if (this.bufferedCount <= kqbemorz.uivysowx(0))
            {
                // Stream.Read may return fewer bytes than buffer.Length; only an exact match with
                // count takes the early return.
                this.bufferedCount = this.stream.Read(this.buffer, sourceOffset, this.buffer.Length);
                if (this.bufferedCount == count)
                {
                    return this.bufferedCount;
                }
                if (this.bufferedCount == kqbemorz.uivysowx(0))
                {
                    ThrowEndOfStream();
                }
            }
            if (this.bufferedCount < count)
            {
                num = this.bufferedCount;
            }
            for (int i = kqbemorz.uivysowx(0); i < num; i++)
            {
                this.buffer[targetOffset + i] = this.buffer[sourceOffset + i];
            }
            this.bufferedCount -= num;
            return num;
        }
    }
}
