/*
 * Binds the POSIX named-semaphore calls from librt and exposes internal wrappers Open, Release,
 * TryWait, Close and Unlink. Each wrapper is forwarded to lmsfghnk.obehuwzq with its arguments
 * boxed into an object array. Handles are raw sem_t pointers held as nint. SetLastError on every
 * import lets LastError read errno after a failed call.
 */
using System.Runtime.InteropServices;

internal static class lmsfghcw
{
	/// <summary>
	/// On failure, sem_open returns SEM_FAILED rather than zero; SEM_FAILED is a pointer with all
	/// bits set. It also sets errno.
	/// </summary>
	[DllImport("librt", SetLastError = true, EntryPoint = "sem_open")]
	private static extern nint SemOpen([MarshalAs(UnmanagedType.LPStr)] string name, int flags, uint mode, uint value);

	[DllImport("librt", SetLastError = true, EntryPoint = "sem_post")]
	private static extern int SemPost(nint handle);

	[DllImport("librt", SetLastError = true, EntryPoint = "sem_wait")]
	private static extern int SemWait(nint handle);

	/// <summary>
	/// sem_timedwait reads an absolute realtime deadline, not a duration, through the by-ref
	/// lmsfghcr. When the deadline passes, it fails with errno ETIMEDOUT.
	/// </summary>
	[DllImport("librt", SetLastError = true, EntryPoint = "sem_timedwait")]
	private static extern int SemTimedWait(nint handle, [In][Out] ref lmsfghcr timeout);

	[DllImport("librt", SetLastError = true, EntryPoint = "sem_unlink")]
	private static extern int SemUnlink([MarshalAs(UnmanagedType.LPStr)] string name);

	[DllImport("librt", SetLastError = true, EntryPoint = "sem_close")]
	private static extern int SemClose(nint handle);

	/// <summary>
	/// Read this right after the failing call. Another SetLastError import would overwrite the
	/// saved value.
	/// </summary>
	private static int LastError => Marshal.GetLastWin32Error();

	private static bool TimedWait(nint handle, lmsfghcr timeout)
	{
		return (bool)lmsfghnk.obehuwzq(3755616, null, null, new object[] { handle, timeout });
	}

	internal static bool TryWait(nint handle, int timeout)
	{
		return (bool)lmsfghnk.obehuwzq(3756010, null, null, new object[] { handle, timeout });
	}

	internal static nint Open(string name, uint value)
	{
		return (nint)lmsfghnk.obehuwzq(3764933, null, null, new object[] { name, value });
	}

	internal static void Release(nint handle)
	{
		lmsfghnk.obehuwzq(3764352, null, null, new object[] { handle });
	}

	private static void Wait(nint handle)
	{
		lmsfghnk.obehuwzq(3765829, null, null, new object[] { handle });
	}

	internal static void Close(nint handle, bool option = false)
	{
		lmsfghnk.obehuwzq(3765314, null, null, new object[] { handle, option });
	}

	internal static void Unlink(string name, bool option = false)
	{
		lmsfghnk.obehuwzq(3767011, null, null, new object[] { name, option });
	}
}
