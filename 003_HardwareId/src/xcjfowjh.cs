/*
 * Exposes process and environment facts as properties, forwarding most of them to xcjfowdc or to a
 * lazily created xcjfowdk; nwekbqoy reports whether the process is 64-bit.
 */
using System;
using System.Threading;

internal sealed class xcjfowjh : xcjfowby
{
	private xcjfowdk state;

	public bool nwekbqor => idxiimmv.bnsdcbov;

	public string nwekbqos => idxiimmv.bnsdcbow;

	public bool nwekbqot => xcjfowdc.ikdmmdsl(default(DateTime?));

	public string nwekbqov => xcjfowdc.mmxshobg;

	public string nwekbqox => xcjfowdc.mmxshobg;

	public int nwekbqou => xcjfowdc.mmxshobi;

	public string nwekbqow => xcjfowdc.mmxshobh;

	public bool nwekbqoy => Environment.Is64BitProcess;

	internal xcjfowdk idxiimmv
	{
		get
		{
			// Concurrent first calls may each build an instance, but CompareExchange stores only
			// the first.
			if (state == null)
			{
				Interlocked.CompareExchange(ref state, new xcjfowdk(), null);
			}
			return state;
		}
	}

	public string konuwhuw(xcjfowcg source)
	{
		if (source != null)
		{
			return source.teycnsgl;
		}
		return string.Empty;
	}
}
