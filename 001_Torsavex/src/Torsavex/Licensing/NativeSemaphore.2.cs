/*
 * Declares P/Invoke bindings to the POSIX named-semaphore functions in librt. SetLastError on each
 * binding lets LastError read the errno value left by the most recent failing call.
 */
using System;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
    internal static partial class NativeSemaphore
    {
        #region Native

        /// <summary>
        /// Returns a semaphore handle; flags and mode are the POSIX open flags and permission bits,
        /// and value is the starting count if the call creates the semaphore.
        /// </summary>
        [DllImport("librt", EntryPoint = "sem_open", SetLastError = true)]
        private static extern IntPtr SemOpen([MarshalAs(UnmanagedType.LPStr)] string name, int flags, uint mode, uint value);

        [DllImport("librt", EntryPoint = "sem_post", SetLastError = true)]
        private static extern int SemPost(IntPtr handle);

        [DllImport("librt", EntryPoint = "sem_wait", SetLastError = true)]
        private static extern int SemWait(IntPtr handle);

        /// <summary>
        /// Blocks until the count can be decremented or the absolute time in timeout passes.
        /// </summary>
        [DllImport("librt", EntryPoint = "sem_timedwait", SetLastError = true)]
        private static extern int SemTimedWait(IntPtr handle, ref Timespec timeout);

        /// <summary>
        /// Removes the name; processes that already have the semaphore open keep using it.
        /// </summary>
        [DllImport("librt", EntryPoint = "sem_unlink", SetLastError = true)]
        private static extern int SemUnlink([MarshalAs(UnmanagedType.LPStr)] string name);

        [DllImport("librt", EntryPoint = "sem_close", SetLastError = true)]
        private static extern int SemClose(IntPtr handle);

        #endregion

        #region Properties

        /// <summary>
        /// Must be read right after the native call, before other interop can overwrite the stored
        /// error.
        /// </summary>
        private static int LastError
        {
            get { return Marshal.GetLastWin32Error(); }
        }

        #endregion
    }
}
