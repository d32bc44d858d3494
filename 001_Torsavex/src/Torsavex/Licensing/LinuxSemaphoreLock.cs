/*
 * Holds a semaphore handle obtained from LinuxSemaphore.rtnyrnsd with the value 1, and passes that
 * handle to other LinuxSemaphore helpers.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed partial class LinuxSemaphoreLock : xigutlvb, IDisposable
    {
        private object syncRoot = new object();
        private readonly string semaphoreName;
        private readonly bool persist;
        private readonly IntPtr semaphore;
        private bool disposed;

        internal LinuxSemaphoreLock(string name, bool persist = false)
        {
            // POSIX semaphore names need a leading slash, so "abc" becomes "/abc"; the parameter
            // is reassigned so rtnyrnsd receives that form too.
            this.semaphoreName = name = "/" + name;
            this.persist = persist;
            this.semaphore = LinuxSemaphore.rtnyrnsd(name, (uint)1);
        }

        ~LinuxSemaphoreLock()
        {
            this.Dispose(true);
        }

        public void xsvlhbuz() => LinuxSemaphore.rtnyrnse(this.semaphore);

        public bool xsvlhbva(int delay) => LinuxSemaphore.rtnyrnsa(this.semaphore, delay);
    }
}
