using System;
using System.Threading;

// ReSharper disable once CheckNamespace
internal sealed class xcjfowiy : xcjfowdf, IDisposable
{
    private readonly Semaphore semaphore;

    internal xcjfowiy(string name)
    {
        semaphore = new Semaphore(0, int.MaxValue, "Global\\" + name, out var _);
    }

    #region IDisposable Members

    public void Dispose()
    {
        semaphore.Dispose();
    }

    #endregion

    /// <summary>
    ///     Exits the semaphore.
    /// </summary>
    public void xxojpflu()
    {
        semaphore.Release();
    }

    /// <summary>
    ///     Blocks the current thread until the current semaphore receives a signal, using a 32-bit signed integer to specify
    ///     the time interval.
    /// </summary>
    public bool xxojpflv(int millisecondsTimeout)
    {
        return semaphore.WaitOne(millisecondsTimeout);
    }
}
