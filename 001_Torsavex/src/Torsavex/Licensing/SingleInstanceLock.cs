/*
 * Wraps a named system semaphore with a single slot, so holders that use the same name, even
 * across processes, take turns.
 */
using System;
using System.Threading;

namespace Torsavex.Licensing
{
    internal sealed class SingleInstanceLock : xigutlvb, IDisposable
    {
        private readonly Semaphore semaphore;

        internal SingleInstanceLock(string name)
        {
            bool createdNew;
            // The name is the fixed prefix plus the argument, and both the initial and maximum
            // counts are 1.
            semaphore = new Semaphore(1, 1, "Torsavex.Licensing.SingleInstance" + name, out createdNew);
        }

        public void Dispose() => semaphore.Dispose();

        /// <summary>
        /// Releasing when the slot is already free throws SemaphoreFullException, because the
        /// maximum count is 1.
        /// </summary>
        public void xsvlhbuz() => semaphore.Release();
        /// <summary>
        /// Returns true if the slot was taken within timeout milliseconds; a timeout of -1 waits
        /// without limit.
        /// </summary>
        public bool xsvlhbva(int timeout) => semaphore.WaitOne(timeout);
    }
}
