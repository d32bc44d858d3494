/*
 * Binds the POSIX named-semaphore calls in librt through P/Invoke and maps their errno results to
 * .NET exceptions. Open creates or opens a semaphore by name, and Wait blocks either without limit
 * or until an absolute deadline. Release posts, while Close and Unlink tear down and swallow
 * errors unless throwOnError is set. Errors are read through LastError, which relies on each
 * import saving errno.
 */
using Torsavex.Licensing;

internal static class PosixSemaphoreNative
{
    /// <summary>
    /// Linux value of O_CREAT: sem_open creates the semaphore when the name is absent and otherwise
    /// opens the existing one, ignoring mode and initial count.
    /// </summary>
    private const int OpenCreate = 64;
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
    /// <summary>
    /// These are Linux errno numbers, matched against the value LastError returns.
    /// </summary>
    private const int ETIMEDOUT = 110;

    [System.Runtime.InteropServices.DllImport("librt", EntryPoint = "sem_open", SetLastError = true)]
    private static extern System.IntPtr SemOpen([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string name, int oflag, uint mode, uint value);
    [System.Runtime.InteropServices.DllImport("librt", EntryPoint = "sem_post", SetLastError = true)]
    private static extern int SemPost(System.IntPtr handle);
    [System.Runtime.InteropServices.DllImport("librt", EntryPoint = "sem_wait", SetLastError = true)]
    private static extern int SemWait(System.IntPtr handle);
    [System.Runtime.InteropServices.DllImport("librt", EntryPoint = "sem_timedwait", SetLastError = true)]
    private static extern int SemTimedWait(System.IntPtr handle, ref Timespec absoluteTimeout);
    [System.Runtime.InteropServices.DllImport("librt", EntryPoint = "sem_unlink", SetLastError = true)]
    private static extern int SemUnlink([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string name);
    [System.Runtime.InteropServices.DllImport("librt", EntryPoint = "sem_close", SetLastError = true)]
    private static extern int SemClose(System.IntPtr handle);
    private static int LastError
    {
        get
        {
            // Returns errno as saved right after the last SetLastError call, so it must be read
            // before another P/Invoke call can overwrite it.
            return System.Runtime.InteropServices.Marshal.GetLastWin32Error();
        }
    }
    private static bool TimedWait(System.IntPtr handle, Timespec absoluteTimeout)
    {
        // The deadline is absolute, so a retry after a signal interruption (EINTR) keeps the
        // original deadline instead of extending the wait.
        retry:
        if (SemTimedWait(handle, ref absoluteTimeout) == 0) {
            return true;
        }
        int error = LastError;
        if (error == EINTR) {
            goto retry;
        }
        if (error == EINVAL) {
            throw new InvalidSemaphoreHandleException();
        }
        // Only ETIMEDOUT becomes false; every other failure throws.
        if (error != ETIMEDOUT) {
            throw new NativeErrorException(LastError);
        }
        return false;
    }
    internal static bool Wait(System.IntPtr handle, int millisecondsTimeout)
    {
        // -1 (Timeout.Infinite) uses an untimed sem_wait, so this path returns true unless it
        // throws.
        if (millisecondsTimeout == -1) {
            Wait(handle);
            return true;
        }
        // A 500 ms timeout becomes the UTC instant 500 ms from now. With 0 the deadline is already
        // reached, so the call returns false unless the count can be taken at once.
        Timespec timeout = (Timespec)System.DateTimeOffset.UtcNow.AddMilliseconds(millisecondsTimeout);
        return TimedWait(handle, timeout);
    }
    internal static System.IntPtr Open(string name, uint initialCount)
    {
        // 511 is octal 0777, the permission bits before the umask is applied. Mode and
        // initialCount only take effect when the semaphore is created.
        System.IntPtr handle = SemOpen(name, OpenCreate, 511u, initialCount);
        if (handle != System.IntPtr.Zero) {
            return handle;
        }
        System.Exception exception;
        int error = LastError;
        // Codes above EACCES (13) go to the switch and smaller ones to the if chain. For example,
        // EEXIST (17) gives SemaphoreExistsException and EINTR (4) gives
        // OperationCanceledException.
        if (error > EACCES) {
            switch (error)
            {
            case EINVAL:
                exception = new System.ArgumentException(string.Format(StringTable.Get("", 63734), 32767u), StringTable.Get("", 58040));
                break;
            case ENAMETOOLONG:
                exception = new System.ArgumentException(StringTable.Get("", 58777), StringTable.Get("", 58995));
                break;
            case EEXIST:
                exception = new SemaphoreExistsException();
                break;
            case ENFILE:
                exception = new NativeErrorException(StringTable.Get("", 60768));
                break;
            case EMFILE:
                exception = new NativeErrorException(StringTable.Get("", 57689));
                break;
            default:
                exception = new NativeErrorException(LastError);
                break;
            }
        } else if (error == EINTR) {
            // Unlike the waits, an interrupted open is not retried.
            exception = new System.OperationCanceledException();
        } else if (error == ENOMEM) {
            exception = new System.InsufficientMemoryException();
        } else if (error == EACCES) {
            exception = new SemaphoreAccessDeniedException();
        } else {
            exception = new NativeErrorException(LastError);
        }
        throw exception;
    }
    internal static void Release(System.IntPtr handle)
    {
        if (SemPost(handle) == 0) {
            return;
        }
        System.Exception exception;
        int error = LastError;
        if (error == EINVAL) {
            exception = new InvalidSemaphoreHandleException();
        } else if (error == EOVERFLOW) {
            exception = new System.Threading.SemaphoreFullException();
        } else {
            exception = new NativeErrorException(LastError);
        }
        throw exception;
    }
    private static void Wait(System.IntPtr handle)
    {
        System.Exception exception;
        retry:
        if (SemWait(handle) == 0) {
            return;
        }
        int error = LastError;
        // Interrupted waits are retried so only real failures reach the caller.
        if (error == EINTR) {
            goto retry;
        } else if (error == EINVAL) {
            exception = new InvalidSemaphoreHandleException();
        } else {
            exception = new NativeErrorException(LastError);
        }
        throw exception;
    }
    internal static void Close(System.IntPtr handle, bool throwOnError = false)
    {
        NativeErrorException exception;
        try {
            if (SemClose(handle) == 0) {
                return;
            }
            // Without throwOnError, every failure is swallowed by the catch below, including an
            // exception from the native call.
            if (throwOnError) {
                if (LastError != EINVAL) {
                    exception = new NativeErrorException(LastError);
                } else {
                    exception = new InvalidSemaphoreHandleException();
                }
                throw exception;
            }
        } catch (System.Exception) {
            if (throwOnError) {
                throw;
            }
        }
    }
    internal static void Unlink(string name, bool throwOnError = false)
    {
        System.Exception exception;
        try {
            // Unlinking removes only the name; processes already holding the semaphore can keep
            // using it until they close it.
            if (SemUnlink(name) == 0) {
                return;
            }
            if (throwOnError) {
                int error = LastError;
                // ENOENT means no semaphore with this name exists.
                if (error == ENOENT) {
                    exception = new SemaphoreNotFoundException();
                } else if (error == EACCES) {
                    exception = new SemaphoreAccessDeniedException();
                } else if (error == ENAMETOOLONG) {
                    exception = new System.ArgumentException(StringTable.Get("", 60788), StringTable.Get("", 59768));
                } else {
                    exception = new NativeErrorException(LastError);
                }
                throw exception;
            }
        } catch (System.Exception) {
            if (throwOnError) {
                throw;
            }
        }
    }
}
