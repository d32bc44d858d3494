/*
 * Binds the POSIX named-semaphore calls in librt. SemaphoreLock relies on this class to open, wait
 * on and post a cross-process semaphore.
 */
using System;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
  internal static partial class NativeSemaphore
  {
    [DllImport("librt", EntryPoint = "sem_open", SetLastError = true)]
    private static extern IntPtr SemOpen([MarshalAs(UnmanagedType.LPStr)] string name, int flags, uint mode, uint value);

    [DllImport("librt", EntryPoint = "sem_post", SetLastError = true)]
    private static extern int SemPost(IntPtr handle);

    [DllImport("librt", EntryPoint = "sem_wait", SetLastError = true)]
    private static extern int SemWait(IntPtr handle);

    /// <summary>
    /// sem_timedwait takes an absolute realtime deadline rather than a duration, which is why
    /// Timespec converts from a DateTimeOffset.
    /// </summary>
    [DllImport("librt", EntryPoint = "sem_timedwait", SetLastError = true)]
    private static extern int SemTimedWait(IntPtr handle, ref Timespec timeout);

    [DllImport("librt", EntryPoint = "sem_unlink", SetLastError = true)]
    private static extern int SemUnlink([MarshalAs(UnmanagedType.LPStr)] string name);

    [DllImport("librt", EntryPoint = "sem_close", SetLastError = true)]
    private static extern int SemClose(IntPtr handle);

    /// <summary>
    /// Meaningful only directly after a SetLastError import fails, when it reports the saved errno.
    /// </summary>
    private static int LastError
    {
      get
      {
        return Marshal.GetLastWin32Error();
      }
    }
  }
}
