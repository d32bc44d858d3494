/*
 * Wraps a named system semaphore so that processes using the same unique name can signal and wait
 * on one another.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Torsavex.Licensing.Internal
{
	internal sealed class SemaphoreMonitor : yujlvfti, IDisposable
	{
		readonly Semaphore semaphore;

		internal SemaphoreMonitor(string uniqueName)
		{
			bool createdNew;
			// A newly created semaphore starts at zero, so waits block until a release. createdNew
			// is ignored.
			semaphore = new Semaphore(0, int.MaxValue, yujlvgfv.wlwbpyjg("", 60938) + uniqueName, out createdNew);
		}

		public void Dispose()
		{
			semaphore.Dispose();
		}

		public void trlvhpgv()
		{
			semaphore.Release();
		}

		/// <summary>
		/// Returns false if no release arrives within timeout milliseconds.
		/// </summary>
		public bool trlvhpgw(int timeout)
		{
			return semaphore.WaitOne(timeout);
		}
	}
}
