/*
 * Provides a lock named under the Global\ prefix, so the main mutex is shared across processes and
 * sessions. A second named mutex guards a static, in-process table of counters keyed by that name.
 * Constructing an instance raises the name's RefCount and Dispose lowers it, dropping the entry at
 * zero. Release records a signal and gives up the main mutex. Wait succeeds only when it holds the
 * main mutex and can consume a recorded signal; on success it returns with the mutex still held.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Torsavex.Licensing.Properties {
    internal sealed class NativeGlobalLock : IGlobalLock, IDisposable {

        /// <summary>
        /// Static, so every instance in this process with the same name shares one entry, but other
        /// processes keep their own table.
        /// </summary>
        private static readonly ConcurrentDictionary<string, SyncInfo> syncInfos =
            new ConcurrentDictionary<string, SyncInfo>();

        private readonly string name;
        private readonly bool closeHandlesOnDispose;
        private readonly Mutex mutex;
        private readonly Mutex refCountMutex;
        private readonly object disposeLock = new object();
        private bool disposed;

        /// <summary>
        /// SignalCount counts Release calls not yet consumed by Wait; RefCount counts live
        /// instances for the name.
        /// </summary>
        private class SyncInfo {
            public int SignalCount { get; set; }
            public int RefCount { get; set; }
        }

        internal NativeGlobalLock(string name, bool closeHandlesOnDispose = false) {
            this.name = $@"Global\{name}";
            // createdNew is discarded, so opening an existing mutex and creating a new one behave
            // the same.
            refCountMutex = new Mutex(false, this.name + "_RefCount", out _);
            this.closeHandlesOnDispose = closeHandlesOnDispose;
            mutex = new Mutex(false, this.name, out _);

            if (refCountMutex.WaitOne()) {
                try {
                    syncInfos.GetOrAdd(this.name, _ => new SyncInfo()).RefCount++;
                }
                finally {
                    refCountMutex.ReleaseMutex();
                }
            }
        }

        ~NativeGlobalLock() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing) {
            lock (disposeLock) {
                if (disposed) {
                    return;
                }

                if (refCountMutex.WaitOne()) {
                    try {
                        if (syncInfos.TryGetValue(name, out SyncInfo info)) {
                            info.RefCount--;
                            if (info.RefCount == 0) {
                                // Removing the entry at zero also discards any unconsumed
                                // SignalCount, so a later instance with this name starts from
                                // zero.
                                syncInfos.TryRemove(name, out _);
                            }
                        }
                    }
                    finally {
                        refCountMutex.ReleaseMutex();
                    }
                }

                if (closeHandlesOnDispose) {
                    mutex.Close();
                    refCountMutex.Close();
                }

                disposed = true;
            }
        }

        private bool TryIncrementSignalCount() {
            // Gives up after 100 ms and reports false; it also reports false when no entry exists
            // for the name.
            if (refCountMutex.WaitOne(100)) {
                try {
                    if (syncInfos.TryGetValue(name, out SyncInfo synchronizationInfo)) {
                        synchronizationInfo.SignalCount++;
                        return true;
                    }
                }
                finally {
                    refCountMutex.ReleaseMutex();
                }
            }
            return false;
        }

        private bool TryDecrementSignalCount() {
            if (refCountMutex.WaitOne(100)) {
                try {
                    // Refuses to go below zero, so Wait can't succeed without a matching Release.
                    if (syncInfos.TryGetValue(name, out SyncInfo synchronizationInfo) &&
                        synchronizationInfo.SignalCount > 0) {
                        synchronizationInfo.SignalCount--;
                        return true;
                    }
                }
                finally {
                    refCountMutex.ReleaseMutex();
                }
            }
            return false;
        }

        private int GetSignalCount() {
            if (refCountMutex.WaitOne(100)) {
                try {
                    return syncInfos.TryGetValue(name, out SyncInfo synchronizationInfo)
                        ? synchronizationInfo.SignalCount
                        : 0;
                }
                finally {
                    refCountMutex.ReleaseMutex();
                }
            }
            return 0;
        }

        /// <summary>
        /// The signal is recorded before the mutex is released; ReleaseMutex throws
        /// ApplicationException when the calling thread doesn't own the mutex, which is ignored and
        /// leaves the increment in place.
        /// </summary>
        public void Release() {
            if (TryIncrementSignalCount()) {
                try {
                    mutex.ReleaseMutex();
                }
                catch (ApplicationException) {
                }
            }
        }

        public bool Wait(int millisecondsTimeout) {
            // Fast path: with a pending signal, take the mutex only if it is free right now.
            if (GetSignalCount() > 0 && mutex.WaitOne(0)) {
                if (TryDecrementSignalCount()) {
                    return true;
                }
                // Holding the mutex with no signal to consume counts as failure, so it is handed
                // back.
                mutex.ReleaseMutex();
            }

            // A zero timeout means a single try, and the fast path above was that try.
            if (millisecondsTimeout == 0) {
                return false;
            }

            // Example: after one Release, Wait(500) gets the mutex, takes SignalCount from 1 to 0
            // and returns true still owning it; a second Wait that gets the mutex finds 0,
            // releases it and returns false.
            if (mutex.WaitOne(millisecondsTimeout)) {
                if (TryDecrementSignalCount()) {
                    return true;
                }
                mutex.ReleaseMutex();
            }

            return false;
        }
    }
}
