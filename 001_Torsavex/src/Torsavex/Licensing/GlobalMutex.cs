using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace Torsavex.Licensing
{
	/// <summary>
	/// Global mutex.
	/// </summary>
	internal sealed class GlobalMutex : SafeFileHandle, IDisposable
	{
		#region Private fields
		private readonly string _name;
		/// <summary>
		/// The flag is stored but not read in the constructor.
		/// </summary>
		private readonly bool _isGlobalisedMutex;

		// We need two mutexes to make it works (Stackoverflow #35583144), one for
		// write operating, 2nd mutex is to control read operation of reference count.
		private readonly System.Threading.Mutex _mutex;
		/// <summary>
		/// This second named mutex guards only the reference count, so changing the count never
		/// waits on a holder of the main lock.
		/// </summary>
		private readonly System.Threading.Mutex _mutexReferenceCount;

		/// <summary>
		/// Synchronization lock between threads
		/// </summary>
		private readonly object _lock = new object();

		/// <summary>
		/// This field is set by the dispose path. It stops a second Dispose, or the finalizer, from
		/// releasing handles twice.
		/// </summary>
		private bool _disposed;

        #endregion

        #region Reference Counting
        /// <summary>
        /// Internal helper class to keep the reference count of a named mutex.
        /// </summary>
        private class ReferenceCounted
		{
			public int ReferenceCount { get; set; }
			public int ProcessId { get; set; }
		}

		/// <summary>
		/// The table is static and keyed by the full mutex name, so all instances in this process
		/// that use the same name share one counter.
		/// </summary>
		private static readonly ConcurrentDictionary<string, ReferenceCounted>
			_referenceCounters = new ConcurrentDictionary<string, ReferenceCounted>();
        #endregion

        #region Constructor & destructor
        /// <summary>
        /// Initialize <see cref="GlobalMutex"/> with a specified name.
        /// </summary>
        /// <param name="name">
        /// Unique name for the instance.
        /// </param>
        /// <param name="isGlobalisedMutex">
        /// Whether the mutex is globalised.
        /// </param>
        internal GlobalMutex(string name, bool isGlobalisedMutex = false)
		{
			// The prefix from StringTable is added to every name. Two GlobalMutex objects share a
			// lock only if the resulting names are equal.
			_name = StringTable.Get(6922) + name;
			_isGlobalisedMutex = isGlobalisedMutex;

			bool createdNew;
			// Whether the mutex starts owned depends on ValueTable.Get(0). createdNew is
			// overwritten by the next call and is never read.
			_mutex = new System.Threading.Mutex(ValueTable.Get(0) != 0, _name, out createdNew);
			_mutexReferenceCount = new System.Threading.Mutex(ValueTable.Get(0) != 0,
				_name + StringTable.Get(6951), out createdNew);

            // Write access to reference count
			bool hasMutex = _mutexReferenceCount.WaitOne();

			// If the wait does not succeed, the count is left unchanged, but the instance is still
			// built.
			if (hasMutex)
			{
				try
				{
					// Check current handler aleady created before,
					// only one instance allocated for all threads
					var id = _referenceCounters.GetOrAdd(_name, (s) =>
					{
						// Create really handler here, for the first thread
						ReferenceCounted referenceCounted = new ReferenceCounted();

						return referenceCounted;
					});

					// The increment happens while the count mutex is held. ReferenceCount is a
					// plain int, so it must not be changed outside that mutex.
					id.ReferenceCount += ValueTable.Get(1);
				}
				finally
				{
					// Release after modified reference counter
					_mutexReferenceCount.ReleaseMutex();
				}
			}
		}

		/// <summary>
		/// Finalize resource.
		/// </summary>
		~GlobalMutex()
		{
			// The finalizer passes the same flag value that the constructor uses for initial
			// ownership. It runs only if Dispose did not suppress finalization.
			Dispose(ValueTable.Get(0) != 0);
		}
		#endregion

		#region Implements IDisposable

		/// <summary>
		/// Dispose the instance.
		/// </summary>
		public void Dispose()
		{
			CodeVirtualizer.Execute(3337604, null, this, null);
		}

		/// <summary>
		/// Internal dispose
		/// </summary>
		/// <param name="disposing">
		/// Release unmanaged resources.
		/// </param>
		protected void Dispose(bool disposing)
		{
			CodeVirtualizer.Execute(3337895,
				MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
				this, new object[] { disposing });
		}
		#endregion

		#region Close native handle
		private bool DoClose()
		{
			return (bool)CodeVirtualizer.Execute(3312176, null, this, null);
		}

		private bool InternalClose()
		{
			return (bool)CodeVirtualizer.Execute(3509261, null, this, null);
		}
		#endregion

		#region Private methods
		/// <summary>
		/// This is the counterpart of the increment in the constructor. It returns an int, which is
		/// the count seen by the caller.
		/// </summary>
		private int RemoveReferenceCounter()
		{
			return (int)CodeVirtualizer.Execute(3530314, null, this, null);
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Release the mutex.
		/// </summary>
		public void ReleaseMutex()
		{
			CodeVirtualizer.Execute(3415853, null, this, null);
		}

		/// <summary>
		/// Wait for the mutex.
		/// </summary>
		/// <param name="waitInSeconds">
		/// Wait how long in seconds.
		/// </param>
		public bool WaitOne(int waitInSeconds)
		{
			// The timeout is in seconds, not milliseconds, unlike Mutex.WaitOne.
			return (bool)CodeVirtualizer.Execute(3412116, null, this, new object[] { waitInSeconds });
		}
		#endregion
	}
}
