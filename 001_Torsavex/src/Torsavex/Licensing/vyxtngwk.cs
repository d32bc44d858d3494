/*
 * Base for forward-only, read-only streams: subclasses supply ReadByte, and this class builds Read
 * on top of it and makes seeking, writing, length and position unsupported. After Close, CanRead
 * reports false.
 */
using System;
using System.IO;

namespace Torsavex.Licensing
{
    /// <summary>A stream for reading from a source.</summary>
    internal abstract class vyxtngwk : Stream
    {
        /// <summary>
        /// Set only by Close and never cleared, so a closed stream stays unreadable.
        /// </summary>
        private bool isClosed;

        public sealed override bool CanRead
        {
            get { return !this.isClosed; }
        }
        public sealed override bool CanSeek
        {
            get { return false; }
        }
        public sealed override bool CanWrite
        {
            get { return false; }
        }

        /// <summary>
        /// Overrides of Close must call this base method, or CanRead stays true.
        /// </summary>
        public override void Close()
        {
            this.isClosed = true;
            base.Close();
        }

        public sealed override void Flush()
        {
        }

        public sealed override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public sealed override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Read is built on ReadByte, and the base Stream.ReadByte calls Read, so a subclass must
        /// override ReadByte. Reading stops at aCount bytes or at the first -1, and returns the
        /// number of bytes stored.
        /// </summary>
        public override int Read(byte[] aBuffer, int aOffset, int aCount)
        {
            int iOffset = aOffset;
            try
            {
                int end = aOffset + aCount;
                while (iOffset < end)
                {
                    int iByte = this.ReadByte();
                    if (iByte < 0)
                        break;

                    aBuffer[iOffset++] = (byte)iByte;
                }
            }
            catch (IOException)
            {
                // An IOException before the first byte is rethrown; after at least one byte it is
                // swallowed and the partial count returned. Example: aOffset 10, aCount 5, three
                // bytes and then an error returns 3.
                if (iOffset == aOffset)
                    throw;
            }

            return iOffset - aOffset;
        }

        public sealed override long Seek(long aOffset, SeekOrigin aOrigin)
        {
            throw new NotSupportedException();
        }

        public sealed override void SetLength(long aLength)
        {
            throw new NotSupportedException();
        }

        public sealed override void Write(byte[] aBuffer, int aOffset, int aCount)
        {
            throw new NotSupportedException();
        }
    }
}
