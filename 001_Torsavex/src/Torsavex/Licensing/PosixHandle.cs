using System;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Global semaphore on POSIX systems, i.e. Unix and Linux.
    /// </summary>
    internal static class PosixHandle
    {
        #region Native API mapping
        /// <summary>
        /// Every entry point binds to librt. On a system without that library, the first call
        /// throws DllNotFoundException.
        /// </summary>
        [DllImport("librt", SetLastError = true)]
        private static extern IntPtr sem_open(
            [MarshalAs(UnmanagedType.LPStr)] string name,
            int oflag,
            uint mode,
            uint initialValue
        );

        [DllImport("librt", SetLastError = true)]
        private static extern int sem_post(IntPtr sem);

        [DllImport("librt", SetLastError = true)]
        private static extern int sem_wait(IntPtr sem);

        /// <summary>
        /// The wait time is absolute, not a duration. NativeTime is passed by ref to match the
        /// native pointer argument.
        /// </summary>
        [DllImport("librt", SetLastError = true)]
        private static extern int sem_timedwait(IntPtr sem, ref NativeTime atTime);

        [DllImport("librt", SetLastError = true)]
        private static extern int sem_unlink([MarshalAs(UnmanagedType.LPStr)] string name);

        [DllImport("librt", SetLastError = true)]
        private static extern int sem_close(IntPtr sem);

        /// <summary>
        /// Get last error information for POSIX interface.
        /// </summary>
        /// <returns>
        /// Error number.
        /// </returns>
        private static int LastError
        {
            get
            {
                // GetLastWin32Error returns the errno captured through SetLastError = true. Read
                // it right after the native call, before another P/Invoke overwrites it.
                return Marshal.GetLastWin32Error();
            }
        }

        /// <summary>
        /// POSIX framework semaphore wait related method.
        /// </summary>
        /// <param name="sem"> Semaphore Handle</param>
        /// <param name="atTime">Absolute time to wait until</param>
        /// <returns>
        /// true if success, false if timeout
        /// </returns>
        private static bool WaitSemaphore(IntPtr sem, NativeTime atTime)
        {
            // This takes an absolute deadline, unlike the public overload, which takes a number of
            // seconds.
            return (bool)CodeVirtualizer.Execute(3420283, null, null, new object[] { sem, atTime });
        }
        #endregion

        #region Public methods for semaphore
        /// <summary>
        /// Wait the semaphore for a given / infinite amount of seconds.
        /// </summary>
        /// <param name="sem"> Semaphore Handle</param>
        /// <param name="seconds">In seconds to wait, infinite if -1</param>
        /// <returns>
        /// true if success, false if timeout
        /// </returns>
        internal static bool WaitSemaphore(IntPtr sem, int seconds)
        {
            // A value of -1 means wait with no limit. The result is false on timeout.
            return (bool)CodeVirtualizer.Execute(3420913, null, null, new object[] { sem, seconds });
        }

        /// <summary>
        /// Open an existing POSIX framework semaphore.
        /// </summary>
        /// <param name="name">Name of existing semaphore.</param>
        /// <param name="mode">Unix access mode to opened semaphore.</param>
        internal static IntPtr Open(string name, uint mode)
        {
            // The mode is handed on as Unix permission bits.
            return (IntPtr)CodeVirtualizer.Execute(3421967, null, null, new object[] { name, mode });
        }

        /// <summary>
        /// Release semaphore.
        /// </summary>
        /// <param name="semaphore">
        /// Semaphore handle.
        /// </param>
        internal static void ReleaseSemaphore(IntPtr semaphore)
        {
            CodeVirtualizer.Execute(3410377, null, null, new object[] { semaphore });
        }

        /// <summary>
        /// Close an existing POSIX framework semaphore.
        /// </summary>
        /// <param name="semaphore">
        /// Semaphore handle.
        /// </param>
        private static void CloseSemaphore(IntPtr semaphore)
        {
            CodeVirtualizer.Execute(3410821, null, null, new object[] { semaphore });
        }

        /// <summary>
        /// Close and delete the POSIX framework semaphore.
        /// </summary>
        /// <param name="semaphore">
        /// Semaphore handle.
        /// </param>
        /// <param name="ownsSemaphore">
        /// Owner of the handle.
        /// </param>
        internal static void CloseSemaphore(IntPtr semaphore, bool ownsSemaphore = false)
        {
            // ownsSemaphore defaults to false. The name-deleting step is tied to that flag, so
            // pass true only from the owner.
            CodeVirtualizer.Execute(3411334, null, null, new object[] { semaphore, ownsSemaphore });
        }

        /// <summary>
        /// Create a semaphore with a specified name.
        /// </summary>
        /// <param name="name">
        /// Unique name of semaphore.
        /// </param>
        /// <param name="oneByServer">
        /// Whether only one instance is allowed per server.
        /// </param>
        internal static void Create(string name, bool oneByServer = false)
        {
            // With oneByServer set, the name is meant to be unique on the host, not per process.
            CodeVirtualizer.Execute(3411940, null, null, new object[] { name, oneByServer });
        }
        #endregion
    }
}
