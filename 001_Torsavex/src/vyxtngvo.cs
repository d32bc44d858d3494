/// <summary>
/// Binds the POSIX named-semaphore calls in librt (sem_open, sem_post, sem_wait, sem_timedwait,
/// sem_unlink and sem_close) with SetLastError, so errno can be read back through LastError. The
/// internal entry points and the private WaitUntil and CloseSemaphore forward to vyxtnhgc.jomalnti
/// with their arguments boxed into an array. vyxtngvr opens through ddbhwbdq and then passes the
/// returned handle to ddbhwbdr and ddbhwbdn.
/// </summary>
internal static class vyxtngvo
{
	/// <summary>
	/// GetLastWin32Error returns the error saved by the most recent SetLastError call on this
	/// thread, so it must be read before another such call overwrites it.
	/// </summary>
	private static int LastError => System.Runtime.InteropServices.Marshal.GetLastWin32Error();

	/// <summary>
	/// Names marshal as null-terminated narrow strings; on failure POSIX sem_open returns
	/// SEM_FAILED and sets errno.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("librt", EntryPoint = "sem_open", SetLastError = true)]
	private static extern nint SemOpen([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string png, int oflag, uint mode, uint value);

	[System.Runtime.InteropServices.DllImport("librt", EntryPoint = "sem_post", SetLastError = true)]
	private static extern int SemPost(nint sem);

	[System.Runtime.InteropServices.DllImport("librt", EntryPoint = "sem_wait", SetLastError = true)]
	private static extern int SemWait(nint sem);

	/// <summary>
	/// abstime goes by reference so the native side receives a pointer to the struct; POSIX treats
	/// this deadline as an absolute CLOCK_REALTIME time, not a duration.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("librt", EntryPoint = "sem_timedwait", SetLastError = true)]
	private static extern int SemTimedWait(nint sem, ref vyxtngvj abstime);

	/// <summary>
	/// sem_unlink removes only the name; handles already opened stay usable until closed.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("librt", EntryPoint = "sem_unlink", SetLastError = true)]
	private static extern int SemUnlink([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string png);

	[System.Runtime.InteropServices.DllImport("librt", EntryPoint = "sem_close", SetLastError = true)]
	private static extern int SemClose(nint sem);

	/// <summary>
	/// Takes an absolute deadline, unlike ddbhwbdn, which takes a relative timeout in milliseconds.
	/// </summary>
	private static bool WaitUntil(nint sem, vyxtngvj timeoutAbs)
	{
		object[] array = new object[2] { sem, timeoutAbs };
		object[] ua = array;
		object a = vyxtnhgc.jomalnti(5593118, null, null, ua);
		return (bool)a;
	}

	internal static bool ddbhwbdn(nint sem, int timeoutMs)
	{
		object[] array = new object[2] { sem, timeoutMs };
		object[] ua = array;
		object a = vyxtnhgc.jomalnti(5594757, null, null, ua);
		return (bool)a;
	}

	/// <summary>
	/// Its parameters match sem_open's name and initial value; the nint result is the handle later
	/// passed to the other helpers.
	/// </summary>
	internal static nint ddbhwbdq(string pathname, uint initValue)
	{
		object[] array = new object[2] { pathname, initValue };
		object[] ua = array;
		object a = vyxtnhgc.jomalnti(5587869, null, null, ua);
		return (nint)a;
	}

	internal static void ddbhwbdr(nint ptr)
	{
		object[] array = new object[1] { ptr };
		object[] ua = array;
		vyxtnhgc.jomalnti(5587544, null, null, ua);
	}

	private static void CloseSemaphore(nint ptr)
	{
		object[] array = new object[1] { ptr };
		object[] ua = array;
		vyxtnhgc.jomalnti(5586945, null, null, ua);
	}

	/// <summary>
	/// Takes an open handle plus a global flag defaulting to false, while ddbhwbdu takes a base
	/// name with the same flag.
	/// </summary>
	internal static void ddbhwbdt(nint ptr, bool globSem = false)
	{
		object[] array = new object[2] { ptr, globSem };
		object[] ua = array;
		vyxtnhgc.jomalnti(5588483, null, null, ua);
	}

	internal static void ddbhwbdu(string baseName, bool globSem = false)
	{
		object[] array = new object[2] { baseName, globSem };
		object[] ua = array;
		vyxtnhgc.jomalnti(5598223, null, null, ua);
	}
}
