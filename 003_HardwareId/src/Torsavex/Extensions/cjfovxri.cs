/*
 * Holds one named semaphore opened through NamedSemaphoreNative and exposes release and timed wait
 * on its handle. The name gets a fixed prefix and the semaphore opens with count zero, so a wait
 * blocks until some holder releases. Disposal, from Dispose or the finalizer, runs its close and
 * optional unlink once under a lock.
 */
using System;

namespace Torsavex.Extensions
{
    internal sealed class cjfovxri : cjfovxkz, IDisposable
    {
        private readonly string semaphoreName;
        private readonly bool unlinkOnDispose;
        private readonly IntPtr handle;
        private bool disposed;
        private object syncRoot = new object();

        internal cjfovxri(string name, bool unlinkOnDispose = false)
        {
            // The prefixed name is stored so that Unlink on disposal removes the same name that
            // Open used.
            name = cjfovxsb.gtvsgygr("", 58975) + name;

            semaphoreName = name;
            handle = NamedSemaphoreNative.Open(name, 0);
            this.unlinkOnDispose = unlinkOnDispose;
        }

        ~cjfovxri() => Dispose(false);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            lock (syncRoot)
            {
                if (!disposed)
                {
                    NamedSemaphoreNative.Close(handle);

                    if (unlinkOnDispose)
                    {
                        NamedSemaphoreNative.Unlink(semaphoreName);
                    }

                    disposed = true;
                }
            }
        }

        public void xkksuoot()
        {
            NamedSemaphoreNative.Release(handle);
        }

        public bool xkksuoou(int timeout)
        {
            return NamedSemaphoreNative.Wait(handle, timeout);
        }
    }
}
