/*
 * Wraps a POSIX named semaphore. The constructor opens it, or creates it with a count of zero.
 * Wait and Release pass straight to PosixSemaphore. Dispose, or the finalizer, closes the handle
 * once and unlinks the name only if asked.
 */
using System;

#pragma warning disable IDE1006 // Naming Styles

internal sealed class NamedSemaphore : xcjfowdf, IDisposable
{
    private readonly string name;

    private readonly bool unlinkOnDispose;

    private readonly nint handle;

    private bool disposed;

    private object syncRoot = new object();

    internal NamedSemaphore(string name, bool unlinkOnDispose = false)
    {
        // The prefix is added before opening, so the stored name matches what Unlink later
        // receives.
        this.name = name = xcjfowkc.mpsvpjxl("", 0xEC8D) + name;
        this.unlinkOnDispose = unlinkOnDispose;
        handle = PosixSemaphore.Open(name, 0);
    }

    ~NamedSemaphore()
    {
        Dispose(disposing: false);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected void Dispose(bool disposing)
    {
        // The lock and the disposed flag close the handle at most once, even when Dispose is
        // called from several threads.
        lock (syncRoot)
        {
            if (!disposed)
            {
                PosixSemaphore.Close(handle);
                if (unlinkOnDispose)
                {
                    PosixSemaphore.Unlink(name);
                }

                disposed = true;
            }
        }
    }

    public void Release()
    {
        PosixSemaphore.Release(handle);
    }

    public bool Wait(int millisecondsTimeout)
    {
        return PosixSemaphore.Wait(handle, millisecondsTimeout);
    }
}
