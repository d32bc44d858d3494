/*
 * Wraps a named system semaphore that starts with no free slots, so Wait blocks until someone
 * calls Release on the same name or the timeout passes.
 */
using System;
using System.Threading;

internal sealed class NamedSemaphoreSignal : IInstanceSignal, IDisposable
{
    private readonly Semaphore semaphore;

    internal NamedSemaphoreSignal(string name)
    {
        // The created flag is discarded, so an existing semaphore with this prefixed name is
        // simply opened.
        semaphore = new Semaphore(0, int.MaxValue, StringTable.Get("", 62167) + name, out bool _);
    }

    public void Dispose()
    {
        semaphore.Dispose();
    }

    public void Release()
    {
        semaphore.Release();
    }

    public bool Wait(int timeout)
    {
        return semaphore.WaitOne(timeout);
    }
}
