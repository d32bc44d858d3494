/*
 * Wraps a named system semaphore with a maximum count of one, so every process that builds it with
 * the same name shares one lock that WaitOne takes and ReleaseLock returns.
 */
using System;
using System.Threading;

namespace Torsavex.Licensing
{
    internal sealed class GlobalWaitHandle : WaitHandle, IDisposable
    {
        private readonly Semaphore semaphore;

        #region Constructor

        internal GlobalWaitHandle(string ipcName)
        {
            bool isNewLock;
            // The "Global_" prefix is added here, so callers pass the bare name.
            this.semaphore = new Semaphore(1, 1, "Global_" + ipcName, out isNewLock);
        }

        #endregion
        #region Public methods

        public void Dispose()
        {
            this.semaphore.Dispose();
        }

        public void ReleaseLock()
        {
            // Call this only after a successful WaitOne, because releasing when the count is
            // already one throws SemaphoreFullException.
            this.semaphore.Release();
        }

        public bool WaitOne(int timeout)
        {
            return this.semaphore.WaitOne(timeout);
        }

        #endregion
    }
}
