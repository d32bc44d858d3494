/*
 * Wraps a named native semaphore whose name is a fixed prefix plus the caller's name, so instances
 * opened with the same name share one count. Wait and Post pass the handle opened in the
 * constructor to NativeSemaphore. Disposal closes that handle once, whether it is reached from
 * Dispose or from the finalizer.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Torsavex.Licensing
{
    internal sealed partial class PipeSemaphore : ISemaphore, IDisposable
    {
        #region Fields

        private readonly string _name;
        private readonly bool _waitForAllAccess;
        private readonly IntPtr _handle;
        private bool _disposed;
        private object _syncRoot = new object();

        #endregion

        #region Constructors

        [SuppressMessage("Usage", "CC0022:Should dispose object")]
        internal PipeSemaphore(string name, bool waitForAllAccess = false)
        {
            _waitForAllAccess = waitForAllAccess;
            _name = name = PIPE_NAME_PREFIX + name;
            _handle = NativeSemaphore.Open(name, 0u);
        }

        #endregion

        #region Destructor

        ~PipeSemaphore()
        {
            Dispose(false);
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag is checked again inside the lock, so two threads racing to dispose cannot both
        /// close the handle.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                lock (_syncRoot)
                {
                    if (!_disposed)
                    {
                        if (disposing)
                        {
                            GC.SuppressFinalize(this);
                        }

                        // Runs on both the Dispose and the finalizer path because the handle is
                        // unmanaged.
                        NativeSemaphore.Close(_handle);
                        _disposed = true;
                    }
                }
            }
        }

        public void Post()
        {
            NativeSemaphore.Post(_handle);
        }

        /// <summary>
        /// The result and the meaning of the timeout come from NativeSemaphore.Wait.
        /// </summary>
        public bool Wait(int millisecondsTimeout)
        {
            return NativeSemaphore.Wait(_handle, millisecondsTimeout);
        }

        #endregion
    }
}
