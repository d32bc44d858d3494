/*
 * Holds two licensing-support types whose members, apart from a few constructors and one buffer
 * helper, pass their work to CallDispatcher.Invoke with a string key and an object array, then
 * cast the returned object to the declared type. The array starts with the instance, where there
 * is one, followed by the member's arguments. IsolatedLicenseStore creates its timestamp record
 * and then calls Open with the given name during construction. Each working FileBlockStream
 * constructor sets up the buffer, opens a handle and fills the buffer, in that order.
 * GetBufferOffset maps a file position onto that buffer and refills it when the requested range
 * falls outside.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using Microsoft.Win32.SafeHandles;

/// <summary>
/// Keeps the licence usage timestamps in isolated storage.
/// </summary>
internal sealed class IsolatedLicenseStore
{
    /// <summary>
    /// Assigned by the constructor, so it is already set when Open is invoked.
    /// </summary>
    private LicenseTimestamps timestamps;
    private bool isLoaded;
    private bool isDirty;

    public bool IsNew
    {
        // The returned object is unboxed directly, so a null result throws NullReferenceException
        // and a non-bool result throws InvalidCastException, rather than yielding false.
        get { return (bool)CallDispatcher.Invoke("\uE2CF", new object[] { this }); }
    }

    public bool IsExpired
    {
        get { return (bool)CallDispatcher.Invoke("\uE2D0", new object[] { this }); }
    }

    public DateTime CreatedAt
    {
        get { return (DateTime)CallDispatcher.Invoke("\uE2D1", new object[] { this }); }
    }

    public DateTime ExpiresAt
    {
        get { return (DateTime)CallDispatcher.Invoke("\uE2D2", new object[] { this }); }
    }

    public int UseCount
    {
        get { return (int)CallDispatcher.Invoke("\uE2D3", new object[] { this }); }
    }

    public IsolatedLicenseStore(string name)
    {
        // The record is created before Open, so every construction goes through Open with the
        // caller's name.
        timestamps = new LicenseTimestamps();
        Open(name);
    }

    private void Open(string name)
    {
        CallDispatcher.Invoke("\uE2D4", new object[] { this, name });
    }

    private void Save()
    {
        CallDispatcher.Invoke("\uE2D5", new object[] { this });
    }

    private DESCryptoServiceProvider CreateCipher(string key)
    {
        return (DESCryptoServiceProvider)CallDispatcher.Invoke("\uE2D6", new object[] { this, key });
    }

    private void Write(string name, IsolatedStorageFile storage)
    {
        CallDispatcher.Invoke("\uE2D7", new object[] { this, name, storage });
    }

    private LicenseTimestamps Read(string name, IsolatedStorageFile storage)
    {
        return (LicenseTimestamps)CallDispatcher.Invoke("\uE2D8", new object[] { this, name, storage });
    }

    private sealed class LicenseTimestamps
    {
        public DateTime CreatedAt;
        public DateTime LastUsed;
        public int UseCount;

        public LicenseTimestamps()
        {
            // Both fields take one DateTime.Now reading, so a new record starts with equal
            // creation and last-use times in local time, and UseCount stays zero.
            CreatedAt = LastUsed = DateTime.Now;
        }
    }
}

/// <summary>
/// A file stream that reads and writes through a block buffer.
/// </summary>
internal sealed class FileBlockStream : IDisposable
{
    /// <summary>
    /// With bufferCount, marks the file range held in the buffer, from bufferStart up to but not
    /// including bufferStart + bufferCount.
    /// </summary>
    private long bufferStart;
    private int bufferCount;
    private long position;
    private int bufferSize;
    private nint handle;
    private FileStream baseStream;
    private string fileName;
    private nint buffer;
    private int writeCount;
    private bool readOnly;

    public FileStream BaseStream
    {
        get { return (FileStream)CallDispatcher.Invoke("\uE2D9", new object[] { this }); }
    }

    public int BufferSize
    {
        get { return (int)CallDispatcher.Invoke("\uE2DA", new object[] { this }); }
    }

    public bool IsReadOnly
    {
        get { return (bool)CallDispatcher.Invoke("\uE2DB", new object[] { this }); }
        set { CallDispatcher.Invoke("\uE2DC", new object[] { this, value }); }
    }

    public long Position
    {
        get { return (long)CallDispatcher.Invoke("\uE2DD", new object[] { this }); }
        set { CallDispatcher.Invoke("\uE2DE", new object[] { this, value }); }
    }

    public long Size
    {
        get { return (long)CallDispatcher.Invoke("\uE2DF", new object[] { this }); }
    }

    public static FileBlockStream Open(string fileName, long size)
    {
        // Static, so the argument array holds only the file name and size, with no instance.
        return (FileBlockStream)CallDispatcher.Invoke("\uE2E0", new object[] { fileName, size });
    }

    public FileBlockStream(string fileName, int access, long size)
    {
        // The null check comes before any buffer or handle work, so a null name allocates nothing.
        if (fileName == null) { throw new ArgumentNullException(MessageResolver.Resolve("", 59738)); }
        InitializeBuffer();
        // Passes a SafeFileHandle wrapping -1, the Win32 invalid-handle value, instead of an open
        // handle; whether the wrapper owns it depends on ResourceLookup3.GetInt(0).
        OpenHandle(new SafeFileHandle(new IntPtr(-1), ResourceLookup3.GetInt(0) != 0), access, fileName, size);
        // Asks for one buffer's worth of data, using bufferSize as it stands after
        // InitializeBuffer.
        FillBuffer((long)ResourceLookup3.GetInt(0), bufferSize);
    }

    public FileBlockStream(FileStream stream, bool readOnly)
        : this(stream, null, readOnly)
    { }

    public FileBlockStream(FileStream stream, string fileName, bool readOnly)
    {
        if (stream == null) { throw new ArgumentNullException(MessageResolver.Resolve("", 59505)); }
        // A zero-length stream is rejected with the same parameter name as a null stream.
        if (stream.Length == 0L)
        {
            throw new ArgumentNullException(MessageResolver.Resolve("", 59505), MessageResolver.Resolve("", 59254));
        }
        // Access flags start from one looked-up value and gain a second by bitwise OR only when
        // the stream can be written.
        int access = ResourceLookup3.GetInt(8);
        if (stream.CanWrite)
        {
            access |= ResourceLookup3.GetInt(13);
        }
        // The stream and the read-only flag are stored before InitializeBuffer and OpenHandle run,
        // so both are already set during setup.
        baseStream = stream;
        this.readOnly = readOnly;
        InitializeBuffer();
        // Reuses the stream's own handle and current length instead of opening a new handle.
        OpenHandle(stream.SafeFileHandle, access, fileName, baseStream.Length);
        // Fills from the stream's current position, so the first buffered window starts where the
        // caller left the stream.
        FillBuffer(stream.Position, bufferSize);
    }

    private void InitializeBuffer()
    {
        CallDispatcher.Invoke("\uE2E1", new object[] { this });
    }

    public void WriteBlock(long position, byte[] data, int offset, int count)
    {
        CallDispatcher.Invoke("\uE2E3", new object[] { this, position, data, offset, count });
    }

    public void SeekWrite(long position, nint data, int count)
    {
        CallDispatcher.Invoke("\uE2E4", new object[] { this, position, data, count });
    }

    public int ReadBlock(long position, byte[] data, int offset, int count)
    {
        return (int)CallDispatcher.Invoke("\uE2E5", new object[] { this, position, data, offset, count });
    }

    public int ReadHandle(long position, nint data, int count)
    {
        return (int)CallDispatcher.Invoke("\uE2E6", new object[] { this, position, data, count });
    }

    public void Commit()
    {
        CallDispatcher.Invoke("\uE2E7", new object[] { this });
    }

    private void Dispose(bool disposing)
    {
        CallDispatcher.Invoke("\uE2E8", new object[] { this, disposing });
    }

    public void Dispose()
    {
        CallDispatcher.Invoke("\uE2E9", new object[] { this });
    }

    /// <summary>
    /// Takes an int position, unlike the long positions of the public block methods.
    /// </summary>
    private void WriteInternal(int position, byte[] data, int offset, int count)
    {
        CallDispatcher.Invoke("\uE2EA", new object[] { this, position, data, offset, count });
    }

    private int ReadInternal(int position, byte[] data, int offset, int count)
    {
        return (int)CallDispatcher.Invoke("\uE2EB", new object[] { this, position, data, offset, count });
    }

    private void OpenHandle(SafeFileHandle fileHandle, int access, string name, long size)
    {
        CallDispatcher.Invoke("\uE2EC", new object[] { this, fileHandle, access, name, size });
    }

    private int FillBuffer(long position, int count)
    {
        return (int)CallDispatcher.Invoke("\uE2ED", new object[] { this, position, count });
    }

    private void FlushBuffer()
    {
        CallDispatcher.Invoke("\uE2EE", new object[] { this });
    }

    private void DiscardBuffer()
    {
        CallDispatcher.Invoke("\uE2EF", new object[] { this });
    }

    private void CloseHandle()
    {
        CallDispatcher.Invoke("\uE2F0", new object[] { this });
    }

    /// <summary>
    /// Makes sure the requested range is in the buffer and returns its offset there.
    /// </summary>
    /// <param name="position">Read position</param>
    /// <param name="count">How many bytes are needed; updated when the buffer is refilled</param>
    /// <returns>Offset of the position within the buffer</returns>
    private int GetBufferOffset(long position, ref int count)
    {
        // Refills when the range starts before the window or runs past its end. With bufferStart
        // 4096 and bufferCount 4096, position 5000 and count 100 end at 5100, inside 8192, so no
        // refill happens and 904 is returned. Position 8150 and count 100 end at 8250, past 8192,
        // so FillBuffer runs and count becomes its return value.
        if (position < bufferStart || position + count > bufferStart + bufferCount)
        {
            // Callers must use the updated count, because the refill may supply a different number
            // of bytes than requested.
            count = FillBuffer(position, count);
        }
        // Uses bufferStart as it stands after any refill, and the int cast assumes the position
        // lies within int range of bufferStart.
        return (int)(position - bufferStart);
    }

    private long SeekBlock(long position, int count)
    {
        return (long)CallDispatcher.Invoke("\uE2F1", new object[] { this, position, count });
    }

    private long ExtendBlock(long position, int count)
    {
        return (long)CallDispatcher.Invoke("\uE2F2", new object[] { this, position, count });
    }
}
