/*
 * Gives byte-level read and write access to a Win32 file mapping, backed either by an open
 * FileStream or by a named mapping with no file, through one mapped window at a time. The
 * constructors record the allocation granularity, open or create the mapping, then map a first
 * window. Each Read or Write goes through EnsureView, which remaps the window when the requested
 * range falls outside it and then copies to or from the window's address. Dispose closes the
 * mapping and, unless LeaveOpen is set, the backing stream.
 */
using System;
using System.Diagnostics.SymbolStore;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

internal sealed class MappedFileView : IDisposable
{
    /// <summary>
    /// File offset where the current window starts; Remap keeps it a multiple of
    /// allocationGranularity.
    /// </summary>
    private long viewOffset;
    private int viewSize;
    private long capacity;
    private int allocationGranularity;
    private IntPtr viewAddress;
    private FileStream backingStream;
    private string mapName;
    private IntPtr mappingHandle;
    private int access;
    private bool leaveOpen;
    public FileStream BackingStream {
        get { return backingStream; }
    }
    public int Access {
        get { return access; }
    }
    public bool LeaveOpen { 
        get { return leaveOpen; } 
        set { leaveOpen = value; } 
    }
    public long ViewOffset {
        get { return viewOffset; }
        // Remap aligns down, so the getter can return less than the value set: with a granularity
        // of 65536, setting 70000 reads back as 65536.
        set {
            if (value < 0 || value >= capacity)
            {
                throw new ArgumentOutOfRangeException("hsitoqwckyhljhewyxtckyiwtieaya");
            }
            if (viewOffset != value)
            {
                Remap(value, viewSize);
            }
        }
    }
    public long Capacity {
        get {
            return capacity;
        }
    }
    public static MappedFileView Create(string name, long size)
    {
        // The access value 2 is the write bit that OpenMapping tests to choose the page
        // protection.
        return new MappedFileView(name, 2, size);
    }
    public MappedFileView(string name, int desiredAccess, long size)
    {
        if (name == null)
        {
            throw new ArgumentNullException("hsitoqwckyhljhewyxtckyiwtieayg");
        }
        ReadSystemInfo();
        // A non-owning handle of -1 is passed instead of a file, so the mapping is sized only by
        // the size argument and is reached by its name.
        OpenMapping(new SafeFileHandle((IntPtr)(-1), false), desiredAccess, name, size);
        Remap(0, allocationGranularity);
    }
    public MappedFileView(FileStream stream, bool leaveStreamOpen)
        : this(stream, null, leaveStreamOpen)
    {
    }
    public MappedFileView(FileStream stream, string name, bool leaveStreamOpen)
    {
        if (stream == null)
        {
            throw new ArgumentNullException("hsitoqwckyhljhewyxtckyiwtieayh");
        }
        // An empty stream is refused because its length becomes the mapping capacity.
        if (stream.Length == 0L)
        {
            throw new ArgumentNullException("hsitoqwckyhljhewyxtckyiwtieayh");
        }
        // The read bit 4 is always set, and the write bit 2 is added only for writable streams.
        int desiredAccess = 4;
        if (stream.CanWrite)
        {
            desiredAccess |= 2;
        }
        backingStream = stream;
        leaveOpen = leaveStreamOpen;
        ReadSystemInfo();
        OpenMapping(stream.SafeFileHandle, desiredAccess, name, backingStream.Length);
        // The first window starts at the stream's current position, aligned down, and spans one
        // granularity unit unless capacity ends sooner.
        Remap(stream.Position, allocationGranularity);
    }
    private void ReadSystemInfo()
    {
        NativeMethods.MappingInfo info = default(NativeMethods.MappingInfo);
        NativeMethods.GetSystemInfo(ref info);
        allocationGranularity = info.AllocationGranularity;
    }
    ~MappedFileView()
    {
        Dispose(false);
    }
    public void Write(long position, byte[] buffer, int offset, int count)
    {
        // EnsureView may shrink count when the range runs past capacity, and the smaller count is
        // what gets copied.
        int viewPosition = EnsureView(position, ref count);
        WriteToView(viewPosition, buffer, offset, count);
    }
    public void WritePointer(long position, IntPtr source, int count)
    {
        int viewPosition = EnsureView(position, ref count);
        NativeMethods.CopyMemory((IntPtr)((long)viewAddress + viewPosition), source, (uint)count);
    }
    public int Read(long position, byte[] buffer, int offset, int count)
    {
        int viewPosition = EnsureView(position, ref count);
        return ReadFromView(viewPosition, buffer, offset, count);
    }
    public int ReadPointer(long position, IntPtr destination, int count)
    {
        int viewPosition = EnsureView(position, ref count);
        NativeMethods.CopyMemory(destination, (IntPtr)((long)viewAddress + viewPosition), (uint)count);
        return count;
    }
    public void Flush()
    {
        // Only the current window is flushed, because FlushView passes the window address with a
        // length of 0.
        FlushView();
    }
    private void Dispose(bool disposing)
    {
        // A finalizer call passes false, so it skips closing the stream and only releases the view
        // and the mapping handle.
        if (disposing && (backingStream != null) && !leaveOpen)
        {
            backingStream.Close();
        }
        CloseMapping();
    }
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    private void WriteToView(int viewPosition, byte[] buffer, int offset, int count)
    {
        Marshal.Copy(buffer, offset, (IntPtr)((long)viewAddress + viewPosition), count);
    }
    private int ReadFromView(int viewPosition, byte[] buffer, int offset, int count)
    {
        Marshal.Copy((IntPtr)((long)viewAddress + viewPosition), buffer, offset, count);
        return count;
    }
    private void OpenMapping(SafeFileHandle fileHandle, int desiredAccess, string name, long size)
    {
        access = desiredAccess;
        if (name == null)
        {
            mapName = string.Empty;
        }
        else
        {
            mapName = name;
        }
        capacity = size;
        // A request with the write bit gets protection 4, and any other request gets protection 2.
        int protection = ((desiredAccess & 2) == 2) ? 4 : 2;
        uint sizeLow = (uint)(size & 0xffffffff);
        uint sizeHigh = (uint)(size >> 32);
        // Up to 10 attempts with sleeps of 10, 20, 40 ms and so on, for a total of at most 10230
        // ms.
        int retries = 10;
        int delay = 10;
        while (retries-- > 0)
        {
            mappingHandle = NativeMethods.CreateFileMapping(fileHandle.DangerousGetHandle(), IntPtr.Zero, protection, sizeHigh, sizeLow, name);
            if (mappingHandle != IntPtr.Zero)
            {
                break;
            }
            int error = Marshal.GetLastWin32Error();
            // Only error 5 leads to opening the existing mapping by name; any other failure throws
            // at once.
            if (error != 5)
            {
                throw new IOException(NativeMethods.GetErrorMessage(error), NativeMethods.MakeHRFromErrorCode(error));
            }
            mappingHandle = NativeMethods.OpenFileMapping(desiredAccess, false, name);
            if (mappingHandle != IntPtr.Zero)
            {
                break;
            }
            error = Marshal.GetLastWin32Error();
            // Error 2 from the open means the mapping was gone by then, so the loop sleeps and
            // tries to create it again.
            if (error != 2)
            {
                throw new IOException(NativeMethods.GetErrorMessage(error), NativeMethods.MakeHRFromErrorCode(error));
            }
            Thread.Sleep(delay);
            delay *= 2;
        }
        if (mappingHandle == IntPtr.Zero)
        {
            Marshal.GetLastWin32Error();
            throw new InvalidOperationException("wclravukowpbhfuogqfmyibplhbuhi");
        }
    }
    /// <summary>
    /// Returns the count that fits in the new window. Example with granularity 65536, capacity
    /// 68000, position 67950 and count 100: aligned 65536, delta 2414, AlignUp(2514) gives 65536,
    /// but only 2464 bytes are available, so size becomes 2464 and the returned count is 50.
    /// </summary>
    private int Remap(long position, int count)
    {
        if (position > capacity)
        {
            throw new ArgumentOutOfRangeException("hsitoqwckyhljhewyxtckyiwtieaya");
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (mappingHandle == IntPtr.Zero)
        {
            throw new InvalidOperationException();
        }
        // The old view is released before mapping the new one, so at most one view is held.
        UnmapView();
        long alignedOffset = AlignDown(position, allocationGranularity);
        // Distance from the aligned start to the requested position; a position below 2 GB past
        // the start fits in an int.
        int delta = (int)(position - alignedOffset);
        long available = capacity - alignedOffset;
        int size = (int)(AlignUp(count + delta, allocationGranularity));
        if (size > available)
        {
            size = (int)(available);
            count = size - delta;
        }
        uint offsetHigh = (uint)(alignedOffset >> 32);
        uint offsetLow = (uint)(alignedOffset & 0xffffffff);
        viewAddress = NativeMethods.MapViewOfFile(mappingHandle, access, offsetHigh, offsetLow, (IntPtr)size);
        if (viewAddress == IntPtr.Zero)
        {
            int error = Marshal.GetLastWin32Error();
            throw new IOException(NativeMethods.GetErrorMessage(error), NativeMethods.MakeHRFromErrorCode(error));
        }
        viewOffset = alignedOffset;
        viewSize = size;
        return count;
    }
    private void UnmapView()
    {
        if (viewAddress != IntPtr.Zero)
        {
            if (!(NativeMethods.UnmapViewOfFile(viewAddress)))
            {
                int error = Marshal.GetLastWin32Error();
                throw new IOException(NativeMethods.GetErrorMessage(error), NativeMethods.MakeHRFromErrorCode(error));
            }
            viewAddress = IntPtr.Zero;
            viewOffset = 0L;
            viewSize = 0;
        }
    }
    private void FlushView()
    {
        if (!(NativeMethods.FlushViewOfFile(viewAddress, (IntPtr)0)))
        {
            int error = Marshal.GetLastWin32Error();
            throw new IOException(NativeMethods.GetErrorMessage(error), NativeMethods.MakeHRFromErrorCode(error));
        }
    }
    private void CloseMapping()
    {
        UnmapView();
        if (mappingHandle != IntPtr.Zero)
        {
            if (!(NativeMethods.CloseHandle(mappingHandle)))
            {
                int error = Marshal.GetLastWin32Error();
                throw new IOException(NativeMethods.GetErrorMessage(error), NativeMethods.MakeHRFromErrorCode(error));
            }
            mappingHandle = IntPtr.Zero;
        }
    }
    private int EnsureView(long position, ref int count)
    {
        // Remaps only when the range starts before the window or ends past it; a range fully
        // inside reuses the current mapping.
        if ((position < viewOffset) || (position + count) > (viewOffset + viewSize))
        {
            count = Remap(position, count);
        }
        // Offset inside the window, which the callers add to viewAddress.
        return (int)(position - viewOffset);
    }
    private long AlignDown(long value, int alignment)
    {
        // Both helpers assume alignment is a power of two; for example, AlignDown(70000, 65536)
        // gives 65536.
        return (value & ~(alignment - 1));
    }
    private long AlignUp(long value, int alignment)
    {
        // AlignUp(4564, 65536) gives 65536, and an exact multiple stays unchanged.
        return ((value + alignment - 1) & ~(alignment - 1));
    }
}
