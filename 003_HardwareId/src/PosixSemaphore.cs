/*
 * Calls the POSIX named-semaphore functions in librt and turns their errno results into .NET
 * exceptions. Open returns a native handle that Wait, Release and Close then take, and Unlink
 * removes the name. Waits restart when a signal interrupts them. Close and Unlink stay silent on
 * failure unless throwOnError is set.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

internal static class PosixSemaphore
{
    /// <summary>
    /// These are errno values as numbered on Linux; ETIMEDOUT and EOVERFLOW in particular differ on
    /// other systems.
    /// </summary>
    private const int ENOENT = 2;
    private const int EINTR = 4;
    private const int ENOMEM = 12;
    private const int EACCES = 13;
    private const int EEXIST = 17;
    private const int EINVAL = 22;
    private const int ENFILE = 23;
    private const int EMFILE = 24;
    private const int ENAMETOOLONG = 36;
    private const int EOVERFLOW = 75;
    private const int ETIMEDOUT = 110;

    /// <summary>
    /// O_CREAT is 0100 octal on Linux. AllPermissions is 0777 octal, read/write/execute for owner,
    /// group and others, before the process umask applies.
    /// </summary>
    private const int O_CREAT = 64;
    private const uint AllPermissions = 511;
    /// <summary>
    /// Used only to fill in the message thrown when sem_open reports EINVAL.
    /// </summary>
    private const uint NameMax = 32767;

    [DllImport("librt", SetLastError = true, EntryPoint = "sem_open")]
    private static extern nint SemOpen(
        [MarshalAs(UnmanagedType.LPStr)] string name,
        int flags,
        uint mode,
        uint value);

    [DllImport("librt", SetLastError = true, EntryPoint = "sem_post")]
    private static extern int SemPost(nint handle);

    [DllImport("librt", SetLastError = true, EntryPoint = "sem_wait")]
    private static extern int SemWait(nint handle);

    [DllImport("librt", SetLastError = true, EntryPoint = "sem_timedwait")]
    private static extern int SemTimedWait(nint handle, ref xcjfowjg timeout);

    [DllImport("librt", SetLastError = true, EntryPoint = "sem_unlink")]
    private static extern int SemUnlink(
        [MarshalAs(UnmanagedType.LPStr)] string name);

    [DllImport("librt", SetLastError = true, EntryPoint = "sem_close")]
    private static extern int SemClose(nint handle);

    /// <summary>
    /// Returns the errno that the runtime saved after the last SetLastError P/Invoke on this
    /// thread.
    /// </summary>
    private static int LastError { get { return Marshal.GetLastWin32Error(); } }

    private static bool TimedWait(nint handle, xcjfowjg timeout)
    {
        // sem_timedwait takes an absolute deadline, so a retry after EINTR reuses the same
        // deadline and does not lengthen the wait. For example, a 500 ms wait interrupted after
        // 200 ms retries with about 300 ms left.
        retry:
        if (SemTimedWait(handle, ref timeout) == 0)
        {
            return true;
        }

        int error = LastError;
        if (error == EINTR)
        {
            goto retry;
        }

        if (error == EINVAL)
        {
            throw new xcjfowjc();
        }

        if (error == ETIMEDOUT)
        {
            return false;
        }

        throw new xcjfowjb(LastError);
    }

    internal static bool Wait(nint handle, int millisecondsTimeout)
    {
        // Timeout.Infinite (-1) uses the blocking sem_wait. Any other value becomes an absolute
        // UTC deadline, so 0 or a negative value gives a deadline already passed, and the call
        // returns false at once if the count is zero.
        if (millisecondsTimeout == Timeout.Infinite)
        {
            WaitInfinite(handle);
            return true;
        }

        var deadline = DateTimeOffset.UtcNow.AddMilliseconds(millisecondsTimeout);
        return TimedWait(handle, (xcjfowjg)deadline);
    }

    internal static nint Open(string name, uint initialCount)
    {
        // O_CREAT without O_EXCL opens an existing semaphore or creates one, and initialCount
        // applies only on creation. On Linux SEM_FAILED is a null pointer, hence the zero check.
        nint handle = SemOpen(name, O_CREAT, AllPermissions, initialCount);
        if (handle != IntPtr.Zero)
        {
            return handle;
        }

        Exception exception;
        int error = LastError;
        // Each listed errno maps to its own exception, and codes not listed carry the raw errno.
        switch (error)
        {
            case EINTR:
                exception = new OperationCanceledException();
                break;
            case ENOMEM:
                exception = new InsufficientMemoryException();
                break;
            case EACCES:
                exception = new xcjfowjf();
                break;
            case EEXIST:
                exception = new xcjfowje();
                break;
            case EINVAL:
                exception = new ArgumentException(
                    string.Format(xcjfowkc.mpsvpjxl("", 0xE5CF), NameMax),
                    xcjfowkc.mpsvpjxl("", 0xF077));
                break;
            case ENFILE:
                exception = new xcjfowjb(xcjfowkc.mpsvpjxl("", 0xE3A5));
                break;
            case EMFILE:
                exception = new xcjfowjb(xcjfowkc.mpsvpjxl("", 0xE535));
                break;
            case ENAMETOOLONG:
                exception = new ArgumentException(xcjfowkc.mpsvpjxl("", 0xE140), xcjfowkc.mpsvpjxl("", 0xECCE));
                break;
            default:
                exception = new xcjfowjb(LastError);
                break;
        }

        throw exception;
    }

    internal static void Release(nint handle)
    {
        if (SemPost(handle) == 0)
        {
            return;
        }

        Exception exception;
        int error = LastError;
        // EOVERFLOW means posting would exceed the semaphore's maximum count.
        if (error == EINVAL)
        {
            exception = new xcjfowjc();
        }
        else if (error == EOVERFLOW)
        {
            exception = new SemaphoreFullException();
        }
        else
        {
            exception = new xcjfowjb(LastError);
        }

        throw exception;
    }

    private static void WaitInfinite(nint handle)
    {
        retry:
        if (SemWait(handle) == 0)
        {
            return;
        }

        Exception exception;
        int error = LastError;
        // A signal interrupting sem_wait is not a failure, so the wait restarts.
        if (error == EINTR)
        {
            goto retry;
        }
        else if (error != EINVAL)
        {
            exception = new xcjfowjb(LastError);
        }
        else
        {
            exception = new xcjfowjc();
        }

        throw exception;
    }

    internal static void Close(nint handle, bool throwOnError = false)
    {
        try
        {
            if (SemClose(handle) == 0)
            {
                return;
            }

            // When throwOnError is false, a nonzero result is ignored, and the catch also swallows
            // exceptions raised by the call itself, so Close returns quietly.
            if (throwOnError)
            {
                if (LastError == EINVAL)
                {
                    throw new xcjfowjc();
                }

                throw new xcjfowjb(LastError);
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

    internal static void Unlink(string name, bool throwOnError = false)
    {
        try
        {
            if (SemUnlink(name) == 0)
            {
                return;
            }

            if (throwOnError)
            {
                Exception exception;
                int error = LastError;
                // ENOENT means no semaphore with that name exists.
                if (error == ENOENT)
                {
                    exception = new xcjfowjd();
                }
                else if (error == EACCES)
                {
                    exception = new xcjfowjf();
                }
                else if (error == ENAMETOOLONG)
                {
                    exception = new ArgumentException(
                        xcjfowkc.mpsvpjxl("", 0xE054),
                        xcjfowkc.mpsvpjxl("", 0xE203));
                }
                else
                {
                    exception = new xcjfowjb(LastError);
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
