/*
 * Wraps a named POSIX semaphore from Semaphores as a mutex-style handle. The constructor opens or
 * creates the semaphore under a prefixed name. Wait and Release map to entering and posting.
 * Dispose closes the handle once and, if requested, also unlinks the name.
 */
using System;
using System.Threading;

#pragma warning disable

sealed class SemaphoreSlim : IMutexHandle, IDisposable
{
    private readonly string semName;
    private readonly bool destroyOtherProcesses;
    private readonly IntPtr Handle;

    private bool disposed;
    private object lockIt = new();

    internal SemaphoreSlim(string semName, bool destroyOtherProcesses = false)
    {
        semName = $"{nameof(SemaphoreSlim)}{semName}";

        this.semName = semName;

        this.destroyOtherProcesses = destroyOtherProcesses;

        // With an initial count of 0, a newly created semaphore makes the first Wait block until
        // some holder calls Release.
        Handle = Semaphores.Open(semName, 0);
    }

    ~SemaphoreSlim()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);

        GC.SuppressFinalize(this);
    }

    protected void Dispose(bool disposing)
    {
        // The lock and the disposed flag make repeated Dispose calls close the handle only once.
        lock (lockIt)
        {
            if (disposed)
            {
                return;
            }

            Semaphores.Close(Handle, false);

            if (destroyOtherProcesses)
            {
                Semaphores.Destroy(semName, false);
            }

            disposed = true;
        }
    }

    public void Release()
    {
        Semaphores.Exit(Handle);
    }

    public bool Wait(int timeout)
    {
        return Semaphores.Enter(Handle, timeout);
    }
}
