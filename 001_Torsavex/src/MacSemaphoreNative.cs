/*
 * Declares P/Invoke bindings to the POSIX named-semaphore functions in libSystem.dylib and exposes
 * internal Open, Release, Wait, Close and Unlink wrappers over them. Each wrapper packs its
 * arguments into an object array and passes them, with an integer, to gaohjexx.ioqrfqgq, then
 * casts the returned object to its own return type. The extern declarations are private, so other
 * code reaches the native functions only through these wrappers.
 */
using System;
using System.Runtime.InteropServices;

internal static class MacSemaphoreNative
{
    /// <summary>
    /// sem_open reports failure by returning (sem_t*)-1, not a null pointer, so a returned handle
    /// has to be compared with this value rather than with IntPtr.Zero.
    /// </summary>
    private static readonly IntPtr SemFailed = new IntPtr(-1);

    /// <summary>
    /// SetLastError = true makes the runtime keep errno after each call so LastError can read it.
    /// </summary>
    [DllImport("libSystem.dylib", EntryPoint = "sem_open", SetLastError = true)]
    private static extern IntPtr SemOpen([MarshalAs(UnmanagedType.LPUTF8Str)] string name, int flags, uint mode, uint value);

    [DllImport("libSystem.dylib", EntryPoint = "sem_post", SetLastError = true)]
    private static extern int SemPost(IntPtr handle);

    [DllImport("libSystem.dylib", EntryPoint = "sem_wait", SetLastError = true)]
    private static extern int SemWait(IntPtr handle);

    [DllImport("libSystem.dylib", EntryPoint = "sem_trywait", SetLastError = true)]
    private static extern int SemTryWait(IntPtr handle);

    [DllImport("libSystem.dylib", EntryPoint = "sem_unlink", SetLastError = true)]
    private static extern int SemUnlink([MarshalAs(UnmanagedType.LPUTF8Str)] string name);

    [DllImport("libSystem.dylib", EntryPoint = "sem_close", SetLastError = true)]
    private static extern int SemClose(IntPtr handle);

    /// <summary>
    /// On non-Windows platforms Marshal.GetLastWin32Error returns the errno saved after the most
    /// recent SetLastError call.
    /// </summary>
    private static int LastError => Marshal.GetLastWin32Error();

    internal static IntPtr Open(string name, uint mode)
    {
        return (IntPtr)gaohjexx.ioqrfqgq(4661728, null, null, new object[2] { name, mode });
    }

    internal static void Release(IntPtr handle)
    {
        gaohjexx.ioqrfqgq(4662402, null, null, new object[1] { handle });
    }

    internal static bool Wait(IntPtr handle, int timeout)
    {
        return (bool)gaohjexx.ioqrfqgq(4664042, null, null, new object[2] { handle, timeout });
    }

    private static void InvokeOnHandle(IntPtr handle)
    {
        gaohjexx.ioqrfqgq(4663531, null, null, new object[1] { handle });
    }

    private static bool TestHandle(IntPtr handle)
    {
        return (bool)gaohjexx.ioqrfqgq(4664965, null, null, new object[1] { handle });
    }

    /// <summary>
    /// Close and Unlink default force to true when callers leave it out.
    /// </summary>
    internal static void Close(IntPtr handle, bool force = true)
    {
        gaohjexx.ioqrfqgq(4664540, null, null, new object[2] { handle, force });
    }

    internal static void Unlink(string name, bool force = true)
    {
        gaohjexx.ioqrfqgq(4666108, null, null, new object[2] { name, force });
    }
}
