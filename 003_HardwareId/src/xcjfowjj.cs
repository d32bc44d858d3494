/*
 * Pairs a named mutex with a process-wide table of per-name counters to form a counted signal.
 * xxojpflu adds a signal and releases the mutex; xxojpflv succeeds only when it both acquires the
 * mutex and consumes a signal. Every counter access happens while holding guardMutex.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

internal sealed class xcjfowjj : xcjfowdf, IDisposable
{
	private readonly string name;

	private readonly bool closeHandles;

	private readonly Mutex mutex;

	private readonly Mutex guardMutex;

	private bool disposed;

	private readonly object syncRoot = new object();

	internal xcjfowjj(string mutexName, bool closeOnDispose = false)
	{
		name = "" + mutexName;
		closeHandles = closeOnDispose;
		guardMutex = new Mutex(initiallyOwned: false, name + "", out bool createdNew2);
		mutex = new Mutex(initiallyOwned: false, name, out bool createdNew);
		if (guardMutex.WaitOne())
		{
			try
			{
				// All instances with one name share a single Counter, and References tracks how
				// many of them exist.
				counters.GetOrAdd(name, (string _) => new Counter()).References++;
			}
			finally
			{
				guardMutex.ReleaseMutex();
			}
		}
	}

	~xcjfowjj()
	{
		Dispose(disposing: false);
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	protected void Dispose(bool disposing)
	{
		object obj = syncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(obj, ref lockTaken);
			if (!disposed)
			{
				if (guardMutex.WaitOne())
				{
					try
					{
						if (counters.TryGetValue(name, out var value))
						{
							value.References--;
							// Example: two instances give References 2; the first Dispose leaves
							// 1, and the second removes the entry along with any pending Signals.
							if (value.References == 0)
							{
								counters.TryRemove(name, out value);
							}
						}
					}
					finally
					{
						guardMutex.ReleaseMutex();
					}
				}
				if (closeHandles)
				{
					mutex.Close();
					guardMutex.Close();
				}
				disposed = true;
			}
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(obj);
			}
		}
	}

	private bool TryIncrementSignals()
	{
		// The guard wait is capped at 100 ms; on timeout nothing changes and false is returned.
		if (guardMutex.WaitOne(100))
		{
			try
			{
				if (counters.TryGetValue(name, out var value))
				{
					value.Signals++;
					return true;
				}
			}
			finally
			{
				guardMutex.ReleaseMutex();
			}
		}
		return false;
	}

	private bool TryDecrementSignals()
	{
		if (guardMutex.WaitOne(100))
		{
			try
			{
				if (counters.TryGetValue(name, out var value) && value.Signals > 0)
				{
					value.Signals--;
					return true;
				}
			}
			finally
			{
				guardMutex.ReleaseMutex();
			}
		}
		return false;
	}

	private int GetSignals()
	{
		if (guardMutex.WaitOne(100))
		{
			try
			{
				if (counters.TryGetValue(name, out var value))
				{
					return value.Signals;
				}
				return 0;
			}
			finally
			{
				guardMutex.ReleaseMutex();
			}
		}
		return 0;
	}

	public void xxojpflu()
	{
		if (TryIncrementSignals())
		{
			try
			{
				// ApplicationException means this thread does not own the mutex; it is ignored, so
				// the signal stays counted.
				mutex.ReleaseMutex();
			}
			catch (ApplicationException)
			{
			}
		}
	}

	public bool xxojpflv(int timeout)
	{
		// A pending signal allows a zero-wait attempt first; if another consumer took the signal
		// in the meantime, the mutex is released again.
		if (GetSignals() > 0 && mutex.WaitOne(0))
		{
			if (TryDecrementSignals())
			{
				return true;
			}
			mutex.ReleaseMutex();
		}
		if (timeout == 0)
		{
			return false;
		}
		// Owning the mutex is not enough; a signal must also be consumed, otherwise the mutex is
		// given back.
		if (mutex.WaitOne(timeout))
		{
			if (TryDecrementSignals())
			{
				return true;
			}
			mutex.ReleaseMutex();
		}
		return false;
	}

	private static readonly ConcurrentDictionary<string, Counter> counters = new ConcurrentDictionary<string, Counter>();

	private class Counter
	{
		private int signals;

		private int references;

		public int Signals
		{
			get
			{
				return signals;
			}
			set
			{
				signals = value;
			}
		}

		public int References
		{
			get
			{
				return references;
			}
			set
			{
				references = value;
			}
		}
	}
}
