using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Holds one marshaled T at offset 0 of a named region. TryOpen must return true before Value is
/// used, because it assigns both the view stream and the mutex that Value relies on. The mutex name
/// is the store name plus "_mutex", so every instance opened with the same name shares one lock.
/// </summary>
internal sealed class IsolatedStore<T> : IDisposable where T : struct
{
  private readonly int _structSize;
  private readonly string _name;
  private Mutex _mutex;

  private MappedViewStream _mappedViewStream;

  public IsolatedStore(string name)
  {
    if (name == null)
    {
      throw new ArgumentNullException("name");
    }

    _name = name;
    // This is the marshaled size of T, not its managed size. It is the region size passed to
    // OpenExisting, and WriteStruct and ReadStruct compute the same value.
    _structSize = Marshal.SizeOf(typeof(T));
  }

  public void Dispose()
  {
    CloseHandles();

    GC.SuppressFinalize(this);
  }

  public bool TryOpen()
  {
    try
    {
      // The empty catch turns any exception from opening the region, wrapping it or creating the
      // mutex into a false result.
      BitMasks mappedFile = BitMasks.OpenExisting(_name, _structSize);

      _mappedViewStream = new MappedViewStream(mappedFile);
      _mutex = new Mutex(false, _name + @"_mutex");

      return true;
    }
    catch
    {
    }

    return false;
  }

  public void CloseHandles()
  {
    MappedViewStream vs = _mappedViewStream;
    if (vs != null)
    {
      _mappedViewStream.Dispose();
    }

    if (_mutex != null)
    {
      _mutex.Close();
    }
  }

  public T Value
  {
    // The getter reads without taking the mutex; only the setter locks.
    get
    {
      T val;
      _mappedViewStream.ReadStruct(0, out val);
      return val;
    }
    set
    {
      // WaitOne blocks until the named mutex is free. The finally block releases it even when
      // WriteStruct throws, such as on a read-only region.
      _mutex.WaitOne();
      try
      {
        _mappedViewStream.WriteStruct(0, ref value);
      }
      finally
      {
        _mutex.ReleaseMutex();
      }
    }
  }
}

/// <summary>
/// A Stream that keeps its own _position over a BitMasks handle and pushes seeks through to the
/// handle. _viewStart is the lower bound for every Seek.
/// </summary>
internal sealed class MappedViewStream : Stream
{
  private BitMasks _viewHandle;
  private long _position;
  private long _viewStart;
  private bool _disposed;
  private bool _canRead;
  private bool _canWrite;

  public override long Position
  {
    get
    {
      return _position;
    }
    set
    {
      EnsureNotDisposed();

      if (value < 0)
      {
        throw new ArgumentOutOfRangeException("value");
      }

      // The handle's position is read back, so _position holds whatever value the handle accepted.
      _viewHandle.Position = value;
      _position = _viewHandle.Position;
    }
  }

  public override long Length
  {
    get
    {
      EnsureNotDisposed();

      return _viewHandle.RegionSize;
    }
  }

  public override bool CanRead
  {
    get
    {
      return !_disposed && _canRead;
    }
  }

  public override bool CanWrite
  {
    get
    {
      return !_disposed && _canWrite;
    }
  }

  public override bool CanSeek
  {
    get
    {
      return !_disposed;
    }
  }

  public MappedViewStream(BitMasks file)
  {
    if (file == null)
    {
      throw new ArgumentNullException("file");
    }

    CreateView(file);
  }

  private void CreateView(BitMasks file)
  {
    _viewHandle = file;
    // CanRead comes from the 4 bit of AccessMode and CanWrite from the 2 bit. Both are tested
    // independently.
    _canRead = ((file.AccessMode & 4) != 0);
    _canWrite = ((file.AccessMode & 2) != 0);
    // _viewStart is the handle's position at construction. Seek with SeekOrigin.Begin counts from
    // it.
    _position = _viewHandle.Position;
    _viewStart = _position;
    _disposed = false;
  }

  public override void Flush()
  {
    EnsureNotDisposed();

    _viewHandle.Flush();
  }

  public override int Read(byte[] buffer, int offset, int count)
  {
    EnsureNotDisposed();

    if (buffer == null)
    {
      throw new ArgumentNullException("buffer");
    }
    if (offset < 0)
    {
      throw new ArgumentOutOfRangeException("offset");
    }
    if (count < 0 || ((buffer.Length - offset) < count))
    {
      throw new ArgumentOutOfRangeException("count");
    }

    int read = _viewHandle.Read(_position, buffer, offset, count);
    // The position advances by the bytes actually read, which may be fewer than count.
    _position += read;
    return read;
  }

  public override void Write(byte[] buffer, int offset, int count)
  {
    EnsureNotDisposed();

    if (CanWrite == false)
    {
      throw new ArgumentException("The stream is not writable.");
    }

    // Following convention from Stream.Write(...)
    if (buffer == null)
    {
      throw new ArgumentNullException("buffer");
    }

    if (offset < 0)
    {
      throw new ArgumentOutOfRangeException("offset");
    }

    if (count < 0 || ((buffer.Length - offset) < count))
    {
      throw new ArgumentOutOfRangeException("count");
    }

    _viewHandle.Write(_position, buffer, offset, count);
    // Write advances by the full count because the handle's Write returns nothing here.
    _position += count;
  }

  /// <summary>
  /// Uses an absolute position and leaves _position untouched. It returns the marshaled size of U.
  /// </summary>
  public int ReadStruct<U>(long position, out U value) where U : struct
  {
    EnsureNotDisposed();

    if (position < 0)
    {
      throw new ArgumentOutOfRangeException("position");
    }

    int size = Marshal.SizeOf(typeof(U));

    // Rejects values that would overrun the region. For example, with a RegionSize of 16, position
    // 12 and a size of 8, only 4 bytes remain, so it throws.
    if ((_viewHandle.RegionSize - position) < size)
    {
      throw new ArgumentOutOfRangeException("value must fit within the region of the file.");
    }

    // The bytes go through a temporary unmanaged buffer because PtrToStructure works from a
    // pointer. The finally block frees the buffer on every path.
    IntPtr buffer = Marshal.AllocHGlobal(size);

    try
    {
      _viewHandle.Read(position, buffer, size);
      value = (U) Marshal.PtrToStructure(buffer, typeof(U));
    }
    finally
    {
      Marshal.FreeHGlobal(buffer);
    }

    return size;
  }

  public void WriteStruct<U>(long position, ref U value) where U : struct
  {
    EnsureNotDisposed();

    if (CanWrite == false)
    {
      throw new ArgumentException("The stream is not writable.");
    }

    if (position < 0)
    {
      throw new ArgumentOutOfRangeException("position");
    }

    int size = Marshal.SizeOf(typeof(U));

    if ((_viewHandle.RegionSize - position) < size)
    {
      throw new ArgumentOutOfRangeException("value must fit within the region of the file.");
    }

    IntPtr buffer = Marshal.AllocHGlobal(size);

    try
    {
      // fDeleteOld is false because the freshly allocated buffer holds no earlier structure to
      // release.
      Marshal.StructureToPtr(value, buffer, false);
      _viewHandle.Write(position, buffer, size);
    }
    finally
    {
      Marshal.FreeHGlobal(buffer);
    }
  }

  public override long Seek(long offset, SeekOrigin origin)
  {
    long position;

    EnsureNotDisposed();

    switch (origin)
    {
      case SeekOrigin.Begin:
        if (offset < 0)
        {
          ThrowIOException();
        }
        // Begin offsets are relative to _viewStart. With a _viewStart of 100, an offset of 20
        // gives 120.
        position = (_viewStart) + offset;
        break;
      case SeekOrigin.Current:
        if (((offset + _position) < _viewStart))
        {
          ThrowIOException();
        }
        position = _position + offset;
        break;
      case SeekOrigin.End:
        if (((_viewHandle.RegionSize + offset) < _viewStart))
        {
          ThrowIOException();
        }
        // End is measured from RegionSize alone. A RegionSize of 64 and an offset of -8 give 56.
        position = _viewHandle.RegionSize + offset;
        break;
      default:
        throw new ArgumentException("origin");
    }

    // No upper bound is checked, so seeking past RegionSize is accepted.
    _viewHandle.Position = position;
    _position = position;

    return position;
  }

  public override void SetLength(long value)
  {
    EnsureNotDisposed();

    bool leaveOpen = _viewHandle.LeaveOpen;
    // LeaveOpen is forced to true before disposing the old handle, and the saved value is passed
    // to the new BitMasks, so the replacement keeps the caller's setting. The file is resized only
    // after the old handle is gone. _position and _viewStart are not reset.
    _viewHandle.LeaveOpen = true;
    FileStream stream = _viewHandle.FileStream;
    _viewHandle.Dispose();
    stream.SetLength(value);
    _viewHandle = new BitMasks(stream, leaveOpen);
  }

  protected override void Dispose(bool disposing)
  {
    try
    {
      // _disposed is set first, so EnsureNotDisposed rejects further calls even if disposing the
      // handle throws. base.Dispose always runs, and the handle is released only when disposing is
      // true.
      _disposed = true;
      if (disposing && _viewHandle != null)
      {
        _viewHandle.Dispose();
        _viewHandle = null;
      }
    }
    finally
    {
      base.Dispose(disposing);
    }
  }

  private void EnsureNotDisposed()
  {
    if (_disposed == true)
    {
      throw new ObjectDisposedException("The view has been disposed.");
    }
  }

  private static void ThrowIOException()
  {
    // Seek calls this for every origin whose target would land before _viewStart.
    throw new IOException("An attempt was made to move the position before the beginning of the view.");
  }
}
