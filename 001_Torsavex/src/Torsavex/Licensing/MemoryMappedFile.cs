using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Torsavex.Licensing
{
    /// <summary>
    ///  Provides a seekable window into a memory-mapped file.
    ///  When this object is disposed, the view and the mapping are closed,
    ///  and the underlying stream too unless it is to be left open.
    /// </summary>
    internal sealed class MemoryMappedFile : IDisposable
    {
        private const int FileMapWrite = 2;
        private const int FileMapRead = 4;
        private const int PageReadOnly = 2;
        private const int PageReadWrite = 4;
        private const int ErrorFileNotFound = 2;
        private const int ErrorAccessDenied = 5;

        private long viewPosition;
        private int viewSize;
        private long fileSize;
        private int allocationGranularity;
        private IntPtr viewPointer;
        private FileStream fileStream;
        private string mappingName;
        private IntPtr mappingHandle;
        private int access;
        private bool leaveOpen;

        /// <summary>
        /// Stream from the opened file.
        /// </summary>
        public FileStream BackingFileStream
        {
            get { return fileStream; }
        }

        public int Access
        {
            get { return access; }
        }

        /// <summary>
        /// Set to true to keep the underlying stream open upon dispose
        /// </summary>
        public bool LeaveOpen
        {
            get { return leaveOpen; }
            set { leaveOpen = value; }
        }

        public long Position
        {
            get { return viewPosition; }

            set
            {
                if (value < 0 || value >= fileSize)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                if (viewPosition == value)
                {
                    return;
                }

                MapView(value, viewSize);
            }
        }

        public long Size
        {
            get { return fileSize; }
        }

        /// <summary>
        /// Creates a writable memory-mapped section with the given name and size.
        /// </summary>
        public static MemoryMappedFile OpenFile(string filename, long requestedSize)
        {
            return new MemoryMappedFile(filename, FileMapWrite, requestedSize);
        }

        public MemoryMappedFile(string filename, int requestedAccess, long requestedSize)
        {
            if (filename == null)
            {
                throw new ArgumentNullException("filename");
            }

            GetSystemInfo();
            CreateFileMapping(NullSafeFileHandle, requestedAccess, filename, requestedSize);
            MapView(0L, allocationGranularity);
        }

        /// <summary>
        /// Creates a new, file system-based memory mapped file from an existing
        /// FileStream.
        /// The existing FileStream's <see cref="FileStream.Close"/> method will be
        /// called when the new object is disposed, unless it is to be left open.
        /// </summary>
        /// <param name="stream">
        /// An existing file.
        /// </param>
        public MemoryMappedFile(FileStream stream, bool leaveOpen)
            : this(stream, null, leaveOpen)
        { }

        public MemoryMappedFile(FileStream stream, string name, bool leaveOpen)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            long length = stream.Length;

            if (length == 0L)
            {
                throw new ArgumentNullException("stream", "The length of the file is zero.");
            }

            int requestedAccess = FileMapRead;

            if (stream.CanWrite)
            {
                requestedAccess |= FileMapWrite;
            }

            fileStream = stream;

            LeaveOpen = leaveOpen;
            GetSystemInfo();
            CreateFileMapping(stream.SafeFileHandle, requestedAccess, name, fileStream.Length);
            MapView(stream.Position, allocationGranularity);
        }

        /// <summary>
        /// Reads the system allocation granularity.
        /// </summary>
        private void GetSystemInfo()
        {
            NativeMethods.SYSTEM_INFO info = default(NativeMethods.SYSTEM_INFO);
            NativeMethods.GetSystemInfo(ref info);
            allocationGranularity = info.dwAllocationGranularity;
        }

        /// <summary>
        /// Calls Dispose(false).
        /// </summary>
        ~MemoryMappedFile()
        {
            Dispose(false);
        }

        /// <summary>
        /// Write bytes from buffer into the opened file.
        /// </summary>
        public void WriteBytes(long position, byte[] source, int index, int byteCount)
        {
            // This will adjust the byteCount parameter
            // and return the offset within the view.
            int offset = EnsureWindowIncludesPosition(position, ref byteCount);

            WriteToView(offset, source, index, byteCount);
        }

        /// <summary>
        /// Writes a block of memory at position within the opened file.
        /// </summary>
        public void WriteBytes(long position, IntPtr source, int byteCount)
        {
            int offset = EnsureWindowIncludesPosition(position, ref byteCount);

            NativeMethods.CopyMemory(new IntPtr(viewPointer.ToInt64() + offset), source, (uint)byteCount);
        }

        /// <summary>
        /// Read bytes from the opened file and write them into buffer.
        /// </summary>
        public int TryReadBytes(long position, byte[] destination, int index, int byteCount)
        {
            int offset = EnsureWindowIncludesPosition(position, ref byteCount);

            return ReadFromView(offset, destination, index, byteCount);
        }

        /// <summary>
        /// Reads a block of memory at position within the opened file.
        /// </summary>
        public int TryReadBytes(long position, IntPtr target, int byteCount)
        {
            int offset = EnsureWindowIncludesPosition(position, ref byteCount);

            NativeMethods.CopyMemory(target, new IntPtr(viewPointer.ToInt64() + offset), (uint)byteCount);

            return byteCount;
        }

        /// <summary>
        /// Force all changes to the view to be written out.
        /// </summary>
        public void Flush()
        {
            FlushView();
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing && fileStream != null && !LeaveOpen)
            {
                fileStream.Close();
            }

            CloseMapping();
        }

        public void Dispose()
        {
            Dispose(true);

            // Prevent us from calling Dispose() again when GC'ing
            GC.SuppressFinalize(this);
        }

        #region Private members

        /// <summary>
        /// Returns an unopened SafeFileHandle.
        /// </summary>
        private static Microsoft.Win32.SafeHandles.SafeFileHandle NullSafeFileHandle
        {
            get { return new Microsoft.Win32.SafeHandles.SafeFileHandle(new IntPtr(-1), false); }
        }

        /// <summary>
        /// Write a bunch of bytes into the view.
        /// </summary>
        private void WriteToView(int setAside, byte[] source, int index, int byteCount)
        {
            Marshal.Copy(source, index, new IntPtr(viewPointer.ToInt64() + setAside), byteCount);
        }

        /// <summary>
        /// Read bytes from the view and write them into buffer.
        /// </summary>
        private int ReadFromView(int setAside, byte[] destination, int index, int byteCount)
        {
            Marshal.Copy(new IntPtr(viewPointer.ToInt64() + setAside), destination, index, byteCount);

            return byteCount;
        }

        /// <summary>
        /// Invokes CreateFileMapping and checks for errors.
        /// </summary>
        private void CreateFileMapping(
            Microsoft.Win32.SafeHandles.SafeFileHandle handle,
            int requestedAccess,
            string name,
            long fileLength)
        {
            int error;

            access = requestedAccess;
            mappingName = name ?? string.Empty;
            fileSize = fileLength;

            int protection = (requestedAccess & FileMapWrite) == FileMapWrite ? PageReadWrite : PageReadOnly;
            uint fileLengthHigh = (uint)(fileLength >> 32);
            uint fileLengthLow = (uint)(fileLength & 0xFFFFFFFFL);

            int retries = 10;
            int delay = 10;

            while (retries-- > 0)
            {
                // Create the memory-mapped file.
                mappingHandle = NativeMethods.CreateFileMapping(handle.DangerousGetHandle(),
                                                 IntPtr.Zero,
                                                 protection,
                                                 fileLengthHigh,
                                                 fileLengthLow,
                                                 name);

                if (mappingHandle != IntPtr.Zero)
                {
                    break;
                }

                error = Marshal.GetLastWin32Error();
                if (error != ErrorAccessDenied)
                {
                    throw new IOException(NativeMethods.GetMessage(error), NativeMethods.MakeHRFromErrorCode(error));
                }

                // Try to open the existing mapping
                mappingHandle = NativeMethods.OpenFileMapping(requestedAccess, false, name);

                if (mappingHandle != IntPtr.Zero)
                {
                    break;
                }

                error = Marshal.GetLastWin32Error();
                if (error != ErrorFileNotFound)
                {
                    throw new IOException(NativeMethods.GetMessage(error), NativeMethods.MakeHRFromErrorCode(error));
                }

                // In between these two calls to Create/OpenFileMapping the
                // handle may have gone away. Wait a bit and then try again
                Thread.Sleep(delay);
                delay *= 2;
            }

            if (mappingHandle == IntPtr.Zero)
            {
                throw new InvalidOperationException("Could not create file mapping.");
            }
        }

        /// <summary>
        /// Maps a view that begins at the allocation boundary below requestedPosition
        /// and holds requestedSize bytes past it, as far as the file allows.
        /// Returns the number of bytes available from requestedPosition.
        /// </summary>
        private int MapView(long requestedPosition, int requestedSize)
        {
            int error;

            if (requestedPosition > fileSize)
            {
                throw new ArgumentOutOfRangeException("requestedPosition");
            }

            if (requestedSize < 0)
            {
                throw new ArgumentOutOfRangeException("requestedSize");
            }

            if (mappingHandle == IntPtr.Zero)
            {
                throw new InvalidOperationException();
            }

            // unmap the outgoing view
            UnmapView();

            long windowOffset = GetWindowOffset(requestedPosition, allocationGranularity);
            int offset = (int)(requestedPosition - windowOffset);
            long available = fileSize - windowOffset;
            int calculatedSize = (int)GetWindowSize(requestedSize + offset, allocationGranularity);

            if (calculatedSize > available)
            {
                calculatedSize = (int)available;
                requestedSize = calculatedSize - offset;
            }

            uint offsetHigh = (uint)(windowOffset >> 32);
            uint offsetLow = (uint)(windowOffset & 0xFFFFFFFFL);

            // Map a view of the file at the appropriate offset
            viewPointer = NativeMethods.MapViewOfFile(mappingHandle,
                                           access,
                                           offsetHigh,
                                           offsetLow,
                                           new IntPtr(calculatedSize));

            if (viewPointer == IntPtr.Zero)
            {
                error = Marshal.GetLastWin32Error();

                throw new IOException(NativeMethods.GetMessage(error), NativeMethods.MakeHRFromErrorCode(error));
            }

            viewPosition = windowOffset;
            viewSize = calculatedSize;

            return requestedSize;
        }

        /// <summary>
        /// Unmaps the current view, if any.
        /// </summary>
        private void UnmapView()
        {
            if (viewPointer == IntPtr.Zero)
            {
                return;
            }

            if (!NativeMethods.UnmapViewOfFile(viewPointer))
            {
                int error = Marshal.GetLastWin32Error();
                throw new IOException(NativeMethods.GetMessage(error), NativeMethods.MakeHRFromErrorCode(error));
            }

            viewPointer = IntPtr.Zero;
            viewPosition = 0L;
            viewSize = 0;
        }

        /// <summary>
        /// Writes all changes of the view out to the file.
        /// </summary>
        private void FlushView()
        {
            if (!NativeMethods.FlushViewOfFile(viewPointer, new IntPtr(0)))
            {
                int error = Marshal.GetLastWin32Error();
                throw new IOException(NativeMethods.GetMessage(error), NativeMethods.MakeHRFromErrorCode(error));
            }
        }

        /// <summary>
        /// Unmaps the view and closes the mapping handle.
        /// </summary>
        private void CloseMapping()
        {
            UnmapView();

            if (mappingHandle == IntPtr.Zero)
            {
                return;
            }

            if (!NativeMethods.CloseHandle(mappingHandle))
            {
                int error = Marshal.GetLastWin32Error();
                throw new IOException(NativeMethods.GetMessage(error), NativeMethods.MakeHRFromErrorCode(error));
            }

            mappingHandle = IntPtr.Zero;
        }

        /// <summary>
        /// Remaps the view if it doesn't include the given range,
        /// and returns the position adjusted to the start of the view.
        /// </summary>
        /// <returns> The given position adjusted to the start of the view.
        /// </returns>
        private int EnsureWindowIncludesPosition(long position, ref int byteCount)
        {
            if (position < viewPosition || position + byteCount > viewPosition + viewSize)
            {
                byteCount = MapView(position, byteCount);
            }

            return (int)(position - viewPosition);
        }

        /// <summary>
        /// Calculates the offset into the file where the window should start.
        ///
        /// The offset must be a multiple of the system allocation granularity.
        /// </summary>
        private long GetWindowOffset(long position, int granularity)
        {
            return position & ~(granularity - 1);
        }

        /// <summary>
        /// Rounds the view size up to a multiple of the system allocation granularity.
        /// </summary>
        private long GetWindowSize(long size, int granularity)
        {
            return (size + granularity - 1L) & ~(granularity - 1);
        }

        #endregion Private members
    }
}
