/*
 * Resolves names for two kinds of lookup by asking a provider first and, when there is no provider
 * or it returns null, raising an event so subscribers can supply the result. The nested resolver
 * reads the owner's provider through slduxjnl on each call, and raises the owner's events through
 * nqqvvfxe and nqqvvfxf, which pass the owner as sender. Handlers answer by setting a property on
 * the event arguments, and the resolver returns that value as is, null included.
 */
using System;
using System.Threading;

internal sealed class qqdebwcm : qqdebwah, qqdebwai
{
    private qqdebwaz provider;

    private EventHandler<qqdebvzf> firstResolveHandler;

    private EventHandler<qqdebvzg> secondResolveHandler;

    public event EventHandler<qqdebvzf> sbktnceg
	{
		add
		{
			// Lock-free add: combine the handler into a snapshot and publish it only if the field
			// still holds that snapshot; otherwise retry with the value another thread stored.
			EventHandler<qqdebvzf> eventHandler = firstResolveHandler;
			EventHandler<qqdebvzf> eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler<qqdebvzf> value2 = (EventHandler<qqdebvzf>)Delegate.Combine(eventHandler2, value);
				eventHandler = Interlocked.CompareExchange(ref firstResolveHandler, value2, eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
		remove
		{
			EventHandler<qqdebvzf> eventHandler = firstResolveHandler;
			EventHandler<qqdebvzf> eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler<qqdebvzf> value2 = (EventHandler<qqdebvzf>)Delegate.Remove(eventHandler2, value);
				eventHandler = Interlocked.CompareExchange(ref firstResolveHandler, value2, eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
	}

	private void OnFirstResolve(qqdebvzf e)
	{
		// The field is read once, so a concurrent removal cannot set it to null between the check
		// and the call.
		firstResolveHandler?.Invoke(this, e);
	}

	internal void nqqvvfxe(qqdebvzf e)
	{
		OnFirstResolve(e);
	}

	public event EventHandler<qqdebvzg> sbktnceh
	{
		add
		{
			EventHandler<qqdebvzg> eventHandler = secondResolveHandler;
			EventHandler<qqdebvzg> eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler<qqdebvzg> value2 = (EventHandler<qqdebvzg>)Delegate.Combine(eventHandler2, value);
				eventHandler = Interlocked.CompareExchange(ref secondResolveHandler, value2, eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
		remove
		{
			EventHandler<qqdebvzg> eventHandler = secondResolveHandler;
			EventHandler<qqdebvzg> eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler<qqdebvzg> value2 = (EventHandler<qqdebvzg>)Delegate.Remove(eventHandler2, value);
				eventHandler = Interlocked.CompareExchange(ref secondResolveHandler, value2, eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
	}

	private void OnSecondResolve(qqdebvzg e)
	{
		secondResolveHandler?.Invoke(this, e);
	}

	internal void nqqvvfxf(qqdebvzg e)
	{
		OnSecondResolve(e);
	}

	public qqdebwaz slduxjnl => provider;

	private sealed class ForwardingResolver : qqdebwcd
    {
        private qqdebwcm owner;

		public override qqdebwcb wivosxfq(string name)
		{
			qqdebvzf args = null;
			qqdebwcb result = null;
			qqdebwaz source = owner.slduxjnl;
			if (source != null)
			{
				result = source.wivosxfq(name);
			}
			// This is reached both when no provider is set and when the provider found nothing; if
			// no handler sets args.owvktbef, the value qqdebvzf holds is returned.
			if (result == null)
			{
				args = new qqdebvzf(name);
				owner.nqqvvfxe(args);
				result = args.owvktbef;
			}
			return result;
		}

		public override qqdebwbb wivosxfs(string name)
		{
			qqdebvzg args = null;
			qqdebwbb result = null;
			qqdebwaz source = owner.slduxjnl;
			if (source != null)
			{
				// This path calls rhgaqiiy on the provider, not wivosxfs.
				result = source.rhgaqiiy(name);
			}
			if (result == null)
			{
				args = new qqdebvzg(name);
				owner.nqqvvfxf(args);
				result = args.ixvwlwlk;
			}
			return result;
		}
	}
}
