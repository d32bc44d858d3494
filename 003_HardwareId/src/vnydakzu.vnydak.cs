/*
 * Wraps a named system-wide semaphore so that callers using the same id share one count: release
 * adds to it, and wait takes from it or gives up at the timeout.
 */
using System;
using System.Threading;
using System.Windows.Forms;

internal sealed class vnydakzu : vnydakud, IDisposable
{        
	readonly Semaphore semaphore;
	internal vnydakzu(string id)
	{
		bool bNotUsed;
		// The count starts at zero with no practical maximum, so wait returns false until someone
		// calls release; whether this call created the semaphore is ignored.
		semaphore = new Semaphore(0, int.MaxValue, vnydalay.kaikkoud("Global\\", 0xF08E) + id, out bNotUsed);
	}

	public void Dispose()
	{
		semaphore.Dispose();
	}

	public void release()
	{
		semaphore.Release();
	}

	public bool wait(int timeoutMilliSeconds)
	{
		return semaphore.WaitOne(timeoutMilliSeconds);
	}

	#region Auto Generated

	/// <summary>
	/// Maps val minus 36 through a fixed table, and any value outside the listed cases returns -1.
	/// </summary>
	internal static int vnydakvl(int val)
    {
		switch (val - 36) {
		case 2:
			return -14;
		case 1:
			return 2;
		case 8:
			return 12;
		case 5:
			return -16;
		case 0:
			return -15;
		case 9:
			return 6;
		case 3:
			return -12;
		case 6:
			return 1;
		case 13:
			return 7;
		case 15:
			return 0;
		case 14:
			return 5;
		case 18:
			return -30;
		default:
			return -1;
		}
    }

	#endregion
}
