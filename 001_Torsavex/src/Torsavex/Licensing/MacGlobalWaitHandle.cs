/*
 * Provides a cross-process lock on macOS through a named native semaphore that MacSemaphoreHelper
 * creates or opens with an initial count of one. WaitOne takes it within a timeout and ReleaseLock
 * returns it, and a holder should release only after a successful wait.
 */
using System;
using System.Threading;

namespace Torsavex.Licensing
{
    internal sealed partial class MacGlobalWaitHandle : WaitHandle, IDisposable
    {
        private readonly string _name;
        private readonly bool _releaseLockFirst;
        private readonly IntPtr _handle;
        private bool _disposed;
        private object _syncRoot = new object();

        #region Constructor
        internal MacGlobalWaitHandle(string name, bool releaseLockFirst = false)
        {
            // Prefixes "Global" with no underscore and writes the result back to name, so the
            // semaphore is opened under the prefixed name.
            this._name = name = "Global" + name;
            this._releaseLockFirst = releaseLockFirst;
            this._handle = MacSemaphoreHelper.CreateOrOpenSemaphore(name, 1);
        }

        ~MacGlobalWaitHandle()
        {
            Dispose(true);
        }
        #endregion
        #region Public methods
        public void ReleaseLock()
        {
            MacSemaphoreHelper.ReleaseSemaphore(this._handle);
        }
        /// <summary>
        /// Returns false when the semaphore is not obtained within the timeout.
        /// </summary>
        public bool WaitOne(int timeout)
        {
            return MacSemaphoreHelper.WaitSemaphore(this._handle, timeout);
        }
        #endregion
    }
}
