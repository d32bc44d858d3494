/*
 * Wraps a named POSIX semaphore as a cross-process lock. The constructor opens it by a prefixed
 * name, mudsbmge waits with a timeout and mudsbmgd posts it back.
 */
using System;

namespace Torsavex.Licensing
{
  internal sealed partial class SemaphoreLock : cwycbaok, IDisposable
  {
    private readonly string name;
    private readonly bool removeOnClose;
    private readonly IntPtr handle;
    private bool disposed;
    private object syncRoot = new object();

    internal SemaphoreLock(string name, bool removeOnClose = false)
    {
      // Also assigns the parameter, so Open receives the prefixed name.
      this.name = name = cwycbbcf.gaeqycfo(23299) + name;
      this.removeOnClose = removeOnClose;
      this.handle = NativeSemaphore.Open(name, (uint) cwycbbcg.gaeqycfs(1));
    }

    ~SemaphoreLock()
    {
      this.Dispose(cwycbbcg.gaeqycfs(1) != 0);
    }

    public void mudsbmgd()
    {
      NativeSemaphore.Release(this.handle);
    }

    public bool mudsbmge(int timeout)
    {
      return NativeSemaphore.Wait(this.handle, timeout);
    }
  }
}
