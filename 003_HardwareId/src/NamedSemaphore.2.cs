/*
 * Wraps a named POSIX semaphore that is opened with an initial count of zero, so Wait blocks until
 * some holder calls Release. Dispose closes the handle once and, unless the semaphore is
 * persistent, also unlinks its name.
 */
using System;
using System.Threading;

internal sealed class NamedSemaphore : qqdebwbn, IDisposable
{
  private readonly string _name;
  private readonly bool _persistent;
  private readonly IntPtr _handle;
  private object _syncRoot = new object();
  private bool _disposed;

  internal NamedSemaphore(string name, bool persistent = false)
  {
    // The stored name carries a fixed prefix, so Unlink later removes the same name that Open
    // used.
    this._name = name = qqdebwev.pgnfnahx("", 60518) + name;
    this._persistent = persistent;
    this._handle = PosixSemaphore.Open(name, 0U);
  }

  ~NamedSemaphore()
  {
    this.Dispose(false);
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize((object) this);
  }

  protected void Dispose(bool disposing)
  {
    object obj = this._syncRoot;
    bool flag = false;
    try
    {
      // The lock and the disposed flag make repeated or concurrent Dispose calls close the handle
      // only once.
      Monitor.Enter(obj, ref flag);
      if (this._disposed)
        return;
      PosixSemaphore.Close(this._handle);
      if (!this._persistent)
        PosixSemaphore.Unlink(this._name);
      this._disposed = true;
    }
    finally
    {
      if (flag)
        Monitor.Exit(obj);
    }
  }

  public void Release()
  {
    PosixSemaphore.Release(this._handle);
  }

  public bool Wait(int timeout)
  {
    return PosixSemaphore.Wait(this._handle, timeout);
  }
}
