/*
 * Builds a cross-process lock on a named system Mutex and counts how many instances in this
 * process use each name. The constructor opens the main mutex and a companion guard mutex. It then
 * updates a shared per-name counter while it holds the guard.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Torsavex.Licensing
{
  internal sealed partial class NamedMutexLock : cwycbaok, IDisposable
  {
    /// <summary>
    /// Static and keyed by the full mutex name, so every instance opened with the same name in this
    /// process shares one Counter.
    /// </summary>
    private static readonly ConcurrentDictionary<string, NamedMutexLock.Counter> Counters = new ConcurrentDictionary<string, NamedMutexLock.Counter>();
    private readonly string mutexName;
    private readonly bool removeOnClose;
    private readonly Mutex mutex;
    private readonly Mutex guardMutex;
    private readonly object syncRoot;
    private bool isLocked;

    internal NamedMutexLock(string name, bool removeOnClose = false)
    {
      bool acquired = false;
      this.syncRoot = new object();
      this.mutexName = cwycbbcf.gaeqycfo(22741) + name;
      this.removeOnClose = removeOnClose;
      bool createdNew;
      this.mutex = new Mutex(cwycbbcg.gaeqycfs(1) != 0, this.mutexName, out createdNew);
      bool guardCreatedNew;
      this.guardMutex = new Mutex(cwycbbcg.gaeqycfs(1) != 0, this.mutexName + cwycbbcf.gaeqycfo(22733), out guardCreatedNew);
      // Waits with no timeout, because the guard serializes counter updates for this name.
      acquired = this.guardMutex.WaitOne();
      if (!acquired)
        return;
      try
      {
        NamedMutexLock.Counter counter = NamedMutexLock.Counters.GetOrAdd(this.mutexName, (Func<string, NamedMutexLock.Counter>) (key => new NamedMutexLock.Counter()));
        counter.Count = counter.Count + cwycbbcg.gaeqycfs(0);
      }
      finally
      {
        // Runs in finally, so an exception while counting still frees the guard for other openers.
        this.guardMutex.ReleaseMutex();
      }
    }

    ~NamedMutexLock()
    {
      this.Dispose(cwycbbcg.gaeqycfs(1) != 0);
    }

    /// <summary>
    /// Has no locking of its own, so the constructor changes it only while it holds the guard
    /// mutex.
    /// </summary>
    private class Counter
    {
      private int value;
      private int count;

      public int Value
      {
        get
        {
          return this.value;
        }
        set
        {
          this.value = value;
        }
      }

      public int Count
      {
        get
        {
          return this.count;
        }
        set
        {
          this.count = value;
        }
      }
    }
  }
}
