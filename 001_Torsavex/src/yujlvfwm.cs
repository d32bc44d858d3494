/*
 * Wraps a handle that yujlvfwj opens under a prefixed name, passes it to two yujlvfwj calls, and
 * releases it at most once on disposal or finalization.
 */
using System;
using Torsavex.Licensing;
internal sealed class yujlvfwm : yujlvfti, IDisposable
{
	private readonly string name;
	private readonly bool persistent;
	private readonly IntPtr handle;
	private bool disposed;
	private object syncRoot = new object();
	internal yujlvfwm(string name, bool persistent = false)
	{
		this.name = (name = yujlvgfv.wlwbpyjg("\uF795\uF7D8\uF7D6\uF794", 63370) + name);
		this.persistent = persistent;
		handle = yujlvfwj.mrfysnqk(name, 0u);
	}
	~yujlvfwm()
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
		lock (syncRoot)
		{
			// The flag checked under the lock keeps repeated or concurrent Dispose calls from
			// releasing the handle twice.
			if (disposed)
			{
				return;
			}
			yujlvfwj.mrfysnqp(handle, false);
			// Only non-persistent instances also pass their name to mrfysnqq.
			if (!persistent)
			{
				yujlvfwj.mrfysnqq(name, false);
			}
			disposed = true;
		}
	}
	public void trlvhpgv()
	{
		yujlvfwj.mrfysnql(handle);
	}
	public bool trlvhpgw(int timeout)
	{
		return yujlvfwj.mrfysnqm(handle, timeout);
	}
}
