/*
 * Provides a cross-process lock built on two named Mutex objects. The constructor prefixes the
 * given name, opens the main and sync mutexes, then raises a per-name reference count while
 * holding the sync mutex. ubfkwhdl, ubfkwhdm (which takes a timeout and returns bool) and disposal
 * are all forwarded to lmsfghnk.obehuwzq.
 */
using System.Reflection;

internal sealed class lmsfghcu : lmsfggze, System.IDisposable
{
	/// <summary>
	/// The dictionary is static and keyed by the full mutex name. Every instance built in this
	/// process with the same name therefore shares one SharedState.
	/// </summary>
	private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, lmsfghcu.SharedState> states = new System.Collections.Concurrent.ConcurrentDictionary<string, lmsfghcu.SharedState>();

	private readonly string mutexName;

	private readonly bool optionFlag;

	private readonly System.Threading.Mutex mutex;

	private readonly System.Threading.Mutex syncMutex;

	private readonly object syncRoot;

	private bool disposed;

	internal lmsfghcu(string name, bool option = false)
	{
		syncRoot = new object();
		mutexName = lmsfghmz.obehuwys(5252) + name;
		optionFlag = option;
		mutex = new System.Threading.Mutex(lmsfghna.obehuwyw(0) != 0, mutexName, out bool createdNew);
		syncMutex = new System.Threading.Mutex(lmsfghna.obehuwyw(0) != 0, mutexName + lmsfghmz.obehuwys(4763), out bool syncCreatedNew);
		// WaitOne with no timeout blocks until the sync mutex is held. The finally block releases
		// it even if GetOrAdd or the increment throws, so later constructors are not left blocked.
		if (syncMutex.WaitOne())
		{
			try
			{
				SharedState state = states.GetOrAdd(mutexName, key => new SharedState());
				state.Count = state.Count + lmsfghna.obehuwyw(1);
			}
			finally
			{
				syncMutex.ReleaseMutex();
			}
		}
	}

	~lmsfghcu()
	{
		Dispose(lmsfghna.obehuwyw(0) != 0);
	}

	public void Dispose()
	{
		lmsfghnk.obehuwzq(4168338, null, this, null);
	}

	protected void Dispose(bool disposing)
	{
		lmsfghnk.obehuwzq(3734320, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[1] { disposing });
	}

	private bool CheckPrimary()
	{
		return (bool)lmsfghnk.obehuwzq(3761963, null, this, null);
	}

	private bool CheckSecondary()
	{
		return (bool)lmsfghnk.obehuwzq(3749742, null, this, null);
	}

	private int ReadCounter()
	{
		return (int)lmsfghnk.obehuwzq(3761515, null, this, null);
	}

	public void ubfkwhdl()
	{
		lmsfghnk.obehuwzq(3762801, null, this, null);
	}

	public bool ubfkwhdm(int timeout)
	{
		return (bool)lmsfghnk.obehuwzq(3762322, null, this, new object[1] { timeout });
	}

	private class SharedState
	{
		private int value;

		private int count;

		public int Value
		{
			get => value;
			set => this.value = value;
		}

		public int Count
		{
			get => count;
			set => count = value;
		}
	}
}
