/*
 * Wraps a named system semaphore whose name is a fixed prefix plus the given name, so callers
 * using the same name share one count. One method releases a slot, and the other waits up to a
 * timeout and returns whether a slot was taken.
 */
using System;
using System.Threading;

internal sealed class kqbemohi : kqbemoed, IDisposable
{
    private readonly Semaphore semaphore;
    
    internal kqbemohi(string name)
    {
        bool createdNew;
        semaphore = new Semaphore(kqbemorz.uivysowx(0), kqbemorz.uivysowx(157), kqbemory.uivysowt(6956) + name, out createdNew);
    }

    public void Dispose()
    {
        semaphore.Dispose();
    }

    public void wngsyuek()
    {
        semaphore.Release();
    }

    public bool wngsyuel(int millisecondsTimeout)
    {
        return semaphore.WaitOne(millisecondsTimeout);
    }
}
