using System;
using System.Security.Cryptography;
using System.Threading;

#nullable enable

/// <summary>
/// Named lock shared across processes, backed by a semaphore.
/// </summary>
internal sealed class Mutex : IMutex, IDisposable
{
    private readonly System.Threading.Semaphore mySemaphore;

    /// <summary>
    /// Creates a semaphore's instance using a certain name.
    /// </summary>
    /// <param name="name">the Application Identifier</param>
    internal Mutex(string name)
    {
        mySemaphore = new System.Threading.Semaphore(initialCount: 1,
                                                     maximumCount: 1,
                                                     name: "ApplicationIdentifier" + name,
                                                     createdNew: out var result);
    }

    /// <summary>
    /// Releases the underlying semaphore. 
    /// </summary>
    public void Dispose()
    {
        mySemaphore.Dispose();
    }

    /// <summary>
    /// Releases the mutex.
    /// </summary>
    public void Release()
    {
        mySemaphore.Release();
    }

    /// <summary>
    /// Acquires the mutex.
    /// </summary>
    /// <param name="timeOutMilliseconds">millisecond value has to be less than 2147483647 or -1 for infinity, if 0 then checks the status and immediately return</param>
    /// <returns>true if successfull, false on Locked</returns>
    public bool WaitOne(int timeOutMilliseconds)
    {
        return mySemaphore.WaitOne(timeOutMilliseconds);
    }
}
