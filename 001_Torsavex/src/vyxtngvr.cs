/// <summary>
/// Named-semaphore counterpart of vyxtngvm: the constructor prefixes the base name and opens a
/// semaphore through vyxtngvo.ddbhwbdq, and qpxaatfi and qpxaatfj pass the stored handle straight
/// to vyxtngvo.ddbhwbdr and ddbhwbdn.
/// </summary>
internal sealed class vyxtngvr : vyxtngrw, System.IDisposable
{
	private readonly string semaphoreName;

	private readonly bool isGlobal;

	private readonly nint semaphore;

	private bool disposed;

	private object syncRoot = new object();

	internal vyxtngvr(string baseName, bool globSem = false)
	{
		isGlobal = globSem;
		// The chained assignment also rewrites the parameter, so the open call below receives the
		// same prefixed name stored in semaphoreName.
		semaphoreName = baseName = vyxtnhfr.jomalnsk(49010) + baseName;
		semaphore = vyxtngvo.ddbhwbdq(baseName, (uint)vyxtnhfs.jomalnso(1));
	}

	~vyxtngvr()
	{
		Dispose(vyxtnhfs.jomalnso(1) != 0);
	}

	public void Dispose()
	{
		object[] ua = null;
		vyxtnhgc.jomalnti(5583829, null, this, ua);
	}

	protected void Dispose(bool isDisposing)
	{
		object[] array = new object[1] { isDisposing };
		object[] ua = array;
		vyxtnhgc.jomalnti(5583327, null, this, ua);
	}

	public void qpxaatfi()
	{
		vyxtngvo.ddbhwbdr(semaphore);
	}

	public bool qpxaatfj(int timeoutMs)
	{
		return vyxtngvo.ddbhwbdn(semaphore, timeoutMs);
	}
}
