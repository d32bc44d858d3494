/*
 * Calls the POSIX semaphore functions in libSystem through P/Invoke and turns their errno codes
 * into .NET exceptions. Open creates or opens a named semaphore and returns the raw handle that
 * Release, Wait and Close then take; Unlink removes the name. Wait either blocks in sem_wait or
 * polls sem_trywait until a millisecond timeout passes. Close and Unlink swallow failures unless
 * throwOnError is set.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

internal static class PosixSemaphore
{
    [DllImport("libSystem.dylib", SetLastError = true)]
    private static extern IntPtr sem_open(
      [MarshalAs(UnmanagedType.LPStr)] string name,
      int oflag,
      uint mode,
      uint value);

    [DllImport("libSystem.dylib", SetLastError = true)]
    private static extern int sem_post(IntPtr sem);

    [DllImport("libSystem.dylib", SetLastError = true)]
    private static extern int sem_wait(IntPtr sem);

    [DllImport("libSystem.dylib", SetLastError = true)]
    private static extern int sem_trywait(IntPtr sem);

    [DllImport("libSystem.dylib", SetLastError = true)]
    private static extern int sem_unlink([MarshalAs(UnmanagedType.LPStr)] string name);

    [DllImport("libSystem.dylib", SetLastError = true)]
    private static extern int sem_close(IntPtr sem);

    /// <summary>
    /// sem_open signals failure by returning a pointer equal to -1, not null.
    /// </summary>
    private static readonly IntPtr SemFailed = new IntPtr(-1);

    /// <summary>
    /// SetLastError on each import makes this read the errno left by the last native call on this
    /// thread.
    /// </summary>
    private static int LastError => Marshal.GetLastWin32Error();

    internal static IntPtr Open(string name, uint initialValue)
    {
        // Mode 511 is octal 0777. initialValue only takes effect when the semaphore is newly
        // created.
        IntPtr handle = PosixSemaphore.sem_open(name, 512, 511U, initialValue);
        if (handle != SemFailed)
        {
            return handle;
        }
        Exception exception;
        // The switch maps errno values to exception types; any unlisted code goes to qqdebwdv with
        // the raw number.
        int error = LastError;
        switch (error)
        {
            case 4:
                exception = new OperationCanceledException();
                break;
            case 12:
                exception = new InsufficientMemoryException();
                break;
            case 13:
                exception = new qqdebwdz();
                break;
            case 17:
                exception = new qqdebwdy();
                break;
            case 22:
                exception = new ArgumentException(
                  string.Format(qqdebwev.pgnfnahx("", 58484), (object)32767),
                  qqdebwev.pgnfnahx("", 57653));
                break;
            case 23:
                exception = new qqdebwdv(qqdebwev.pgnfnahx("", 59399));
                break;
            case 24:
                exception = new qqdebwdv(qqdebwev.pgnfnahx("", 61518));
                break;
            case 63:
                exception = new ArgumentException(
                  qqdebwev.pgnfnahx("", 60859),
                  qqdebwev.pgnfnahx("", 59705));
                break;
            default:
                exception = new qqdebwdv(LastError);
                break;
        }
        throw exception;
    }

    internal static void Release(IntPtr handle)
    {
        // sem_post returns 0 on success; any other result reads errno to pick the exception.
        if (PosixSemaphore.sem_post(handle) == 0)
        {
            return;
        }
        Exception exception;
        int error = LastError;
        switch (error)
        {
            case 22:
                exception = new qqdebwdw();
                break;
            // 84 is reported to the caller as a full semaphore.
            case 84:
                exception = new SemaphoreFullException();
                break;
            default:
                exception = new qqdebwdv(LastError);
                break;
        }
        throw exception;
    }

    internal static bool Wait(IntPtr handle, int timeout)
    {
        // -1 means no timeout, following the usual .NET convention for an infinite wait.
        if (timeout == -1)
        {
            PosixSemaphore.WaitIndefinitely(handle);
        }
        else
        {
            // The timed path polls. Each failed sem_trywait yields the thread and retries, and the
            // method returns false once elapsed wall-clock time exceeds timeout. A timeout of 0
            // still gets one attempt.
            DateTime now = DateTime.Now;
            while (!PosixSemaphore.TryWait(handle))
            {
                if ((DateTime.Now - now).TotalMilliseconds > timeout)
                {
                    return false;
                }
                Thread.Yield();
            }
        }
        return true;
    }

    private static void WaitIndefinitely(IntPtr handle)
    {
        // A wait interrupted by a signal (errno 4) jumps back here and waits again instead of
        // failing.
        retry:
        if (PosixSemaphore.sem_wait(handle) == 0)
        {
            return;
        }
        Exception exception;
        int error = LastError;
        switch (error)
        {
            case 4:
                goto retry;
            case 11:
                exception = new qqdebwdv(qqdebwev.pgnfnahx("", 58770));
                break;
            case 22:
                exception = new qqdebwdw();
                break;
            default:
                exception = new qqdebwdv(LastError);
                break;
        }
        throw exception;
    }

    private static bool TryWait(IntPtr handle)
    {
        if (PosixSemaphore.sem_trywait(handle) == 0)
        {
            return true;
        }
        int error = LastError;
        switch (error)
        {
            case 4:
                throw new OperationCanceledException();
            case 11:
                throw new qqdebwdv(qqdebwev.pgnfnahx("", 60760));
            case 22:
                throw new qqdebwdw();
            // 35 means the count is currently zero, so the caller keeps polling rather than
            // failing.
            case 35:
                return false;
            default:
                throw new qqdebwdv(LastError);
        }
    }

    internal static void Close(IntPtr handle, bool throwOnError = false)
    {
        try
        {
            // Errors are raised only when throwOnError is true. Otherwise failures are swallowed,
            // including exceptions from the native call itself.
            if (PosixSemaphore.sem_close(handle) == 0)
            {
                return;
            }
            if (throwOnError)
            {
                if (LastError == 22)
                {
                    throw new qqdebwdw();
                }
                throw new qqdebwdv(LastError);
            }
        }
        catch (Exception)
        {
            // The rethrow keeps the original exception, including the one raised just above, when
            // the caller asked for errors.
            if (throwOnError)
            {
                throw;
            }
        }
    }

    internal static void Unlink(string name, bool throwOnError = false)
    {
        try
        {
            // Unlinking removes only the name; handles that are already open stay usable until
            // they are closed.
            if (PosixSemaphore.sem_unlink(name) == 0)
            {
                return;
            }
            if (throwOnError)
            {
                Exception exception;
                int error = LastError;
                switch (error)
                {
                    case 2:
                        exception = new qqdebwdx();
                        break;
                    case 13:
                        exception = new qqdebwdz();
                        break;
                    case 63:
                        exception = new ArgumentException(qqdebwev.pgnfnahx("", 61691), qqdebwev.pgnfnahx("", 57562));
                        break;
                    default:
                        exception = new qqdebwdv(LastError);
                        break;
                }
                throw exception;
            }
        }
        catch (Exception)
        {
            if (throwOnError)
            {
                throw;
            }
        }
    }
}
