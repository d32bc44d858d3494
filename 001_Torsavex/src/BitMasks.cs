/*
 * Wraps a Win32 file mapping, backed either by the page file or by an open FileStream, and reads
 * and writes it through a single movable view. The constructors record the allocation granularity,
 * create or open the mapping, and map a first view. Each Read and Write then calls EnsureMapped,
 * which remaps the view around the requested range if that range falls outside the current view
 * and may shorten the count at the end of the mapping. Dispose unmaps the view, closes the mapping
 * handle and, unless LeaveOpen is set, closes the stream.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed class BitMasks : IDisposable
{
    private const int FileMapWrite = 2;
    private const int FileMapRead = 4;

    /// <summary>
    /// viewStart is always a multiple of allocationGranularity, or 0 when no view is mapped.
    /// </summary>
    private long viewStart;
    private int viewLength;
    private long length;
    private int allocationGranularity;
    private nint viewAddress, mappingHandle;
    private FileStream fileStream;
    private string mapName;
    private int access;
    private bool leaveOpen;

    public FileStream Stream { get => fileStream; }
    public int Access { get => access; }
    public bool LeaveOpen { get => leaveOpen; set => leaveOpen = value; }
    /// <summary>
    /// The getter returns the aligned view start, not the value last set: with a granularity of
    /// 65536, setting 70000 reads back as 65536.
    /// </summary>
    public long Position
    {
        get { return viewStart; }
        set
        {
            if (value < 0 || value >= length)
                throw new ArgumentOutOfRangeException(StringTable3.GetString(7074));

            // A remap keeps the current view length, which MapView rounds up and clips to the
            // mapping end.
            if (viewStart != value)
                MapView(value, viewLength);
        }
    }
    public long Length
    {
        get
        {
            return length;
        }
    }

    public static BitMasks Create(string name, long size)
    {
        return new BitMasks(name, FileMapWrite, size);
    }

    // Creates a named memory map backed by the system page file.
    public BitMasks(string name, int access, long size)
    {
        if (name == null)
            throw new ArgumentNullException(StringTable3.GetString(7100));

        LoadAllocationGranularity();
        // The handle is built with ownsHandle false, so disposing it leaves the handle value
        // alone.
        CreateMapping(new SafeFileHandle(new IntPtr(-1), false), access, name, size);
        MapView(0L, allocationGranularity);
    }

    // Creates a memory map from an existing file stream, and lets you
    // specify whether the file stream stays open when the map is disposed.
    public BitMasks(FileStream stream, bool leaveOpen)
        : this(stream, null, leaveOpen)
    {
    }

    public BitMasks(FileStream stream, string name, bool leaveOpen)
    {
        if (stream == null)
            throw new ArgumentNullException(StringTable3.GetString(7097));
        if (stream.Length == 0L)
            throw new ArgumentNullException(StringTable3.GetString(7097), StringTable3.GetString(7090));

        // Read access is always requested, and write access is added only for a writable stream,
        // so the view matches what the file handle permits.
        int a = FileMapRead;
        if (stream.CanWrite)
            a |= FileMapWrite;

        fileStream = stream;
        this.leaveOpen = leaveOpen;
        LoadAllocationGranularity();
        CreateMapping(stream.SafeFileHandle, a, name, fileStream.Length);
        // The first view covers the stream's current position, aligned down to the granularity
        // boundary.
        MapView(stream.Position, allocationGranularity);
    }

    private void LoadAllocationGranularity()
    {
        NativeMethods.SystemInfo info = default;
        NativeMethods.GetSystemInfo(ref info);
        // MapView and the alignment helpers need this value, so it is loaded before any mapping is
        // made.
        allocationGranularity = info.AllocationGranularity;
    }

    ~BitMasks()
    {
        Dispose(false);
    }

    public void Write(long position, byte[] buffer, int offset, int count)
    {
        // count is passed by ref because it can come back smaller when the range runs past the
        // mapping end.
        int a = EnsureMapped(position, ref count);
        CopyToView(a, buffer, offset, count);
    }

    public void Write(long position, nint source, int count)
    {
        int a = EnsureMapped(position, ref count);
        // The pointer is the view base plus the offset that EnsureMapped returned.
        NativeMethods.CopyMemory(new IntPtr(((IntPtr)viewAddress).ToInt64() + a), source, (uint)count);
    }

    public int Read(long position, byte[] buffer, int offset, int count)
    {
        int a = EnsureMapped(position, ref count);
        // The return value is the count after any clipping, which can be less than the count
        // requested.
        return CopyFromView(a, buffer, offset, count);
    }

    public int Read(long position, nint destination, int count)
    {
        int a = EnsureMapped(position, ref count);
        NativeMethods.CopyMemory(destination, new IntPtr(((IntPtr)viewAddress).ToInt64() + a), (uint)count);
        return count;
    }

    public void Flush()
    {
        FlushView();
    }

    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The stream is touched only on an explicit Dispose, since a finalizer must not use
            // other managed objects; the mapping is released on both paths.
            if (fileStream != null && !leaveOpen)
                fileStream.Close();
        }
        CloseMapping();
    }

    public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

    /// <summary>
    /// Copies the memory content from the managed buffer to the mapped memory address.
    /// </summary>
    private void CopyToView(int viewOffset, byte[] buffer, int offset, int count)
    {
        Marshal.Copy(buffer, offset, new IntPtr(((IntPtr)viewAddress).ToInt64() + viewOffset), count);
    }

    /// <summary>
    /// Copies the memory content from the mapped memory address to the managed buffer.
    /// </summary>
    private int CopyFromView(int viewOffset, byte[] buffer, int offset, int count)
    {
        Marshal.Copy(new IntPtr(((IntPtr)viewAddress).ToInt64() + viewOffset), buffer, offset, count);
        return count;
    }

    private void CreateMapping(SafeFileHandle handle,
                               int access,
                               string name,
                               long size)
    {
        this.access = access;
        mapName = name ?? string.Empty;
        length = size;
        // The access flag is turned into a page protection: read-write (4) when write access is
        // requested, read-only (2) otherwise.
        int a = (access & FileMapWrite) == FileMapWrite ? 4 : 2;

        // The 64-bit size is split into two 32-bit halves, so a size of 0x100000010 gives high 1
        // and low 0x10.
        uint low = (uint)(size & 0xFFFFFFFFL);
        uint high = (uint)(size >> 32);
        int retries = 10;
        int delay = 10;
        // Up to 10 attempts are made. An access-denied error falls back to opening an existing
        // mapping of the same name, and a not-found result there sleeps 10, 20, 40 ms and so on
        // before trying again.
        while (retries-- > 0)
        {
            mappingHandle = NativeMethods.CreateFileMapping(handle.DangerousGetHandle(), IntPtr.Zero, a, high, low, name);
            if (mappingHandle != IntPtr.Zero)
                break;

            int f = Marshal.GetLastWin32Error();
            // Any error other than access denied stops the loop at once with an IOException.
            if (f != 5 /*ERROR_ACCESS_DENIED*/)
                throw new IOException(NativeMethods.GetErrorMessage(f), NativeMethods.GetHRForError(f));

            mappingHandle = NativeMethods.OpenFileMapping(access, false, name);
            if (mappingHandle != IntPtr.Zero)
                break;

            f = Marshal.GetLastWin32Error();
            if (f != 2 /*ERROR_FILE_NOT_FOUND*/)
                throw new IOException(NativeMethods.GetErrorMessage(f), NativeMethods.GetHRForError(f));
            Thread.Sleep(delay);
            delay *= 2;
        }
        if (mappingHandle == IntPtr.Zero)
        {
            Marshal.GetLastWin32Error();
            // This is reached only after all 10 attempts have ended in access denied followed by
            // not found.
            throw new InvalidOperationException(StringTable3.GetString(7068));
        }
    }

    // Maps a view that starts at the allocation granularity boundary below the
    // position and returns the number of bytes accessible from the position.
    private int MapView(long position, int size)
    {
        if (position > length)
            throw new ArgumentOutOfRangeException(StringTable3.GetString(7167));
        if (size < 0)
            throw new ArgumentOutOfRangeException(StringTable3.GetString(7158));

        if (mappingHandle == IntPtr.Zero)
            throw new InvalidOperationException();

        Unmap();

        // With a granularity of 65536, position 70000, size 100 and length 100000: start is 65536,
        // offset 4464, and viewSize rounds 4564 up to 65536.
        long start = AlignDown(position, allocationGranularity);
        int offset = (int)(position - start);
        long available = length - start;
        int viewSize = (int)AlignUp(size + offset, allocationGranularity);

        // In that example only 34464 bytes remain, so viewSize becomes 34464 and the returned size
        // becomes 30000. Without this clip, size is returned unchanged.
        if (viewSize > available)
        {
            viewSize = (int)available;
            size = viewSize - offset;
        }

        uint high = (uint)(start >> 32);
        uint low = (uint)(start & 0xFFFFFFFFL);
        // The file offset passed to MapViewOfFile must be granularity-aligned, which is why start
        // is aligned down and not set to position.
        viewAddress = NativeMethods.MapViewOfFile(mappingHandle, access, high, low, new IntPtr(viewSize));

        if (viewAddress == IntPtr.Zero)
        {
            var g = Marshal.GetLastWin32Error();
            throw new IOException(NativeMethods.GetErrorMessage(g), NativeMethods.GetHRForError(g));
        }

        viewStart = start;
        viewLength = viewSize;
        return size;
    }

    // Unmaps the memory mapped view
    private void Unmap()
    {
        if (viewAddress == IntPtr.Zero)
            return;

        if (!NativeMethods.UnmapViewOfFile(viewAddress))
        {
            var a = Marshal.GetLastWin32Error();
            throw new IOException(NativeMethods.GetErrorMessage(a), NativeMethods.GetHRForError(a));
        }

        // Resetting the fields forces the next EnsureMapped to remap, because no range fits an
        // empty view.
        viewAddress = IntPtr.Zero;
        viewStart = 0;
        viewLength = 0;
    }

    private void FlushView()
    {
        // A length of zero flushes from the view base to the end of the view.
        bool f = NativeMethods.FlushViewOfFile(viewAddress, new IntPtr(0));
        if (!f)
        {
            var g = Marshal.GetLastWin32Error();
            throw new IOException(NativeMethods.GetErrorMessage(g), NativeMethods.GetHRForError(g));
        }
    }

    private void CloseMapping()
    {
        // The view is unmapped before the mapping handle it depends on is closed.
        Unmap();
        if (mappingHandle != IntPtr.Zero)
        {
            if (!NativeMethods.CloseHandle(mappingHandle))
            {
                var a = Marshal.GetLastWin32Error();
                throw new IOException(NativeMethods.GetErrorMessage(a), NativeMethods.GetHRForError(a));
            }
            mappingHandle = IntPtr.Zero;
        }
    }

    private int EnsureMapped(long position, ref int count)
    {
        // A remap is needed when the range starts before the view or ends after it. After a remap,
        // position minus viewStart is the offset inside the new view.
        if (position < viewStart || (position + count) > (viewStart + viewLength))
        {
            count = MapView(position, count);
        }
        return (int)(position - viewStart);
    }

    private long AlignDown(long value, int granularity)
    {
        // Both helpers assume the granularity is a power of two, so granularity - 1 is a mask of
        // the low bits.
        return value & ~(granularity - 1);
    }

    private long AlignUp(long value, int granularity)
    {
        // Addition binds tighter than &, so this computes (value + granularity - 1) masked:
        // AlignUp(4564, 65536) gives 65536.
        return value + granularity - 1L & ~(granularity - 1);
    }
}
