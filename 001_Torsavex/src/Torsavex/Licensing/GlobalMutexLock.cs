/*
 * Takes a machine-wide named mutex and keeps a per-process count of lock objects sharing each
 * name. The constructor asks for the main mutex, then holds a second mutex named with a "_SYNC"
 * suffix while it raises the count, which serializes count updates across threads and processes.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Torsavex.Licensing
{
    internal sealed partial class GlobalMutexLock : xigutlvb, IDisposable
    {
        /// <summary>
        /// Static, so counts cover one process and are keyed by the prefixed name; building two
        /// locks with "X" leaves counters["Global\\X"].ReferenceCount at 2.
        /// </summary>
        private static readonly ConcurrentDictionary<string, GlobalMutexLock.LockCounter> counters = new ConcurrentDictionary<string, GlobalMutexLock.LockCounter>();
        private readonly string mutexName;
        private readonly bool persist;
        private readonly Mutex mutex;
        private readonly Mutex syncMutex;
        private readonly object syncRoot = new object();
        private bool disposed = false;

        internal GlobalMutexLock(string name, bool persist = false)
        {
            this.mutexName = "Global\\" + name;
            this.persist = persist;
            // Initial ownership is granted only when this call creates the mutex, and the creation
            // flag is discarded.
            this.mutex = new Mutex(true, this.mutexName, out bool _);
            this.syncMutex = new Mutex(false, this.mutexName + "_SYNC", out bool _);
            if (this.syncMutex.WaitOne())
            {
                try
                {
                    // The property increment reads and then writes, so it stays correct only while
                    // the sync mutex is held.
                    ++GlobalMutexLock.counters.GetOrAdd(this.mutexName, (Func<string, GlobalMutexLock.LockCounter>)(key => new GlobalMutexLock.LockCounter())).ReferenceCount;
                }
                finally
                {
                    this.syncMutex.ReleaseMutex();
                }
            }
        }

        ~GlobalMutexLock()
        {
            this.Dispose(true);
        }

        private class LockCounter
        {
            private int lockCount;
            private int referenceCount;

            public int LockCount
            {
                get => this.lockCount;
                set => this.lockCount = value;
            }

            public int ReferenceCount
            {
                get => this.referenceCount;
                set => this.referenceCount = value;
            }
        }
    }
}
