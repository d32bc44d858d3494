/*
 * Wraps POSIX named semaphores from librt.so.1 in static helpers that open a semaphore by name,
 * wait with or without a timeout, post, close and unlink it. Each helper checks the native return
 * value first and reads errno only when the call failed, then maps the error code to an exception.
 * Interrupted waits (EINTR) are retried and never surfaced. Open must run first to get the handle
 * that Wait, Release and Close take, while Unlink works on the name.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Torsavex.Extensions
{
    internal static class NamedSemaphoreNative
    {
        #region P/Invoke Functions

        /// <summary>
        /// SetLastError on every import makes the runtime save errno after the call, so LastError
        /// can read it.
        /// </summary>
        [DllImport("librt.so.1", EntryPoint = "sem_open", SetLastError = true)]
        private static extern IntPtr SemOpen([MarshalAs(UnmanagedType.LPStr)] string name, int oflag, uint mode, uint value);

        [DllImport("librt.so.1", EntryPoint = "sem_post", SetLastError = true)]
        private static extern int SemPost(IntPtr handle);

        [DllImport("librt.so.1", EntryPoint = "sem_wait", SetLastError = true)]
        private static extern int SemWait(IntPtr handle);

        [DllImport("librt.so.1", EntryPoint = "sem_timedwait", SetLastError = true)]
        private static extern int SemTimedWait(IntPtr handle, ref cjfovxra deadline);

        [DllImport("librt.so.1", EntryPoint = "sem_unlink", SetLastError = true)]
        private static extern int SemUnlink([MarshalAs(UnmanagedType.LPStr)] string name);

        [DllImport("librt.so.1", EntryPoint = "sem_close", SetLastError = true)]
        private static extern int SemClose(IntPtr handle);

        #endregion P/Invoke Functions

        #region Value Definitions

        /// <summary>
        /// 64 is O_CREAT on Linux, so Open creates the semaphore when the name does not exist yet
        /// and opens it otherwise.
        /// </summary>
        private const int OpenCreate = 64;

        /// <summary>
        /// Appears only in the message for EINVAL from sem_open, where the initial value is out of
        /// range.
        /// </summary>
        private const uint SemValueMax = 32767;

        private static readonly string[] textTable = new string[] { "", "", "", "", "", "" };

        #endregion Value Definitions

        /// <summary>
        /// On Unix this returns the errno captured by SetLastError, not a Windows error code.
        /// </summary>
        private static int LastError => Marshal.GetLastWin32Error();

        /// <summary>
        /// Returns true when the count was taken before the absolute deadline and false on timeout.
        /// The deadline is passed by ref because sem_timedwait takes a pointer to the time value.
        /// </summary>
        private static bool TimedWait(IntPtr handle, cjfovxra deadline)
        {
            retry:
            if (SemTimedWait(handle, ref deadline) == 0)
            {
                return true;
            }

            int error = LastError;

            // 110 is ETIMEDOUT, the only case that reports a plain failed wait.
            if (error == 110)
            {
                return false;
            }
            else if (error == 22)
            {
                throw new cjfovxqw();
            }
            else if (error == 4)
            {
                goto retry;
            }

            throw new cjfovxqv(LastError);
        }

        internal static bool Wait(IntPtr handle, int timeout)
        {
            // Timeout.Infinite (-1) blocks in sem_wait and reports true once it returns.
            if (timeout == Timeout.Infinite)
            {
                WaitInfinite(handle);
                return true;
            }

            // A relative timeout becomes an absolute UTC deadline, for example 500 becomes now
            // plus 500 ms. With 0, the wait succeeds only if the count is already above zero,
            // since sem_timedwait takes an available count without checking the time.
            var deadline = DateTimeOffset.UtcNow.AddMilliseconds(timeout);
            return TimedWait(handle, (cjfovxra)deadline);
        }

        internal static IntPtr Open(string name, uint value)
        {
            // 0x1FF is octal 777, so read, write and execute are granted to owner, group and
            // others, subject to umask. value is the initial count.
            var handle = SemOpen(name, OpenCreate, 0x1FF, value);

            if (handle != IntPtr.Zero)
            {
                return handle;
            }

            // Linux errno values: 13 EACCES, 4 EINTR, 12 ENOMEM, 17 EEXIST, 22 EINVAL, 23 ENFILE,
            // 24 EMFILE, 36 ENAMETOOLONG.
            int error = LastError;
            Exception exception;

            if (error == 13)
            {
                exception = new cjfovxqz();
            }
            else if (error == 4)
            {
                exception = new OperationCanceledException();
            }
            else if (error == 12)
            {
                exception = new InsufficientMemoryException();
            }
            else if (error == 17)
            {
                exception = new cjfovxqy();
            }
            else if (error == 22)
            {
                exception = new ArgumentException(string.Format(cjfovxsb.gtvsgygr("", 57385), SemValueMax), "value");
            }
            else if (error == 23)
            {
                exception = new cjfovxqv("ENFILE");
            }
            else if (error == 24)
            {
                exception = new cjfovxqv("EMFILE");
            }
            else if (error == 36)
            {
                exception = new ArgumentException(cjfovxsb.gtvsgygr("", 57971), "name");
            }
            else
            {
                exception = new cjfovxqv(LastError);
            }

            throw exception;
        }

        /// <summary>
        /// sem_post raises the count by one. Error 75 is EOVERFLOW on Linux, raised when the count
        /// would pass its maximum, and is mapped to SemaphoreFullException as a managed semaphore
        /// would report it.
        /// </summary>
        internal static void Release(IntPtr handle)
        {
            if (SemPost(handle) == 0)
            {
                return;
            }

            int error = LastError;
            Exception exception;

            if (error == 22)
            {
                exception = new cjfovxqw();
            }
            else if (error == 75)
            {
                exception = new SemaphoreFullException();
            }
            else
            {
                exception = new cjfovxqv(LastError);
            }

            throw exception;
        }

        /// <summary>
        /// Blocks until the count is above zero. Because EINTR loops back, only EINVAL or another
        /// error ends the call without taking the count.
        /// </summary>
        private static void WaitInfinite(IntPtr handle)
        {
            retry:
            if (SemWait(handle) == 0)
            {
                return;
            }

            int error = LastError;
            Exception exception;

            if (error == 22)
            {
                exception = new cjfovxqw();
            }
            else if (error == 4)
            {
                goto retry;
            }
            else
            {
                exception = new cjfovxqv(LastError);
            }

            throw exception;
        }

        /// <summary>
        /// By default any failure is ignored, which lets callers such as a finalizer close without
        /// seeing exceptions. With throwOnError set, EINVAL and other errno values become
        /// exceptions that the catch rethrows unchanged.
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
                    if (LastError == 22)
                    {
                        throw new cjfovxqw();
                    }

                    throw new cjfovxqv(LastError);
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
        /// Removes the name from the system. Processes that already hold the semaphore keep using
        /// it until they close it. Errors are mapped only when throwOnError is set: 2 is ENOENT, 36
        /// ENAMETOOLONG and 13 EACCES.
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
                    int error = LastError;
                    Exception exception;

                    if (error == 2)
                    {
                        exception = new cjfovxqx();
                    }
                    else if (error == 36)
                    {
                        exception = new ArgumentException(cjfovxsb.gtvsgygr("", 59311), nameof(name));
                    }
                    else if (error == 13)
                    {
                        exception = new cjfovxqz();
                    }
                    else
                    {
                        exception = new cjfovxqv(LastError);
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
}
