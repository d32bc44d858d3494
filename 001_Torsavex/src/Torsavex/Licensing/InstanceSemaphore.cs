/*
 * Wraps a named operating-system semaphore, so every process that opens the same name shares one
 * count. ubfkwhdm waits up to a timeout and reports whether a slot was taken, and ubfkwhdl gives
 * one back.
 */
#pragma warning disable
using System;
using System.Threading;

namespace Torsavex.Licensing
{
    internal sealed class InstanceSemaphore : lmsfggze, IDisposable
    {
        private readonly Semaphore semaphore;

        internal InstanceSemaphore(string name)
        {
            // The name is a fixed prefix plus the caller's name; createdNew is ignored, so opening
            // an existing semaphore behaves like creating one.
            semaphore = new Semaphore(lmsfghna.obehuwyw(0), lmsfghna.obehuwyw(157), lmsfghmz.obehuwys(5750) + name, out bool createdNew);
        }

        public void Dispose()
        {
            semaphore.Dispose();
        }

        public void ubfkwhdl()
        {
            semaphore.Release();
        }

        public bool ubfkwhdm(int millisecondsTimeout)
        {
            return semaphore.WaitOne(millisecondsTimeout);
        }
    }
}
