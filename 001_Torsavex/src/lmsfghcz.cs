/*
 * Provides a named-semaphore counterpart to the mutex lock. The constructor opens a semaphore
 * through lmsfghcw.Open. ubfkwhdl calls Release and ubfkwhdm calls TryWait with the caller's
 * timeout, both on that one handle.
 */
using System;

internal sealed class lmsfghcz : lmsfggze, IDisposable
{
	private readonly string semaphoreName;

	private readonly bool optionFlag;

	private readonly nint handle;

	private object syncRoot = new object();

	private bool disposed;

	internal lmsfghcz(string name, bool option = false)
	{
		// The chained assignment rewrites name, so Open also receives the prefixed name.
		semaphoreName = name = lmsfghmz.obehuwys(5739) + name;
		optionFlag = option;
		handle = lmsfghcw.Open(name, (uint)lmsfghna.obehuwyw(0));
	}

	~lmsfghcz()
	{
		Dispose(lmsfghna.obehuwyw(0) != 0);
	}

	public void Dispose()
	{
		lmsfghnk.obehuwzq(3760872, null, this, null);
	}

	protected void Dispose(bool disposing)
	{
		lmsfghnk.obehuwzq(3760272, null, this, new object[1] { disposing });
	}

	public void ubfkwhdl()
	{
		lmsfghcw.Release(handle);
	}

	public bool ubfkwhdm(int timeout)
	{
		return lmsfghcw.TryWait(handle, timeout);
	}
}
