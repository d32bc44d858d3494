/*
 * Wraps a named semaphore so processes passing the same key share one count, with timed waits and
 * releases.
 */
using System;
using System.Xml.Serialization;

using Torsavex.Licensing;

using System.Security.Cryptography;


namespace Torsavex.Licensing
{
    /// <summary>
    /// Local implementation of the semaphore
    /// </summary>
    internal sealed class LocalSemaphore : ISemaphore, IDisposable
    {

        private readonly System.Threading.Semaphore _semaphore;

        internal LocalSemaphore(string key)
        {
            bool createdNew;
            // Callers with the same key open the same Global\ object; the count starts at zero, so
            // WaitOne blocks until some Release, and it cannot exceed 1024.
            _semaphore = new System.Threading.Semaphore(0, 1024, @"Global\TorsavexLicensingIpcSemaphoreKey" + key, out createdNew);
        }

        public void Dispose()
        {
            _semaphore.Dispose();
        }

        public void Release()
        {
            _semaphore.Release();
        }

        public bool WaitOne(int millisecondsTimeout)
        {
            return _semaphore.WaitOne(millisecondsTimeout);
        }
    }
}
