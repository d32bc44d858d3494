/*
 * Wraps a POSIX named semaphore: the constructor prefixes the name with lygdueri.tmpqetyn and
 * opens it with an initial count of zero, rfakjwzb releases one count, rfakjwzc waits up to a
 * timeout in milliseconds, and disposal closes the handle and optionally unlinks the name.
 */
using System;
using System.Runtime.Versioning;

[SupportedOSPlatform("Linux")]
internal sealed class LinuxNamedSemaphore : efcrdmas, IDisposable
    {
        private readonly string name;
        private readonly bool unlinkOnDispose;
        private readonly IntPtr handle;
        private bool disposed;
        private object syncRoot = new();

        internal LinuxNamedSemaphore(string name, bool unlinkOnDispose = false)
        {
            // The prefixed name is kept in the field so Unlink later removes the same name Open
            // used.
            this.name = name = lygdueri.tmpqetyn + name;
            this.unlinkOnDispose = unlinkOnDispose;
            handle = PosixSemaphoreNative.Open(name, 0u);
        }

        ~LinuxNamedSemaphore() => Dispose(false);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            // The lock and flag make close and unlink run at most once, even when Dispose is
            // called repeatedly.
            lock (syncRoot)
            {
                if (disposed)
                {
                    return;
                }

                PosixSemaphoreNative.Close(handle);
                if (unlinkOnDispose)
                {
                    PosixSemaphoreNative.Unlink(name);
                }

                disposed = true;
            }
        }

        public void rfakjwzb() => PosixSemaphoreNative.Release(handle);

        public bool rfakjwzc(int millisecondsTimeout) => PosixSemaphoreNative.Wait(handle, millisecondsTimeout);
    }
