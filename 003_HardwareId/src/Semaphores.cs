/*
 * Calls the librt POSIX named-semaphore functions through P/Invoke and turns their errno results
 * into .NET exceptions. Open creates or opens a semaphore, Enter waits either indefinitely or
 * until a deadline, and Exit posts. Close releases the handle and Destroy unlinks the name, and by
 * default both swallow errors. Waits retry when a signal interrupts them.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading;

#pragma warning disable CA1069 // Enums values should not be duplicated

internal static class Semaphores
{
    /// <summary>
    /// SetLastError = true makes the runtime save errno after each call, which is what
    /// Marshal.GetLastWin32Error reads back.
    /// </summary>
    [DllImport("librt", SetLastError = true)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern IntPtr sem_open([MarshalAs(UnmanagedType.LPStr)] string name, int flags, UInt32 permissions, UInt32 initialValue);

    [DllImport("librt", SetLastError = true)]
    private static extern int sem_post(IntPtr sem);

    [DllImport("librt", SetLastError = true)]
    private static extern int sem_wait(IntPtr sem);

    [DllImport("librt", SetLastError = true)]
    private static extern int sem_timedwait(IntPtr sem, ref TimeSpec abs_time);

    [DllImport("librt", SetLastError = true)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern int sem_unlink([MarshalAs(UnmanagedType.LPStr)] string name);

    [DllImport("librt", SetLastError = true)]
    private static extern int sem_close(IntPtr sem);

    /// <summary>
    /// This reads the errno saved after the last SetLastError call, so it must be read before
    /// another such call overwrites it.
    /// </summary>
    private static int LastError
    {
        get => Marshal.GetLastWin32Error();
    }

    private static bool Wait(IntPtr sem, TimeSpec absTime)
    {
        int rc;
        // The loop retries while the call fails with EINTR. Because absTime is an absolute
        // deadline, retrying does not lengthen the total wait.
        while ((rc = sem_timedwait(sem, ref absTime)) != 0 && LastError == 4) { }   //'EINTR'
        // A zero rc means the semaphore was taken. ETIMEDOUT means the deadline passed and is
        // reported as false rather than thrown, while the other codes throw.
        return rc == 0 ? true : LastError switch
        {
            4 => throw new OperationCanceledException(),                     //'EINTR'
            22 => throw new SemaphoreFaultException(),                       //'EINVAL'
            110 => false,                                                   // ETIMEDOUT
            _ => throw new UnixSyscallException(LastError),
        };
    }

    internal static IntPtr Open(string name, UInt32 initialValue)
    {
        // O_CREAT without O_EXCL opens an existing semaphore or creates a new one. 0x1FF is octal
        // 777, so everyone gets read, write and execute access before the umask applies.
        // initialValue matters only when the semaphore is created.
        IntPtr sem = sem_open(name, /*O_CREAT*/0x0040, /*permission*/0x1FF, initialValue);
        if (sem != IntPtr.Zero)
        {
            return sem;
        }
        // The errno is read right after the failed sem_open and mapped to a specific exception.
        // Any code not listed becomes a UnixSyscallException.
        Exception error = Marshal.GetLastWin32Error() switch
        {
            12 => new InsufficientMemoryException(),                                //'ENOMEM',
            17 => new SemaphoreExistsException(),                                   //'EEXIST',
            13 => new SemaphoreAccessDeniedException(),                             //'EACCES',
            4 => new OperationCanceledException(),                                  //'EINTR',
            36 => new ArgumentException("IsNullOrWhitespace Length:NAME_MAX",         //'ENAMETOOLONG',
                                         nameof(name)),
            22 => new ArgumentException(                                            //'EINVAL',
                                        string.Format("The value parameter for this semaphore is greater than SEM_VALUE_MAX ({0})", 32767u),
                                         nameof(initialValue)),
            23 => new UnixSyscallException("Too many semaphores are currently open in the system."),  //'ENFILE',
            24 => new UnixSyscallException("Process file table overflow"),         //'EMFILE',
            _ => new UnixSyscallException(Marshal.GetLastWin32Error()),
        };

        throw error;
    }

    private static void Enter(IntPtr sem)
    {
        int rc;
        // This blocking wait has no deadline, so it retries on EINTR for as long as signals keep
        // interrupting it.
        while ((rc = sem_wait(sem)) != 0 && Marshal.GetLastWin32Error() == 4) { }   //'EINTR'
        if (rc == 0)
        {
            return;
        }

        Exception error = Marshal.GetLastWin32Error() switch
        {
            22 => new SemaphoreFaultException(),                            //'EINVAL'
            4 => new OperationCanceledException(),                          //'EINTR'
            _ => new UnixSyscallException(Marshal.GetLastWin32Error()),
        };

        throw error;

    }

    internal static bool Enter(IntPtr sem, int timeout)
    {
        // Timeout.Infinite (-1) selects the blocking sem_wait. Any other value, including 0,
        // becomes an absolute UTC deadline; for example, a timeout of 500 gives now plus 500 ms.
        if (timeout == Timeout.Infinite)
        {
            Enter(sem);
            return true;
        }
        else
        {
            DateTimeOffset endTime = DateTimeOffset.UtcNow.AddMilliseconds(timeout);
            return Wait(sem, (TimeSpec)endTime);
        }


    }

    internal static void Exit(IntPtr sem)
    {
        // sem_post increments the count and lets one waiter proceed. EOVERFLOW means the count
        // would exceed its maximum.
        int rc = sem_post(sem);
        if (rc == 0)
        {
            return;
        }

        Exception error = Marshal.GetLastWin32Error() switch
        {
            22 => new SemaphoreFaultException(),                            //'EINVAL'
            75 => new SemaphoreFullException(),                             //'EOVERFLOW'
            _ => new UnixSyscallException(Marshal.GetLastWin32Error()),
        };

        throw error;
    }

    /// <summary>
    /// By default a failed sem_close is ignored. With throwOnError the errno becomes an exception,
    /// and the catch rethrows it, along with any other failure, only in that mode.
    /// </summary>
    internal static void Close(IntPtr sem, bool throwOnError = false)
    {
        try
        {
            if (sem_close(sem) == 0)
            {
                return;
            }

            if (throwOnError)
            {
                throw Marshal.GetLastWin32Error() switch
                {
                    22 => new SemaphoreFaultException(),                            //'EINVAL'
                    _ => new UnixSyscallException(Marshal.GetLastWin32Error()),
                };
            }
            else
            {
                return;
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

    /// <summary>
    /// sem_unlink removes the name, so a later Open creates a fresh semaphore. Processes that
    /// already hold the old semaphore keep using it until they close it.
    /// </summary>
    internal static void Destroy(string name, bool throwOnError = false)
    {
        try
        {
            if (sem_unlink(name) == 0)
            {
                return;
            }

            if (throwOnError)
            {
                // ENOENT means no semaphore has that name, and it surfaces only when throwOnError
                // is set.
                Exception error = Marshal.GetLastWin32Error() switch
                {
                    36 => new ArgumentException(nameof(name), nameof(name)),           // ENAMETOOLONG
                    13 => new SemaphoreAccessDeniedException(),                        // EACCES
                    2 => new SemaphoreNotFoundException(),                             // ENOENT
                    _ => new UnixSyscallException(LastError),
                };

                throw error;
            }
            else
            {
                return;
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
#pragma warning restore CA1069 // Enums values should not be duplicated
