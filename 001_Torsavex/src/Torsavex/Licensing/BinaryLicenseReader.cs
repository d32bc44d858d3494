using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Reads the compact binary license format written by BinaryLicenseWriter. Read and write calls
    /// must appear in the same order and use the same sizes as the matching writer calls.
    /// </summary>
    internal sealed class BinaryLicenseReader : IDisposable
    {
        private Stream m_output;
        private Encoding m_encoding;
        private bool m_leaveOpen;
        private byte[] m_buffer;
        private int m_pending;

        /// <summary>
        /// Returns the underlying stream.
        /// </summary>
        /// <value>
        /// The underlying stream.
        /// </value>
        public Stream BaseStream
        {
            get
            {
                return (Stream)CodeVirtualizer.Execute(
                    4602593,
                    null,
                    this,
                    null);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryLicenseReader"/> class.
        /// </summary>
        /// <param name="input">The stream to be read.</param>
        public BinaryLicenseReader(Stream input)
            : this(input, Encoding.UTF8, EncryptedIntegers.Get(1) != 0)
        {
            // NOP
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryLicenseReader"/> class.
        /// </summary>
        /// <param name="input">The stream to be read.</param>
        /// <param name="encoding">The character encoding to use.</param>
        /// <param name="leaveOpen"><c>true</c> to leave the stream open after disposing; otherwise <c>false</c>.</param>
        public BinaryLicenseReader(Stream input, Encoding encoding, bool leaveOpen)
        {
            // Both arguments are checked before any field is assigned, so a failed call leaves no
            // partly built reader.
            if (input == null)
                throw new ArgumentNullException(EncryptedStrings.Get(42408));

            if (encoding == null)
                throw new ArgumentNullException(EncryptedStrings.Get(42357));

            m_output = input;
            m_encoding = encoding;
            m_leaveOpen = leaveOpen;
            // The buffer length comes from EncryptedIntegers.Get(5) and is fixed for the life of
            // the reader.
            m_buffer = new byte[EncryptedIntegers.Get(5)];
        }

        /// <summary>
        /// Releases all resources used by this <see cref="BinaryLicenseReader"/> object and used together with the underlying stream.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            object[] a = new object[] { disposing };
            CodeVirtualizer.Execute(
                4595698,
                null,
                this,
                a);
        }

        /// <summary>
        /// Releases all resources used by this <see cref="BinaryLicenseReader"/> object and used together with the underlying stream.
        /// </summary>
        public void Dispose()
        {
            CodeVirtualizer.Execute(
                4648794,
                null,
                this,
                null);
        }

        /// <summary>
        /// Throws an <see cref="EndOfStreamException"/>.
        /// </summary>
        internal static void ThrowEndOfStreamException()
        {
            // Always throws, so code after a call to this method is never reached.
            throw new EndOfStreamException(EncryptedStrings.Get(42258));
        }

        /// <summary>
        /// Clears pending data.
        /// </summary>
        internal void ClearPendingData()
        {
            // Resets m_pending to EncryptedIntegers.Get(1), not necessarily zero.
            m_pending = EncryptedIntegers.Get(1);
        }

        /// <summary>
        /// Determines if the <see cref="BaseStream"/> has reached the end.
        /// </summary>
        public bool IsEndOfStream()
        {
            return (bool)CodeVirtualizer.Execute(
                4649640,
                null,
                this,
                null);
        }

        /// <summary>
        /// Reads a <see cref="long"/> value.
        /// </summary>
        /// <param name="size">The size.</param>
        public long ReadLong(int size)
        {
            object[] a = new object[] { size };
            // The size is passed boxed, so a size outside what the format allows is handled only
            // inside the call.
            return (long)CodeVirtualizer.Execute(
                4649841,
                null,
                this,
                a);
        }

        /// <summary>
        /// Reads a <see cref="byte"/> value.
        /// </summary>
        public byte ReadByte()
        {
            return (byte)CodeVirtualizer.Execute(
                4649467,
                null,
                this,
                null);
        }

        /// <summary>
        /// Reads a <see cref="byte"/> array.
        /// </summary>
        /// <param name="length">The length.</param>
        public byte[] ReadBytes(int length)
        {
            object[] a = new object[] { length };
            return (byte[])CodeVirtualizer.Execute(
                4650914,
                null,
                this,
                a);
        }

        /// <summary>
        /// Reads a <see cref="int"/> value.
        /// </summary>
        public int ReadInt()
        {
            return (int)CodeVirtualizer.Execute(
                4650368,
                null,
                this,
                null);
        }

        /// <summary>
        /// Reads a <see cref="long"/> value.
        /// </summary>
        public long ReadLong()
        {
            return (long)CodeVirtualizer.Execute(
                4651838,
                null,
                this,
                null);
        }

        /// <summary>
        /// Reads a <see cref="ushort"/> value.
        /// </summary>
        public ushort ReadShort()
        {
            return (ushort)CodeVirtualizer.Execute(
                4648421,
                null,
                this,
                null);
        }

        /// <summary>
        /// Reads a <see cref="string"/> value.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public string ReadString()
        {
            return (string)CodeVirtualizer.Execute(
                4651423,
                null,
                this,
                null);
        }

        /// <summary>
        /// Reads a <see cref="System.DateTime"/> value.
        /// </summary>
        public DateTime ReadDateTime()
        {
            return (DateTime)CodeVirtualizer.Execute(
                4588188,
                null,
                this,
                null);
        }

        /// <summary>
        /// Reads a <see cref="System.DateTime"/> value.
        /// </summary>
        public DateTime ReadDate()
        {
            return (DateTime)CodeVirtualizer.Execute(
                4588338,
                null,
                this,
                null);
        }

        /// <summary>
        /// Reads a <see cref="System.DateTime"/> value.
        /// </summary>
        public DateTime ReadTime()
        {
            return (DateTime)CodeVirtualizer.Execute(
                4587563,
                null,
                this,
                null);
        }

        /// <summary>
        /// Reads a 32-bit unsigned integer value.
        /// </summary>
        public uint ReadUInt32()
        {
            return (uint)CodeVirtualizer.Execute(
                4589090,
                null,
                this,
                null);
        }

        /// <summary>
        /// Reads a <see cref="byte"/> array.
        /// </summary>
        public byte[] ReadEncryptedTime()
        {
            return (byte[])CodeVirtualizer.Execute(
                4588730,
                null,
                this,
                null);
        }

        /// <summary>
        /// Fills the <see cref="m_buffer"/> with data.
        /// </summary>
        /// <param name="size">The size.</param>
        private void FillBuffer(int size)
        {
            object[] a = new object[] { size };
            CodeVirtualizer.Execute(
                4588829,
                null,
                this,
                a);
        }

        /// <summary>
        /// Combines filling the buffer with converting it, returning the value as a long for any
        /// size.
        /// </summary>
        private long FillBufferAndConvert(int size)
        {
            object[] a = new object[] { size };
            return (long)CodeVirtualizer.Execute(
                4652146,
                null,
                this,
                a);
        }

        /// <summary>
        /// Takes the size together with a first and last bit, so the bit range used depends on the
        /// caller.
        /// </summary>
        private int Read7BitEncodedInt(int size, int firstBit, int lastBit)
        {
            object[] a = new object[] { size, firstBit, lastBit };
            return (int)CodeVirtualizer.Execute(
                4590557,
                null,
                this,
                a);
        }
    }
}
