using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Writes the compact binary license format that BinaryLicenseReader reads back. Each Write
    /// overload must pair with the reader method of the same shape, in the same order.
    /// </summary>
    internal sealed class BinaryLicenseWriter : IDisposable
    {
        private Stream m_output;
        private Encoding m_encoding;
        private bool m_leaveOpen;
        private byte[] m_buffer;
        private int m_pending;

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryLicenseWriter"/> class.
        /// </summary>
        /// <param name="input">The stream to be written.</param>
        public BinaryLicenseWriter(Stream input)
            : this(input, Encoding.UTF8, EncryptedIntegers.Get(1) != 0)
        {
            // NOP
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryLicenseWriter"/> class.
        /// </summary>
        /// <param name="input">The stream to be written.</param>
        /// <param name="encoding">The character encoding to use.</param>
        /// <param name="leaveOpen"><c>true</c> to leave the stream open after disposing; otherwise <c>false</c>.</param>
        public BinaryLicenseWriter(Stream input, Encoding encoding, bool leaveOpen)
        {
            // Arguments are checked before any field is set, as in the reader.
            if (input == null)
                throw new ArgumentNullException(EncryptedStrings.Get(42743));

            if (encoding == null)
                throw new ArgumentNullException(EncryptedStrings.Get(48134));

            m_output = input;
            m_encoding = encoding;
            m_leaveOpen = leaveOpen;
            // The buffer size must equal the reader's, since both come from
            // EncryptedIntegers.Get(5).
            m_buffer = new byte[EncryptedIntegers.Get(5)];
        }

        /// <summary>
        /// Releases all resources used by this <see cref="BinaryLicenseWriter"/> object and used together with the underlying stream.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            object[] a = new object[] { disposing };
            CodeVirtualizer.Execute(
                4648527,
                null,
                this,
                a);
        }

        /// <summary>
        /// Releases all resources used by this <see cref="BinaryLicenseWriter"/> object and used together with the underlying stream.
        /// </summary>
        public void Dispose()
        {
            CodeVirtualizer.Execute(
                4640227,
                null,
                this,
                null);
        }

        /// <summary>
        /// Writes any pending data to the stream.
        /// </summary>
        public void Flush()
        {
            // Call this before disposing or reading the stream, so data still pending is written
            // out.
            CodeVirtualizer.Execute(
                4641680,
                null,
                this,
                null);
        }

        /// <summary>
        /// Writes a <see cref="bool"/> value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Write(bool value)
        {
            object[] a = new object[] { value };
            CodeVirtualizer.Execute(
                4641651,
                null,
                this,
                a);
        }

        /// <summary>
        /// Writes a <see cref="long"/> value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="size">The size of integer.</param>
        public void Write(long value, int size)
        {
            // Both value and size are boxed into the argument array in this order; swapping them
            // would change the meaning.
            object[] a = new object[] { value, size };
            CodeVirtualizer.Execute(
                4641021,
                null,
                this,
                a);
        }

        /// <summary>
        /// Writes a <see cref="byte"/> value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Write(byte value)
        {
            object[] a = new object[] { value };
            CodeVirtualizer.Execute(
                4641193,
                null,
                this,
                a);
        }

        /// <summary>
        /// Writes a <see cref="byte"/> array.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Write(byte[] value)
        {
            object[] a = new object[] { value };
            CodeVirtualizer.Execute(
                4642788,
                null,
                this,
                a);
        }

        /// <summary>
        /// Writes a <see cref="short"/> value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Write(short value)
        {
            object[] a = new object[] { value };
            CodeVirtualizer.Execute(
                4641835,
                null,
                this,
                a);
        }

        /// <summary>
        /// Writes a <see cref="int"/> value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Write(int value)
        {
            object[] a = new object[] { value };
            CodeVirtualizer.Execute(
                4643381,
                null,
                this,
                a);
        }

        /// <summary>
        /// Writes a <see cref="long"/> value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Write(long value)
        {
            object[] a = new object[] { value };
            CodeVirtualizer.Execute(
                4643126,
                null,
                this,
                a);
        }

        /// <summary>
        /// Writes a <see cref="string"/> value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Write(string value)
        {
            object[] a = new object[] { value };
            CodeVirtualizer.Execute(
                4644714,
                null,
                this,
                a);
        }

        /// <summary>
        /// Writes a <see cref="uint"/> value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Write(uint value)
        {
            object[] a = new object[] { value };
            CodeVirtualizer.Execute(
                4645531,
                null,
                this,
                a);
        }

        /// <summary>
        /// Encrypts and writes a <see cref="byte"/> array.
        /// </summary>
        /// <param name="value">The value to encrypt and write.</param>
        public void WriteEncrypted(byte[] value)
        {
            // The reader pairs this with ReadEncryptedTime, which returns bytes, not a DateTime.
            object[] a = new object[] { value };
            CodeVirtualizer.Execute(
                4645686,
                null,
                this,
                a);
        }

        /// <summary>
        /// Writes a <see cref="System.DateTime"/> value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Write(DateTime value)
        {
            object[] a = new object[] { value };
            CodeVirtualizer.Execute(
                4645139,
                null,
                this,
                a);
        }

        /// <summary>
        /// Writes a date.
        /// </summary>
        /// <param name="value">The value.</param>
        public void WriteDate(DateTime value)
        {
            object[] a = new object[] { value };
            CodeVirtualizer.Execute(
                4646456,
                null,
                this,
                a);
        }

        /// <summary>
        /// Writes a time.
        /// </summary>
        /// <param name="value">The value.</param>
        public void WriteTime(DateTime value)
        {
            object[] a = new object[] { value };
            CodeVirtualizer.Execute(
                4646676,
                null,
                this,
                a);
        }

        /// <summary>
        /// Writes a <see cref="long"/> value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="size">The size of integer.</param>
        private void Write7Bit(long value, int size)
        {
            // Private helper behind the sized writes. Its size must match the reader's
            // Read7BitEncodedInt size.
            object[] a = new object[] { value, size };
            CodeVirtualizer.Execute(
                4647734,
                null,
                this,
                a);
        }
    }
}
