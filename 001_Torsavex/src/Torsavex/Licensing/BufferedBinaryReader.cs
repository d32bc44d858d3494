using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides reading for a <see cref="Stream"/>.
    /// </summary>
    internal sealed class BufferedBinaryReader : IDisposable
    {
        // Member data
        private Stream _BaseStream;
        private Encoding _Encoding;
        private bool _LeaveOpen;
        private byte[] _Buffer;
        private int _BitOffset;

        /// <summary>
        /// Exposes the underlying stream. Reading from it directly bypasses the buffer and the bit
        /// offset.
        /// </summary>
        public Stream BaseStream => _BaseStream;

        /// <summary>
        /// Initializes a new instance of the <see cref="BufferedBinaryReader"/> class.
        /// </summary>
        /// <param name="baseStream">The underlying stream.</param>
        public BufferedBinaryReader(Stream baseStream) : this(baseStream, Encoding.UTF8, false) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BufferedBinaryReader"/> class.
        /// </summary>
        /// <param name="baseStream">The underlying stream.</param>
        /// <param name="encoding">The encoding to use with this class.</param>
        public BufferedBinaryReader(Stream baseStream, Encoding encoding, bool leaveOpen)
        {
            // Check for null references
            if (baseStream == null) throw new ArgumentNullException("baseStream");
            // Both arguments are required. The single-argument constructor uses UTF-8 and closes
            // the stream when the reader is disposed.
            if (encoding == null) throw new ArgumentNullException("encoding");
            
            _BaseStream = baseStream;
            _Encoding = encoding;
            _LeaveOpen = leaveOpen;
            // Eight bytes of scratch space, enough for a 64-bit value.
            _Buffer = new byte[8];
        }

        /// <summary>
        /// Releases the underlying stream unless it is to be left open.
        /// </summary>
        /// <param name="disposing">True when called from <see cref="Dispose()"/>.</param>
        protected void Dispose(bool disposing)
        {
            // The stream is disposed only when the reader owns it, that is, when leaveOpen is
            // false.
            if (disposing && !_LeaveOpen)
                _BaseStream.Dispose();
        }

        /// <summary>
        /// Releases the resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Signals that the end of the stream was reached.
        /// </summary>
        internal static void ThrowEndOfStream()
        {
            // This always throws. It never returns normally.
            throw new EndOfStreamException();
        }

        /// <summary>
        /// Resets the bit offset within the current byte.
        /// </summary>
        internal void ResetBitOffset()
        {
            // Sets the next bit read back to the start of a byte.
            _BitOffset = 0;
        }
    }
}
