using System;
using System.Runtime.InteropServices;

/// <summary>
/// Declares P/Invoke bindings to the POSIX named-semaphore functions in librt, including
/// sem_timedwait, and exposes internal wrappers: rhaovgqk opens by name and mode, rhaovgql
/// releases, rhaovgqh waits with an int timeout, rhaovgqn closes and rhaovgqo unlinks. Each wrapper
/// hands its arguments and an integer to gaohjexx.ioqrfqgq and casts the result. gaohjenn opens its
/// handle with rhaovgqk and then uses rhaovgql and rhaovgqh on it.
/// </summary>
internal static class gaohjenk
{
    [DllImport("librt", EntryPoint = "sem_open", SetLastError = true)]
    private static extern IntPtr SemOpen([MarshalAs(UnmanagedType.LPUTF8Str)] string name, int flags, uint mode, uint value);

    [DllImport("librt", EntryPoint = "sem_post", SetLastError = true)]
    private static extern int SemPost(IntPtr handle);

    [DllImport("librt", EntryPoint = "sem_wait", SetLastError = true)]
    private static extern int SemWait(IntPtr handle);

    /// <summary>
    /// sem_timedwait takes its deadline as a struct passed by pointer, so gaohjene is passed by ref
    /// to match that layout.
    /// </summary>
    [DllImport("librt", EntryPoint = "sem_timedwait", SetLastError = true)]
    private static extern int SemTimedWait(IntPtr handle, ref gaohjene timeout);

    [DllImport("librt", EntryPoint = "sem_unlink", SetLastError = true)]
    private static extern int SemUnlink([MarshalAs(UnmanagedType.LPUTF8Str)] string name);

    [DllImport("librt", EntryPoint = "sem_close", SetLastError = true)]
    private static extern int SemClose(IntPtr handle);

    /// <summary>
    /// With SetLastError set on every import, this reads the errno the runtime saved after the last
    /// native call.
    /// </summary>
    private static int LastError => Marshal.GetLastWin32Error();

    /// <summary>
    /// Takes the deadline as a gaohjene value, while the internal rhaovgqh takes a plain int
    /// timeout.
    /// </summary>
    private static bool WaitWithTimeout(IntPtr handle, gaohjene timeout)
    {
        return (bool)gaohjexx.ioqrfqgq(4606342, null, null, new object[2] { handle, timeout });
    }

    internal static bool rhaovgqh(IntPtr handle, int timeout)
    {
        return (bool)gaohjexx.ioqrfqgq(4607499, null, null, new object[2] { handle, timeout });
    }

    internal static IntPtr rhaovgqk(string name, uint mode)
    {
        return (IntPtr)gaohjexx.ioqrfqgq(4607245, null, null, new object[2] { name, mode });
    }

    internal static void rhaovgql(IntPtr handle)
    {
        gaohjexx.ioqrfqgq(4608846, null, null, new object[1] { handle });
    }

    private static void InvokeOnHandle(IntPtr handle)
    {
        gaohjexx.ioqrfqgq(4608511, null, null, new object[1] { handle });
    }

    /// <summary>
    /// force defaults to true for both rhaovgqn and rhaovgqo.
    /// </summary>
    internal static void rhaovgqn(IntPtr handle, bool force = true)
    {
        gaohjexx.ioqrfqgq(4609591, null, null, new object[2] { handle, force });
    }

    internal static void rhaovgqo(string name, bool force = true)
    {
        gaohjexx.ioqrfqgq(4609512, null, null, new object[2] { name, force });
    }
}
