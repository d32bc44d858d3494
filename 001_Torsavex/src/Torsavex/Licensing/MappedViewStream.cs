/*
 * Exposes a ktxxmqwh view as a seekable Stream. Byte reads and writes, structure reads and writes,
 * flushes and seeks all go to the view, while the stream keeps its own position. The constructor
 * copies the view's spqpgnch value as both the current and the start position, and takes read and
 * write permission from bits 4 and 2 of spqpgncf. Seek never lets the position fall below that
 * start. Every public member except CanSeek, CanRead, CanWrite and the Position getter calls
 * EnsureOpen first, so after Dispose those members throw ObjectDisposedException.
 */
namespace Torsavex.Licensing
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    internal sealed class MappedViewStream : Stream
    {
        /// <summary>
        /// Owned by this stream: Dispose disposes it and sets it to null, and SetLength swaps it
        /// for a new instance.
        /// </summary>
        private ktxxmqwh view;
        /// <summary>
        /// Absolute offset into the view, not relative to startPosition. Read and Write advance
        /// only this field, while Seek and the Position setter also store the new value into
        /// view.spqpgnch.
        /// </summary>
        private long position;
        /// <summary>
        /// Lower bound for every Seek origin, fixed at construction; SetLength does not reset it.
        /// </summary>
        private long startPosition;
        private bool isOpen;
        private bool canRead;
        private bool canWrite;

        public MappedViewStream(ktxxmqwh view)
        {
            // Must run before Initialize, which reads members of view straight away.
            if ((view == null ? 0 : 1) == 0)
            {
                throw new ArgumentNullException(ktxxmrfd.yrebargx("", 61356));
            }
            this.Initialize(view);
        }

        public override long Length
        {
            get
            {
                this.EnsureOpen();
                // Same value that bounds ReadStructure, WriteStructure and Seek from End.
                return this.view.spqpgnci;
            }
        }

        public override bool CanSeek => this.isOpen;

        public override void Flush()
        {
            this.EnsureOpen();
            this.view.ajjujtwv();
        }

        /// <summary>
        /// Marshals a T from the view at an absolute offset, through a temporary unmanaged buffer
        /// that the finally block frees. This stream's position does not change. Returns the
        /// marshalled size in bytes.
        /// </summary>
        public int ReadStructure<T>(long offset, out T structure) where T : struct
        {
            this.EnsureOpen();
            if ((offset >= 0L ? 0 : 1) == 0)
            {
                int size = Marshal.SizeOf(typeof(T));
                // The bytes left after offset must hold the whole structure: with length 16 and an
                // 8-byte T, offset 8 passes, but offset 9 leaves 7 bytes and throws.
                if (this.view.spqpgnci - offset >= size)
                {
                    IntPtr buffer = Marshal.AllocHGlobal(size);
                    try
                    {
                        this.view.ajjujtwu(offset, buffer, size);
                        structure = (T)Marshal.PtrToStructure(buffer, typeof(T));
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(buffer);
                    }
                    return size;
                }
                // Reached when the structure would run past the end; the throw below handles
                // negative offsets.
                throw new ArgumentOutOfRangeException(ktxxmrfd.yrebargx("", 57557));
            }
            throw new ArgumentOutOfRangeException(ktxxmrfd.yrebargx("", 58741));
        }

        /// <summary>
        /// Mirrors ReadStructure, but first refuses views without write permission (bit 2). It then
        /// marshals the value into a temporary buffer and passes that buffer to the view at the
        /// absolute offset.
        /// </summary>
        public void WriteStructure<T>(long offset, ref T structure) where T : struct
        {
            this.EnsureOpen();
            if ((!this.canWrite ? 0 : 1) == 0)
            {
                throw new ArgumentException(ktxxmrfd.yrebargx("", 58507));
            }
            if ((offset >= 0L ? 0 : 1) == 0)
            {
                int size = Marshal.SizeOf(typeof(T));
                if (this.view.spqpgnci - offset >= size)
                {
                    IntPtr buffer = Marshal.AllocHGlobal(size);
                    try
                    {
                        // false is right here because the freshly allocated buffer holds no
                        // earlier structure whose contents would need releasing.
                        Marshal.StructureToPtr(structure, buffer, false);
                        this.view.ajjujtws(offset, buffer, size);
                        // Returning inside try still runs the finally, so the buffer is freed on
                        // success as well.
                        return;
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(buffer);
                    }
                }
                throw new ArgumentOutOfRangeException(ktxxmrfd.yrebargx("", 57803));
            }
            throw new ArgumentOutOfRangeException(ktxxmrfd.yrebargx("", 58535));
        }

        private void EnsureOpen()
        {
            if ((!this.isOpen ? 0 : 1) == 0)
            {
                throw new ObjectDisposedException(ktxxmrfd.yrebargx("", 63437));
            }
        }

        /// <summary>
        /// Shared by all three Seek origins so that each of them raises the same IOException.
        /// </summary>
        private static void ThrowSeekBeforeBegin()
        {
            throw new IOException(ktxxmrfd.yrebargx("", 59917));
        }

        private void Initialize(ktxxmqwh view)
        {
            this.view = view;
            this.isOpen = true;
            // Example: a spqpgncf value of 6 sets both bits and gives read and write access, 2
            // gives write only, and 0 gives neither.
            this.canRead = (view.spqpgncf & 4) != 0;
            this.canWrite = (view.spqpgncf & 2) != 0;
            // Seek from Begin counts from this starting value, not from zero.
            this.position = this.view.spqpgnch;
            this.startPosition = this.position;
        }

        /// <summary>
        /// Advances position by the count the view reports, which may be smaller than the count
        /// requested.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            this.EnsureOpen();
            if (buffer != null)
            {
                if ((offset >= 0 ? 0 : 1) == 0)
                {
                    // Example: a 10-byte buffer with offset 4 allows a count of 0 to 6. A negative
                    // or larger count falls through to the final throw.
                    if (count >= 0 && (buffer.Length - offset >= count ? 0 : 1) == 0)
                    {
                        int read = this.view.ajjujtwt(this.position, buffer, offset, count);
                        this.position += read;
                        return read;
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException(ktxxmrfd.yrebargx("", 61718));
                }
            }
            else
            {
                throw new ArgumentNullException(ktxxmrfd.yrebargx("", 60967));
            }
            throw new ArgumentOutOfRangeException(ktxxmrfd.yrebargx("", 61529));
        }

        /// <summary>
        /// Checks write permission before any argument. Position then advances by the full count,
        /// because the view call returns no byte count.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            this.EnsureOpen();
            if ((!this.canWrite ? 0 : 1) == 0)
            {
                throw new ArgumentException(ktxxmrfd.yrebargx("", 60651));
            }
            if (buffer != null)
            {
                if ((offset >= 0 ? 0 : 1) == 0)
                {
                    if (count >= 0 && (buffer.Length - offset >= count ? 0 : 1) == 0)
                    {
                        this.view.ajjujtwr(this.position, buffer, offset, count);
                        this.position += count;
                        return;
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException(ktxxmrfd.yrebargx("", 61930));
                }
            }
            else
            {
                throw new ArgumentNullException(ktxxmrfd.yrebargx("", 61658));
            }
            throw new ArgumentOutOfRangeException(ktxxmrfd.yrebargx("", 58634));
        }

        public override long Position
        {
            get
            {
                // Skips EnsureOpen, so it still answers after Dispose.
                return this.position;
            }
            set
            {
                this.EnsureOpen();
                if ((value >= 0L ? 0 : 1) == 0)
                {
                    // Written to the view first and read back, so position takes whatever the view
                    // keeps. Unlike Seek, this only rejects negative values, not values below
                    // startPosition.
                    this.view.spqpgnch = value;
                    this.position = this.view.spqpgnch;
                    return;
                }
                throw new ArgumentOutOfRangeException(ktxxmrfd.yrebargx("", 62348));
            }
        }

        public override bool CanRead
        {
            get
            {
                // Once closed, this reports false whatever the permission bit says.
                int closed;
                if (this.isOpen)
                {
                    closed = 0;
                }
                else
                {
                    closed = 1;
                }
                return (closed == 0) && this.canRead;
            }
        }

        public override bool CanWrite
        {
            get
            {
                int closed;
                if (this.isOpen)
                {
                    closed = 0;
                }
                else
                {
                    closed = 1;
                }
                return (closed == 0) && this.canWrite;
            }
        }

        /// <summary>
        /// Begin counts from startPosition, Current from position and End from view.spqpgnci. Each
        /// origin throws IOException if the result would fall below startPosition. Example: with
        /// start 100 and position 150, Seek(-60, Current) would give 90 and throws, while Seek(-40,
        /// Current) gives 110.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            this.EnsureOpen();
            long newPosition = 0L;
            switch (origin)
            {
            case SeekOrigin.Begin:
                if (offset < 0L)
                {
                    ThrowSeekBeforeBegin();
                }
                newPosition = this.startPosition + offset;
                break;
            case SeekOrigin.Current:
                if (offset + this.position < this.startPosition)
                {
                    ThrowSeekBeforeBegin();
                }
                newPosition = this.position + offset;
                break;
            case SeekOrigin.End:
                if (this.view.spqpgnci + offset < this.startPosition)
                {
                    ThrowSeekBeforeBegin();
                }
                newPosition = this.view.spqpgnci + offset;
                break;
            default:
                throw new ArgumentException(ktxxmrfd.yrebargx("", 58672));
            }
            // Only the lower bound is checked, so positions past the end are accepted here.
            this.view.spqpgnch = newPosition;
            this.position = newPosition;
            return newPosition;
        }

        /// <summary>
        /// Saves spqpgncg and forces it to true before disposing the old view. After resizing, it
        /// passes the saved value and the same FileStream to the new view's constructor. The
        /// FileStream must still be usable after the old view's Dispose for file.SetLength to run.
        /// Position and startPosition keep their values.
        /// </summary>
        public override void SetLength(long value)
        {
            this.EnsureOpen();
            bool leaveOpen = this.view.spqpgncg;
            this.view.spqpgncg = true;
            FileStream file = this.view.spqpgnce;
            this.view.Dispose();
            file.SetLength(value);
            this.view = new ktxxmqwh(file, leaveOpen);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Cleared first, so every EnsureOpen call fails from here on, even if view.Dispose
                // throws.
                this.isOpen = false;
                // The view is disposed only when disposing is true. The null check makes a second
                // Dispose skip it.
                if ((disposing == false ? 0 : (this.view != null ? 1 : 0)) != 0)
                {
                    this.view.Dispose();
                    this.view = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
