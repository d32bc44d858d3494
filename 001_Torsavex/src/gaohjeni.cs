/*
 * Wraps a named semaphore opened through gaohjenf. The constructor prefixes the name, opens the
 * semaphore and keeps the handle, while uppljxht and uppljxhu pass that handle on for release and
 * timed wait.
 */
using System;

internal sealed class gaohjeni : gaohjeki, IDisposable
{
    private readonly string semaphoreName;

    private readonly bool isOwner;

    private readonly IntPtr handle;

    private bool disposed;

    private object syncRoot = new object();

    internal gaohjeni(string name, bool isOwner = false)
    {
        // Only the prefixed name, not the caller's, is stored in semaphoreName and passed to the
        // open call.
        semaphoreName = name = gaohjexm.ioqrfqfs(42465) + name;
        this.isOwner = isOwner;
        handle = gaohjenf.avcqvbux(name, (uint)gaohjexn.ioqrfqfw(1));
    }

    ~gaohjeni()
    {
        // The finalizer calls Dispose(bool) with the result of comparing gaohjexn.ioqrfqfw(1)
        // against zero.
        Dispose(gaohjexn.ioqrfqfw(1) != 0);
    }

    public void Dispose()
    {
        gaohjexx.ioqrfqgq(4668139, null, this, null);
    }

    protected void Dispose(bool disposing)
    {
        gaohjexx.ioqrfqgq(4667613, null, this, new object[1] { disposing });
    }

    public void uppljxht() => gaohjenf.avcqvbuy(handle);

    public bool uppljxhu(int timeout) => gaohjenf.avcqvbuz(handle, timeout);
}
