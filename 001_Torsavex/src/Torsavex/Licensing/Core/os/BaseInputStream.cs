using System;
using System.IO;

namespace Torsavex.Licensing.core.os
{
    /// <summary>
    /// Base class for read-only, non-seekable input streams.
    /// </summary>
    internal abstract class BaseInputStream : Stream
    {
        /// <summary>
        /// Only Close sets this, and CanRead reports it.
        /// </summary>
        private bool closed = false;

        /// <summary>
        /// True until the stream is closed.
        /// </summary>
        public sealed override bool CanRead
        {
            get { return !closed; }
        }

        // can not seek
        public sealed override bool CanSeek
        {
            get { return false; }
        }

        // can't write
        public sealed override bool CanWrite
        {
            get { return false; }
        }

        /// <summary>
        /// Subclasses override Close to release their sources and must call this. The base Close
        /// disposes the stream.
        /// </summary>
        public override void Close()
        {
            closed = true;
            base.Close();
        }

        // nothing to flush
        public sealed override void Flush()
        {
        }

        /// <summary>
        /// The stream is forward-only. Callers read until the end instead of asking for a length or
        /// position.
        /// </summary>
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
        /// Reads all bytes either until the requested count was copied to buffer or the
        /// underlying stream is empty.
        /// </summary>
        /// <param name="buffer">target buffer</param>
        /// <param name="offset">start value in the buffer</param>
        /// <param name="count">amount of bytes to fill in</param>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Reading goes through ReadByte one byte at a time. Stream's default ReadByte calls
            // Read, so a subclass that overrides neither recurses without end.
            int position = offset;

            try
            {
                // A count of zero returns 0 without reading anything.
                var end = offset + count;
                while (position < end)
                {
                    var value = ReadByte();
                    if (value == -1)
                    {
                        break;
                    }
                    buffer[position++] = (byte)value;
                }
            }
            catch (IOException)
            {
                // The exception is only passed on when no byte has been read.
                if (position == offset)
                    throw;
            }

            // This is 0 only at end of stream or when count is zero.
            return position - offset;
        }

        /// <summary>
        /// These operations throw to match CanSeek and CanWrite being false.
        /// </summary>
        public sealed override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public sealed override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public sealed override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
