/// <summary>
/// Coordinates instances through two named mutexes: one named from a prefix plus the caller's base
/// name, and a second, with an extra suffix, that guards the reference count. The constructor
/// creates both, waits on the counter mutex, and finds or adds the shared InstanceCounter for the
/// name in a process-wide static dictionary. It then bumps ReferenceCount and releases the mutex in
/// a finally block. Disposal, the two condition checks, GetCount, qpxaatfi and qpxaatfj forward to
/// vyxtnhgc.jomalnti with the instance, and the finalizer routes into Dispose(bool).
/// </summary>
internal sealed class vyxtngvm : vyxtngrw, System.IDisposable
{
	/// <summary>
	/// Plain, unsynchronized counters: the constructor changes them only while holding
	/// counterMutex, so any other change must hold the same mutex to avoid lost updates.
	/// </summary>
	private class InstanceCounter
	{
		private int activeCount;

		private int referenceCount;

		public int ActiveCount
		{
			get
			{
				return activeCount;
			}
			set
			{
				activeCount = value;
			}
		}

		public int ReferenceCount
		{
			get
			{
				return referenceCount;
			}
			set
			{
				referenceCount = value;
			}
		}
	}

	private readonly string mutexName;

	private readonly bool isGlobal;

	private readonly System.Threading.Mutex instanceMutex;

	private readonly System.Threading.Mutex counterMutex;

	/// <summary>
	/// Static, so all instances in the process that share a mutex name share one InstanceCounter.
	/// </summary>
	private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, InstanceCounter> counters = new System.Collections.Concurrent.ConcurrentDictionary<string, InstanceCounter>();

	private readonly object syncRoot;

	private bool disposed;

	internal vyxtngvm(string baseName, bool globMtx = false)
	{
		syncRoot = new object();
		mutexName = vyxtnhfr.jomalnsk(49018) + baseName;
		isGlobal = globMtx;
		// The createdNew result is discarded, so opening an existing mutex and creating a new one
		// are treated alike.
		instanceMutex = new System.Threading.Mutex(vyxtnhfs.jomalnso(1) != 0, mutexName, out var _);
		counterMutex = new System.Threading.Mutex(vyxtnhfs.jomalnso(1) != 0, mutexName + vyxtnhfr.jomalnsk(49148), out var _);
		// WaitOne without a timeout blocks until the mutex is acquired; because the mutex is
		// named, this also serializes constructors in other processes that use the same name.
		bool flag = counterMutex.WaitOne();
		if (!flag)
		{
			return;
		}
		try
		{
			System.Collections.Concurrent.ConcurrentDictionary<string, InstanceCounter> concurrentDictionary = counters;
			string key = mutexName;
			// GetOrAdd may run the factory more than once under a race but stores only one counter
			// per key; here the calls are already serialized by counterMutex.
			InstanceCounter counter = concurrentDictionary.GetOrAdd(key, name => new InstanceCounter());
			counter.ReferenceCount += vyxtnhfs.jomalnso(0);
		}
		finally
		{
			// Released in finally so an exception from the lookup or increment does not leave the
			// counter mutex held; ReleaseMutex throws if the calling thread does not own it.
			counterMutex.ReleaseMutex();
		}
	}

	/// <summary>
	/// Runs on the finalizer thread and uses the same vyxtnhfs.jomalnso(1) test the constructor
	/// uses for initial mutex ownership.
	/// </summary>
	~vyxtngvm()
	{
		Dispose(vyxtnhfs.jomalnso(1) != 0);
	}

	public void Dispose()
	{
		object[] ua = null;
		vyxtnhgc.jomalnti(5476453, null, this, ua);
	}

	protected void Dispose(bool isDisposing)
	{
		object[] array = new object[1] { isDisposing };
		object[] pjjoljeu = array;
		System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
		System.Type declaringType = method.DeclaringType;
		System.RuntimeTypeHandle typeHandle = declaringType.TypeHandle;
		object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeHandle);
		vyxtnhgc.jomalnti(5477507, obj, this, pjjoljeu);
	}

	private bool CheckFirstCondition()
	{
		object[] ua = null;
		object a = vyxtnhgc.jomalnti(5479273, null, this, ua);
		return (bool)a;
	}

	private bool CheckSecondCondition()
	{
		object[] ua = null;
		object a = vyxtnhgc.jomalnti(5478783, null, this, ua);
		return (bool)a;
	}

	private int GetCount()
	{
		object[] ua = null;
		object a = vyxtnhgc.jomalnti(5551568, null, this, ua);
		return (int)a;
	}

	public void qpxaatfi()
	{
		object[] ua = null;
		vyxtnhgc.jomalnti(5583970, null, this, ua);
	}

	public bool qpxaatfj(int timeoutMs)
	{
		object[] array = new object[1] { timeoutMs };
		object[] ua = array;
		object a = vyxtnhgc.jomalnti(5552854, null, this, ua);
		return (bool)a;
	}
}
