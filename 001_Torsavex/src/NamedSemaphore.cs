/*
 * Wraps a handle that wohvultt returns for a prefixed name, exposes two calls on that handle, and
 * releases it once through the standard dispose pattern.
 */
using System;
internal sealed class NamedSemaphore : wohvulqr, IDisposable
{
    private readonly string name;
    private readonly bool keepName;
    private readonly IntPtr handle;
    private bool disposed;
    private object syncRoot = new object();
    internal NamedSemaphore(string name, bool keepName = false)
    {
        // The parameter itself is reassigned, so the stored name and the name passed to nkqmmbxr
        // both carry the prefix.
        name = wohvumdg.wwilrnpc("\uE6C0\uE68D\uE683\uE6C1", 58984) + name;
        this.name = name;
        this.keepName = keepName;
        handle = wohvultt.nkqmmbxr(name, 0u);
    }
    ~NamedSemaphore()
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
        // The lock and the disposed flag mean that repeated or concurrent calls, including the
        // finalizer's, release the handle only once.
        lock (syncRoot)
        {
            if (disposed)
            {
                return;
            }
            
            wohvultt.nkqmmbxw(handle, false);
            
            // When keepName is true, nkqmmbxx is not called for the name.
            if (!keepName)
            {
                wohvultt.nkqmmbxx(name, false);
            }
            
            disposed = true;
        }
    }
    public void lqfhekpk()
    {
        wohvultt.nkqmmbxs(handle);
    }
    public bool lqfhekpl(int timeout)
    {
        return wohvultt.nkqmmbxt(handle, timeout);
    }
}
