/*
 * Binds the librt POSIX semaphore calls through P/Invoke and turns their Linux errno codes, read
 * with Marshal.GetLastWin32Error because every import sets SetLastError, into .NET exceptions.
 * Open creates or opens a named semaphore, Wait picks an unbounded or deadline-based wait, Release
 * posts one count, and Close and Unlink swallow failures unless throwOnError is set. Both waits
 * retry on errno 4 (EINTR), so a signal interrupting the call never surfaces to callers.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

internal static class PosixSemaphoreNative
    {
        /// <summary>
        /// Linux value of O_CREAT; without O_EXCL, sem_open opens an existing semaphore or creates
        /// it.
        /// </summary>
        private const int O_CREAT = 64;

        /// <summary>
        /// 511 is octal 0777, read, write and execute for everyone, still reduced by the process
        /// umask; it only applies when the semaphore is created.
        /// </summary>
        private const uint DefaultFilePermissions = 511u;

        [DllImport("librt", EntryPoint = "sem_open", SetLastError = true)]
        private static extern IntPtr SemOpen([MarshalAs(UnmanagedType.LPStr)] string name, int oflag, uint mode, uint value);

        [DllImport("librt", EntryPoint = "sem_post", SetLastError = true)]
        private static extern int SemPost(IntPtr sem);

        [DllImport("librt", EntryPoint = "sem_wait", SetLastError = true)]
        private static extern int SemWait(IntPtr sem);

        [DllImport("librt", EntryPoint = "sem_timedwait", SetLastError = true)]
        private static extern int SemTimedWait(IntPtr sem, ref efcrdmdt timeout);

        [DllImport("librt", EntryPoint = "sem_unlink", SetLastError = true)]
        private static extern int SemUnlink([MarshalAs(UnmanagedType.LPStr)] string name);

        [DllImport("librt", EntryPoint = "sem_close", SetLastError = true)]
        private static extern int SemClose(IntPtr sem);

        /// <summary>
        /// Must be read right after the failing native call, before any other interop call can
        /// replace the saved error.
        /// </summary>
        private static int LastError => Marshal.GetLastWin32Error();

        private static bool TimedWait(IntPtr handle, efcrdmdt timeout)
        {
            // Retrying keeps the same absolute deadline, so an interrupted wait does not extend
            // the total time waited.
            retry:
            if (SemTimedWait(handle, ref timeout) == 0)
            {
                return true;
            }

            var error =LastError;
            switch (error)
            {
                // 110 is ETIMEDOUT, a normal timeout reported as false; 22 is EINVAL for a bad
                // handle or deadline.
                case 110: return false;
                case 22: throw new efcrdmdp();
                case 4: goto retry;
            }

            throw new efcrdmdo(LastError);
        }

        internal static bool Wait(IntPtr handle, int millisecondsTimeout)
        {
            // -1 matches the .NET Timeout.Infinite convention and blocks in sem_wait with no
            // deadline.
            if (millisecondsTimeout == -1)
            {
                WaitInfinite(handle);
                return true;
            }
            else
            {
                // sem_timedwait takes an absolute wall-clock deadline, so the relative timeout is
                // added to the current UTC time; a timeout of 0 gives a deadline of now, so the
                // wait succeeds only if a count is available at once.
                var deadline = System.DateTimeOffset.UtcNow.AddMilliseconds(millisecondsTimeout);
                return TimedWait(handle, deadline);
            }
        }

        internal static IntPtr Open(string name, uint initialCount)
        {
            // The initial count is used only when this call creates the semaphore; opening an
            // existing one keeps its current count.
            var handle = SemOpen(name, O_CREAT, DefaultFilePermissions, initialCount);
            if (handle != IntPtr.Zero) {
                return handle;
            }

            System.Exception exception;
            int error = LastError;
            // Error codes follow Linux errno: 22 EINVAL, 36 ENAMETOOLONG, 13 EACCES, 17 EEXIST, 12
            // ENOMEM, 4 EINTR, 23 ENFILE and 24 EMFILE.
            switch (error)
            {
                case 22:
                    exception = new System.ArgumentException($"{nameof(name)} is invalid.", nameof(name));
                    break;
                case 36:
                    exception = new System.ArgumentException($"wait handle too long", nameof(name));
                    break;
                case 13:
                    exception = new efcrdmds();
                    break;
                case 17:
                    exception = new efcrdmdr();
                    break;
                case 12:
                    exception = new System.InsufficientMemoryException();
                    break;
                case 4:
                    exception = new System.OperationCanceledException();
                    break;
                case 23:
                    exception = new efcrdmdo("file table overflow");
                    break;
                case 24:
                    exception = new efcrdmdo("too many open files");
                    break;
                default:
                    exception = new efcrdmdo(LastError);
                    break;
            }

            throw exception;
        }

        internal static void Release(IntPtr handle)
        {
            if (SemPost(handle) == 0)
            {
                return;
            }

            System.Exception exception;
            int error = LastError;
            switch (error)
            {
                case 22:
                    exception = new efcrdmdp();
                    break;
                // 75 is EOVERFLOW, raised when posting would pass the maximum semaphore value,
                // mapped to the same exception a full .NET Semaphore throws.
                case 75:
                    exception = new System.Threading.SemaphoreFullException();
                    break;
                default:
                    exception = new efcrdmdo(LastError);
                    break;
            }

            throw exception;
        }

        private static void WaitInfinite(IntPtr handle)
        {
            retry:
            if (SemWait(handle) == 0)
            {
                return;
            }

            System.Exception exception;
            int error = LastError;
            switch (error)
            {
                case 22:
                    exception = new efcrdmdp();
                    break;
                case 4:
                    goto retry;
                default:
                    exception = new efcrdmdo(LastError);
                    break;
            }

            throw exception;
        }

        /// <summary>
        /// With throwOnError false every failure, including a native call that cannot be made, is
        /// ignored; with it true the mapped exception passes through the catch and is rethrown.
        /// </summary>
        internal static void Close(IntPtr handle, bool throwOnError = false)
        {
            try
            {
                if (SemClose(handle) == 0)
                {
                    return;
                }

                if (throwOnError)
                {
                    System.Exception exception;
                    int error = LastError;
                    switch (error)
                    {
                        case 22:
                            exception = new efcrdmdp();
                            break;
                        default:
                            exception = new efcrdmdo(LastError);
                            break;
                    }

                    throw exception;
                }
            }
            catch (System.Exception)
            {
                if (throwOnError)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Removes the name only; processes that already have the semaphore open keep using it
        /// until they close it.
        /// </summary>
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
                    System.Exception exception;
                    int error = LastError;
                    switch (error)
                    {
                        // 13 is EACCES, 2 is ENOENT for a name that does not exist, 36 is
                        // ENAMETOOLONG.
                        case 13:
                            exception = new efcrdmds();
                            break;
                        case 2:
                            exception = new efcrdmdq();
                            break;
                        case 36:
                            exception = new System.ArgumentException($"{nameof(name)} is too long", nameof(name));
                            break;
                        default:
                            exception = new efcrdmdo(LastError);
                            break;
                    }

                    throw exception;
                }
            }
            catch (System.Exception)
            {
                if (throwOnError)
                {
                    throw;
                }
            }
        }
    }
