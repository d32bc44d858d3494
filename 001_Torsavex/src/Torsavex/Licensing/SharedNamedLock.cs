/*
 * Wraps a named mutex as a lock that can be taken only after Release has left a token. A
 * per-process table keyed by the prefixed name counts live instances and outstanding tokens, and a
 * second named mutex guards every read or change of that table. Construction registers the
 * instance, Dispose unregisters it, Release adds a token, and TryAcquire must both own the main
 * mutex and consume a token.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Torsavex.Licensing;

internal sealed class SharedNamedLock : ILock, IDisposable
{
    /// <summary>
    /// Bookkeeping for one name: ReferenceCount counts live instances, and ReleaseCount counts
    /// tokens left by Release and not yet consumed by TryAcquire.
    /// </summary>
    private class UsageEntry
    {
        public int ReleaseCount { get; set; }
        public int ReferenceCount { get; set; }
    }

    private static readonly ConcurrentDictionary<string, UsageEntry> usages = 
        new ConcurrentDictionary<string, UsageEntry>();

    private readonly string name;
    private readonly bool closeHandlesOnDispose;
    private readonly Mutex mutex;
    private readonly Mutex verifyMutex;
    private readonly object disposeLock = new object();
    private bool disposed;

    internal SharedNamedLock(string name, bool closeHandlesOnDispose = false)
    {
        this.name = kqvrbtji.mlcgwrkg("", 60553) + name;
        this.closeHandlesOnDispose = closeHandlesOnDispose;
        bool createdNew;
        mutex = new Mutex(false, this.name, out createdNew);
        // The guard mutex's name is derived from the main name, so instances using the same name
        // share the guard as well.
        verifyMutex = new Mutex(false, this.name + kqvrbtji.mlcgwrkg("", 59323), out createdNew);

        if (verifyMutex.WaitOne())
        {
            try
            {
                usages.GetOrAdd(this.name, _ => new UsageEntry()).ReferenceCount++;
            }
            finally
            {
                verifyMutex.ReleaseMutex();
            }
        }
    }

    ~SharedNamedLock()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        lock (disposeLock)
        {
            // Checked under disposeLock, this flag makes a second Dispose, or the finalizer after
            // Dispose, do nothing.
            if (disposed)
            {
                return;
            }
            if (verifyMutex.WaitOne())
            {
                try
                {
                    if (usages.TryGetValue(name, out var usage))
                    {
                        usage.ReferenceCount--;
                        // When the last instance for a name goes, its entry is removed, discarding
                        // any unconsumed tokens with it.
                        if (usage.ReferenceCount == 0)
                        {
                            usages.TryRemove(name, out _);
                        }
                    }
                }
                finally
                {
                    verifyMutex.ReleaseMutex();
                }
            }
            if (closeHandlesOnDispose)
            {
                mutex.Close();
                verifyMutex.Close();
            }
            disposed = true;
        }
    }

    private bool TryIncrementReleaseCount()
    {
        bool verification = false;
        // The guard is awaited for at most 100 ms; on timeout no token is added and Release leaves
        // the main mutex alone.
        if (verifyMutex.WaitOne(100))
        {
            try
            {
                if (usages.TryGetValue(name, out var usage))
                {
                    usage.ReleaseCount++;
                    verification = true;
                }
            }
            finally
            {
                verifyMutex.ReleaseMutex();
            }
        }
        return verification;
    }

    private bool TryDecrementReleaseCount()
    {
        if (verifyMutex.WaitOne(100))
        {
            try
            {
                if (usages.TryGetValue(name, out var usage) && usage.ReleaseCount > 0)
                {
                    usage.ReleaseCount--;
                    return true;
                }
            }
            finally
            {
                verifyMutex.ReleaseMutex();
            }
        }
        return false;
    }

    private int GetReleaseCount()
    {
        if (verifyMutex.WaitOne(100))
        {
            try
            {
                return usages.TryGetValue(name, out UsageEntry usage) 
                    ? usage.ReleaseCount 
                    : 0;
            }
            finally
            {
                verifyMutex.ReleaseMutex();
            }
        }
        return 0;
    }

    public void Release()
    {
        if (TryIncrementReleaseCount())
        {
            // An ApplicationException from ReleaseMutex, thrown when the calling thread does not
            // own the mutex, is ignored.
            try { mutex.ReleaseMutex(); } 
            catch (ApplicationException) { }
        }
    }

    public bool TryAcquire(int millisecondsTimeout)
    {
        // Example: after one Release the count is 1, so TryAcquire(0) takes the mutex without
        // waiting, drops the count to 0 and returns true; a second TryAcquire(0) skips this branch
        // and returns false.
        if (GetReleaseCount() > 0)
        {
            if (mutex.WaitOne(0))
            {
                // Owning the mutex without a token is not an acquisition, so ownership is handed
                // back.
                if (TryDecrementReleaseCount())
                    return true;
                else
                    mutex.ReleaseMutex();
            }
        }
        
        if (millisecondsTimeout == 0)
            return false;

        // A token is still required after waiting; without one the mutex is released and false
        // returned.
        if (mutex.WaitOne(millisecondsTimeout))
        {
            if (TryDecrementReleaseCount())
                return true;
            mutex.ReleaseMutex();
        }
        return false;
    }
}
