/*
 * Binds the POSIX named-semaphore calls in librt: open, post, wait, timed wait, unlink and close.
 * SetLastError keeps errno from a failed call so LastError can read it afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
    internal static partial class LinuxSemaphore
    {
        [DllImport("librt", SetLastError = true, EntryPoint = "sem_open")]
        private static extern IntPtr SemOpen([MarshalAs(UnmanagedType.LPStr)] string name, int flags, uint mode, uint value);

        [DllImport("librt", SetLastError = true, EntryPoint = "sem_post")]
        private static extern int SemPost(IntPtr semaphore);

        [DllImport("librt", SetLastError = true, EntryPoint = "sem_wait")]
        private static extern int SemWait(IntPtr semaphore);

        /// <summary>
        /// POSIX sem_timedwait takes an absolute deadline rather than a duration, and fails with
        /// errno ETIMEDOUT once it passes.
        /// </summary>
        [DllImport("librt", SetLastError = true, EntryPoint = "sem_timedwait")]
        private static extern int SemTimedWait(IntPtr semaphore, ref xigutlyo timeout);

        /// <summary>
        /// Removes only the name; handles already open stay usable until they are closed.
        /// </summary>
        [DllImport("librt", SetLastError = true, EntryPoint = "sem_unlink")]
        private static extern int SemUnlink([MarshalAs(UnmanagedType.LPStr)] string name);

        [DllImport("librt", SetLastError = true, EntryPoint = "sem_close")]
        private static extern int SemClose(IntPtr semaphore);

        private static int LastError => Marshal.GetLastWin32Error();
    }
}
