/// <summary>
/// Wraps a named POSIX semaphore, which is opened, or created with a zero count, when the object is
/// constructed. Wait and Release forward to PosixSemaphoreNative. Teardown closes the handle once,
/// unlinks the name if requested, and can run from Dispose or the finalizer.
/// </summary>
internal sealed class PosixNamedSemaphore : INamedSemaphore, System.IDisposable
{
    private readonly string name;
    private readonly bool unlinkOnDispose;
    private readonly System.IntPtr handle;
    private bool disposed;
    private object syncRoot = new object();
    internal PosixNamedSemaphore(string name, bool unlinkOnDispose = false)
    {
        // The prefixed name is stored so that Dispose unlinks exactly the name that was opened.
        this.name = name = StringTable.Get("", 62021) + name;
        this.unlinkOnDispose = unlinkOnDispose;
        handle = PosixSemaphoreNative.Open(name, 0u);
    }
    ~PosixNamedSemaphore()
    {
        Dispose(false);
    }
    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
    protected void Dispose(bool disposing)
    {
        object lockObject = syncRoot;
        bool lockTaken = false;
        try {
            System.Threading.Monitor.Enter(lockObject, ref lockTaken);
            // This flag is checked under the lock, so Dispose and the finalizer cannot close the
            // handle twice.
            if (disposed) {
                return;
            }
            // Close and Unlink get throwOnError false, so teardown failures are ignored and the
            // finalizer does not throw.
            PosixSemaphoreNative.Close(handle, false);
            if (unlinkOnDispose) {
                PosixSemaphoreNative.Unlink(name, false);
            }
            disposed = true;
        } finally {
            if (lockTaken) {
                System.Threading.Monitor.Exit(lockObject);
            }
        }
    }
    public void Release()
    {
        PosixSemaphoreNative.Release(handle);
    }
    public bool Wait(int millisecondsTimeout)
    {
        return PosixSemaphoreNative.Wait(handle, millisecondsTimeout);
    }
}
