/*
 * Coordinates holders of the same name through two named mutexes and a static per-process counter
 * table keyed by the mutex name. The constructor opens both mutexes and registers the instance in
 * that table. rfakjwzb records a signal, then releases the singleton mutex. rfakjwzc succeeds only
 * when it both owns the singleton mutex and consumes a recorded signal. Every read or write of the
 * counters happens while the guard mutex is held, and Dispose unregisters the instance the same
 * way.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.Versioning;
using System.Threading;
using Torsavex.Licensing;

/// <summary>
/// The Torsavex default singleton implementation.
/// </summary>
[SupportedOSPlatform("MacOS")]
internal sealed class DefaultSingleton : efcrdmas, IDisposable
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultSingleton"/> class.
    /// </summary>
    /// <param name="name">The uniquely identifying name of the singleton.</param>
    /// <param name="waitForFirstRelease">Whether the singleton waits until the first consumer object is released before unlocking [true] or as soon as the last consumer object is released [false].</param>
    internal DefaultSingleton(string name, bool waitForFirstRelease = false)
    {
        this.mutexName = "Mutex" + name;

        this.waitForFirstRelease = waitForFirstRelease;

        // Both mutexes are created without initial ownership; the created-new flag is discarded,
        // so an existing mutex with the same name is simply opened.
        this.singletonMutex = new Mutex(false, this.mutexName, out _);

        this.guardMutex = new Mutex(false, this.mutexName + "Semaphore", out _);
        // If the wait reports failure, the instance is never counted.
        if (!this.guardMutex.WaitOne())
        {
            return;
        }

        try
        {
            // GetOrAdd starts a zero counter for the first instance of a name; the increment is
            // not atomic on its own, so it relies on the guard mutex. Two constructions give
            // InstanceCount 2.
            _ = counters.GetOrAdd(this.mutexName, _ => new Counter()).InstanceCount++;
        }
        finally
        {
            this.guardMutex.ReleaseMutex();
        }
    }


    ~DefaultSingleton()
    {
        this.Dispose(false);
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    /// <param name="disposing">True to release both managed and unmanaged resources; False to release only unmanaged resources.</param>
    protected void Dispose(bool disposing)
    {
        bool lockTaken = false;
        try
        {
            Monitor.Enter(this.syncRoot, ref lockTaken);
            // A second Dispose returns here without decrementing the count again.
            if (this.disposed)
            {
                return;
            }

            if (this.guardMutex.WaitOne())
            {
                try
                {
                    if (counters.TryGetValue(this.mutexName, out Counter counter))
                    {
                        counter.InstanceCount--;
                        // With two instances, one disposal leaves 1 and keeps the entry; the last
                        // removes it, after which signal operations find no counter and report
                        // false or zero.
                        if (counter.InstanceCount == 0)
                        {
                            counters.TryRemove(this.mutexName, out _);
                        }
                    }
                }
                finally
                {
                    this.guardMutex.ReleaseMutex();
                }
            }

            // The mutex handles are closed here only in this mode; otherwise they remain open
            // after disposal.
            if (this.waitForFirstRelease)
            {
                this.singletonMutex.Close();
                this.guardMutex.Close();
            }

            this.disposed = true;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(this.syncRoot);
            }
        }
    }

    private bool TryAddSignal()
    {
        bool ret = false;

        // Waits at most 100 ms for the guard; on timeout nothing is counted and false is returned.
        if (this.guardMutex.WaitOne(100))
        {
            try
            {
                if (counters.TryGetValue(this.mutexName, out Counter counter))
                {
                    ret = true;
                    counter.SignalCount++;
                }
            }
            finally
            {
                this.guardMutex.ReleaseMutex();
            }
        }

        return ret;
    }

    private bool TryTakeSignal()
    {
        bool ret = false;

        if (this.guardMutex.WaitOne(100))
        {
            try
            {
                if (counters.TryGetValue(this.mutexName, out Counter counter))
                {
                    // The count never drops below zero, so a taker without a pending signal fails.
                    if (counter.SignalCount > 0)
                    {
                        counter.SignalCount--;
                        ret = true;
                    }
                }
            }
            finally
            {
                this.guardMutex.ReleaseMutex();
            }
        }

        return ret;
    }

    private int GetSignalCount()
    {
        int ret = 0;

        if (this.guardMutex.WaitOne(100))
        {
            try
            {
                ret = counters.TryGetValue(this.mutexName, out Counter counter) ? counter.SignalCount : 0;
            }
            finally
            {
                this.guardMutex.ReleaseMutex();
            }
        }
        else
        {
            // A guard timeout is reported the same as no pending signals.
            return 0;
        }

        return ret;
    }

    public void rfakjwzb()
    {
        if (this.TryAddSignal())
        {
            try
            {
                // Runs only after a signal was recorded; an ApplicationException, raised when the
                // calling thread does not own the mutex, is ignored and the signal stays counted.
                this.singletonMutex.ReleaseMutex();
            }
            catch (ApplicationException)
            {
                // do nothing
            }
        }
    }

    public bool rfakjwzc(int timeout)
    {
        // A zero-wait attempt is made only when signals appear pending; if another caller took the
        // signal first, the mutex is released again.
        if (this.GetSignalCount() > 0 && this.singletonMutex.WaitOne(0))
        {
            if (this.TryTakeSignal())
            {
                return true;
            }

            this.singletonMutex.ReleaseMutex();
        }

        // A zero timeout makes the call non-blocking after the first attempt.
        if (timeout == 0)
        {
            return false;
        }

        if (this.singletonMutex.WaitOne(timeout))
        {
            // On success the caller keeps ownership of the singleton mutex.
            if (this.TryTakeSignal())
            {
                return true;
            }

            this.singletonMutex.ReleaseMutex();
        }

        return false;
    }

    private readonly object syncRoot = new object();

    private readonly string mutexName;

    private readonly bool waitForFirstRelease;

    private readonly Mutex singletonMutex;

    private readonly Mutex guardMutex;

    private bool disposed;

    /// <summary>
    /// Static, so all instances in the process share one entry per mutex name.
    /// </summary>
    private static readonly ConcurrentDictionary<string, Counter> counters = new ConcurrentDictionary<string, Counter>();

    private class Counter
    {
        public int SignalCount { get; set; }

        public int InstanceCount { get; set; }
    }
}
