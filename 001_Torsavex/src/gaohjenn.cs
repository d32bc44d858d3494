using System;

/// <summary>
/// Wraps a named semaphore opened through the librt bindings in gaohjenk. The constructor prefixes
/// the name, opens the semaphore and keeps the handle, and uppljxht and uppljxhu forward that
/// handle to gaohjenk for release and timed wait.
/// </summary>
internal sealed class gaohjenn : gaohjeki, IDisposable
{
    private readonly string semaphoreName;

    private readonly bool isOwner;

    private readonly IntPtr handle;

    private bool disposed;

    private object syncRoot = new object();

    internal gaohjenn(string name, bool isOwner = false)
    {
        // The prefixed name is both stored and used for the open call, so semaphoreName never
        // holds the caller's bare name.
        semaphoreName = name = gaohjexm.ioqrfqfs(42476) + name;
        this.isOwner = isOwner;
        handle = gaohjenk.rhaovgqk(name, (uint)gaohjexn.ioqrfqfw(1));
    }

    ~gaohjenn()
    {
        // The finalizer passes Dispose(bool) the result of comparing gaohjexn.ioqrfqfw(1) with
        // zero.
        Dispose(gaohjexn.ioqrfqfw(1) != 0);
    }

    public void Dispose()
    {
        gaohjexx.ioqrfqgq(4555125, null, this, null);
    }

    protected void Dispose(bool disposing)
    {
        gaohjexx.ioqrfqgq(4556668, null, this, new object[1] { disposing });
    }

    public void uppljxht() => gaohjenk.rhaovgql(handle);

    public bool uppljxhu(int timeout) => gaohjenk.rhaovgqh(handle, timeout);
}
