/*
 * Shares one struct of type T between processes through a named mapped view of Marshal.SizeOf(T)
 * bytes. TryOpen must succeed before Value is used. Writes hold a named mutex, reads do not, and
 * Release or Dispose closes both.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed class SharedMemory<T> : IDisposable where T : struct
{
  private readonly int sizeoft;
  private readonly string id;
  private Mutex mutex;
  private SharedMemoryView md;

  public SharedMemory(string id)
  {
    if (id == null)
      throw new ArgumentNullException("id");

    this.id = id;
    sizeoft = Marshal.SizeOf(typeof(T));
  }

  public void Dispose()
  {
    Release();
    GC.SuppressFinalize(this);
  }

  public bool TryOpen()
  {
    try
    {
      var mappedData = MappedFileView.Create(id, sizeoft);

      md = new SharedMemoryView(mappedData);
      // The mutex name is the id plus a fixed suffix, so every instance opened with the same id
      // shares it.
      mutex = new Mutex(false, id + string.Format("{0}{1}{2}{3}{4}", 2.5286100918514135E+18, 7.9741947013603646E+18, 3.0748877455881103E+18, 6.4087814721334108E+18, 4.4014812592572086E+18));
    }
    catch
    {
      // A view created before the failure stays assigned until Release.
      return false;
    }
    return true;
  }

  public void Release()
  {
    var mappedData = md;
    if (mappedData != null)
      md.Dispose();
    if (mutex != null)
      mutex.Close();
  }

  public T Value
  {
    get
    {
      T val;
      // Reads skip the mutex and can overlap a concurrent write.
      md.ReadBytes(0L, out val);
      return val;
    }
    set
    {
      mutex.WaitOne();
      try
      {
        md.WriteBytes(0L, ref value);
      }
      finally
      {
        mutex.ReleaseMutex();
      }
    }
  }
}
