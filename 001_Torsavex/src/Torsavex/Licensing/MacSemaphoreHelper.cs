/*
 * Declares the POSIX named-semaphore calls from libSystem.dylib. sem_open creates or opens a
 * semaphore by name, sem_wait and sem_trywait take a count, sem_post returns one, and sem_close
 * and sem_unlink close a handle and remove the name.
 */
using System;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
    internal static partial class MacSemaphoreHelper
    {
        #region Mac native symaphore classes and methods

        [DllImport("libSystem.dylib", SetLastError = true)]
        static extern IntPtr sem_open([MarshalAs(UnmanagedType.LPStr)] string name, int openFlags, uint mode, uint value);

        [DllImport("libSystem.dylib", SetLastError = true)]
        static extern int sem_post(IntPtr handle);

        [DllImport("libSystem.dylib", SetLastError = true)]
        static extern int sem_wait(IntPtr handle);

        [DllImport("libSystem.dylib", SetLastError = true)]
        static extern int sem_trywait(IntPtr handle);

        [DllImport("libSystem.dylib", SetLastError = true)]
        static extern int sem_unlink([MarshalAs(UnmanagedType.LPStr)] string name);

        [DllImport("libSystem.dylib", SetLastError = true)]
        static extern int sem_close(IntPtr handle);

        /// <summary>
        /// sem_open returns this value, (sem_t*)-1, on failure rather than a null pointer.
        /// </summary>
        private static readonly IntPtr SEM_FAILED = new IntPtr(-1);

        private static int NativeErrorCode
        {
            // Reads the error stored by the last P/Invoke call marked SetLastError, which on macOS
            // is errno.
            get { return Marshal.GetLastWin32Error(); }
        }

        #endregion
    }
}
