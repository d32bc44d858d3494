/*
 * Acts as a cross-process lock through a named semaphore with one free slot: WaitOne claims it
 * within a timeout and Release returns it, so each successful wait needs one matching release.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace Torsavex.Licensing
{
    // Cross process mutex
    internal sealed class EnhancedMutex : WaitHandleBase, IDisposable
    {
        private readonly Semaphore _sem;

        internal EnhancedMutex(string name)
        {
            var initiallyOwned = false;

            this._sem = new Semaphore(1, 1, "BBL" + name, out initiallyOwned);
        }

        public void Dispose() => this._sem.Dispose();

        public void Release() => this._sem.Release();

        public bool WaitOne(int millisecondsTimeout) => this._sem.WaitOne(millisecondsTimeout);
    }
}
