using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides writing for a <see cref="Stream"/>.
    /// </summary>
    internal sealed class BufferedBinaryWriter : IDisposable
    {
        // Member data
        private Stream _BaseStream;
        private Encoding _Encoding;
        private bool _LeaveOpen;
        private byte[] _Buffer;
        private int _BitOffset;

        /// <summary>
        /// Initializes a new instance of the <see cref="BufferedBinaryWriter"/> class.
        /// </summary>
        /// <param name="baseStream">The underlying stream.</param>
        public BufferedBinaryWriter(Stream baseStream) : this(baseStream, Encoding.UTF8, false) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BufferedBinaryWriter"/> class.
        /// </summary>
        /// <param name="baseStream">The underlying stream.</param>
        /// <param name="encoding">The encoding to use with this class.</param>
        public BufferedBinaryWriter(Stream baseStream, Encoding encoding, bool leaveOpen)
        {
            // Both arguments are required. The single-argument constructor uses UTF-8 and disposes
            // the stream along with the writer.
            if (baseStream == null) throw new ArgumentNullException(nameof(baseStream));
            if (encoding == null) throw new ArgumentNullException(nameof(encoding));

            _BaseStream = baseStream;
            _Encoding = encoding;
            _LeaveOpen = leaveOpen;
            // Eight bytes of scratch space, enough for the widest primitive, a 64-bit value.
            _Buffer = new byte[8];
        }

        /// <summary>
        /// Releases the underlying stream unless it is to be left open.
        /// </summary>
        /// <param name="disposing">True when called from <see cref="Dispose()"/>.</param>
        protected void Dispose(bool disposing)
        {
            // The stream is closed only when the writer owns it. Calling this more than once
            // disposes the stream again.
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
    }
}
