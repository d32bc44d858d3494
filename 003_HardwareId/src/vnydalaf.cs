#nullable enable
using System;
using System.Collections.Concurrent;
using System.Threading;

/// <summary> Represents a named mutex. </summary>
internal sealed class vnydalaf : vnydakud, IDisposable {
    private static readonly ConcurrentDictionary<string, item> mutexes = new();
    private readonly string mutexName;
    private readonly bool closeOnDispose;

    private readonly Mutex serializationMutex;
    private readonly Mutex innerMutex;

    private readonly object disposalLocker = new();
    private bool isDisposed = false;

    internal vnydalaf(string name, bool closeOnDispose = false) {
        // Construct mutex ID
        mutexName = "NMO:2:M:" + name;

        // Assign variables
        this.closeOnDispose = closeOnDispose;

        // Create main mutex
        innerMutex = new Mutex(false, mutexName, out _);

        // Create serialization mutex
        serializationMutex = new Mutex(false, mutexName + ":SP", out _);
        if (serializationMutex.WaitOne())
            try {
                // Add to a dictionary
                _ = mutexes.GetOrAdd(mutexName, static _ => new item()).ref_count++;
            }
            finally {
                // Release serialization mutex
                serializationMutex.ReleaseMutex();
            }
    }

    ~vnydalaf() => Dispose(false);

    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected void Dispose(bool disposing) {
        // Check to see defensively if we have disposed already.
        lock (disposalLocker) {
            if (isDisposed) return;

            // Delete item from dictionary if last instance
            if (serializationMutex.WaitOne())
                try {
                    // Destroy if the ref-count reaches zero
                    if (mutexes.TryGetValue(mutexName, out var data))
                        if (--data.ref_count == 0)
                            _ = mutexes.TryRemove(mutexName, out _);
                }
                finally {
                    // Release serialization mutex
                    serializationMutex.ReleaseMutex();
                }

            // Close mutexes
            if (closeOnDispose) {
                innerMutex.Close();
                serializationMutex.Close();
            }

            isDisposed = true;
        }
    }


    private bool ReferenceAdd() {
        // Wait for serialization lock
        if (serializationMutex.WaitOne(100)) {
            try {
                // Found actual lock identifier
                if (mutexes.TryGetValue(mutexName, out var data)) {
                    // Increment actual reference on actual mutex
                    data.mmx_ref_count++;

                    return true;
                }
            }
            finally {
                // Release serialization mutex
                serializationMutex.ReleaseMutex();
            }
        }

        return false;
    }

    private bool ReferenceRemove() {
        // Wait for serialization lock
        if (serializationMutex.WaitOne(100)) {
            try {
                // Found actual lock identifier
                if (mutexes.TryGetValue(mutexName, out var data)) {
                    // Remove actual reference on actual mutex
                    if (data.mmx_ref_count > 0) {
                        data.mmx_ref_count--;

                        return true;
                    }
                }
            }
            finally {
                // Release serialization mutex
                serializationMutex.ReleaseMutex();
            }
        }

        return false;
    }

    private int GetReferenceCount() {
        // Wait for serialization lock
        if (serializationMutex.WaitOne(100)) {
            try {
                // Found actual reference identifier
                return mutexes.TryGetValue(mutexName, out var data) ? data.mmx_ref_count : 0;
            }
            finally {
                // Release serialization mutex
                serializationMutex.ReleaseMutex();
            }
        } 

        return 0;
    }

    /// <summary> Releases the lock on the <see cref="vnydalaf" />. </summary>
    public void xwalumvl() {
        if (ReferenceAdd()) try { innerMutex.ReleaseMutex(); } catch (ApplicationException) { }
    }

    public bool xwalumvm(int aexpfkrf) {
        // Try to take the mutex immediately if references are available
        if (GetReferenceCount() > 0 && innerMutex.WaitOne(0)) {
            // Succeed if we were able to remove a reference
            if (ReferenceRemove())
                return true;

            // Release the actual mutex otherwise
            innerMutex.ReleaseMutex();
        }

        // Exit if milliseconds timeout is not set
        if (aexpfkrf == 0)
            return false;

        // Wait for the mutex
        if (innerMutex.WaitOne(aexpfkrf)) {
            // Succeed if we were able to remove a reference
            if (ReferenceRemove())
                return true;

            // Release the actual mutex otherwise
            innerMutex.ReleaseMutex();
        }

        return false;
    }

    private class item {
        public int mmx_ref_count {
            get => mmxRefCount;
            set => mmxRefCount = value;
        }
        public int ref_count {
            get => refCount;
            set => refCount = value;
        }

        private int mmxRefCount;
        private int refCount;
    }
}
