using System;
using System.Collections.Concurrent;

namespace Torsavex.Licensing
{
	/// <summary>
	/// Global mutex on Unix / Linux
	/// </summary>
	internal sealed class PosixMutex : SafeFileHandle, IDisposable
	{
        #region Private fields
        private readonly string _name;
		/// <summary>
		/// The flag is stored but not read in the constructor.
		/// </summary>
		private readonly bool _isGlobalisedMutex;
		/// <summary>
		/// The handle comes from PosixHandle.Open once and is never reassigned, because the field
		/// is readonly.
		/// </summary>
		private readonly IntPtr _sem;
		private bool _disposed;

		/// <summary>
		/// Synchronization lock between threads
		/// </summary>
		private object _lock = new object();
		#endregion

		#region Constructor & destructor
		/// <summary>
		/// Initialize <see cref="PosixMutex"/> with a specified name.
		/// </summary>
		/// <param name="name">
		/// Unique name for the instance.
		/// </param>
		/// <param name="isGlobalisedMutex">
		/// Whether the mutex is globalised.
		/// </param>
		internal PosixMutex(string name, bool isGlobalisedMutex = false)
		{
			// Name format required by POSIX
			_name = name = "/" + name;
			_isGlobalisedMutex = isGlobalisedMutex;

			// The mode passed is ValueTable.Get(0) cast to uint. A negative value would wrap to a
			// large unsigned number.
			_sem = PosixHandle.Open(name, (uint)ValueTable.Get(0));
		}

		/// <summary>
		/// Finalize resource.
		/// </summary>
		~PosixMutex()
		{
			// The finalizer passes the ValueTable.Get(0) flag to Dispose. It runs only if Dispose
			// did not suppress finalization.
			Dispose(ValueTable.Get(0) != 0);
		}
		#endregion

		#region Implements IDisposable

		/// <summary>
		/// Dispose the instance.
		/// </summary>
		public void Dispose()
		{
			CodeVirtualizer.Execute(3409894, null, this, null);
		}

		/// <summary>
		/// Internal dispose
		/// </summary>
		/// <param name="disposing">
		/// Release unmanaged resources.
		/// </param>
		protected void Dispose(bool disposing)
		{
			CodeVirtualizer.Execute(3414491, null, this, new object[] { disposing });
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Release the semaphore.
		/// </summary>
		public void ReleaseMutex()
		{
			// This posts the semaphore without checking that this instance waited on it first.
			// Each call raises the count by one.
			PosixHandle.ReleaseSemaphore(_sem);
		}

		/// <summary>
		/// Wait for specified amount of time, infinitly until a resource
		/// is available, or wait until a given specified seconds
		/// </summary>
		/// <param name="waitInSeconds">
		/// Wait how long in seconds, if -1, will wait until a
		/// resource is available
		/// </param>
		/// <returns>
		/// True if wait is fulfilled (aka has resource)
		/// False if timeout
		/// </returns>
		public bool WaitOne(int waitInSeconds)
		{
			// The timeout is in seconds, and -1 waits with no limit, as PosixHandle.WaitSemaphore
			// defines.
			return PosixHandle.WaitSemaphore(_sem, waitInSeconds);
		}
        #endregion
	}
}
