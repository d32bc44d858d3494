/*
 * qqdebwdi holds an optional parent scope and lazily fetched defaults, and raises two events that
 * let subscribers answer name lookups for items and for sources. The nested ScopedResolver asks
 * the owner's parent scope first and otherwise uses its own base logic. Where that yields nothing,
 * it raises the owner's events through purlucrq or purlucrr and reads the answer back from the
 * event arguments. The event accessors use lock-free compare-exchange loops so that concurrent
 * subscribes and unsubscribes are not lost.
 */
using System;
using System.Threading;

internal sealed class qqdebwdi : qqdebwah, qqdebwai
{
    private qqdebwaz parentScope;

    private qqdebwaq defaults;

    private EventHandler<qqdebvzf> itemResolving;

    private EventHandler<qqdebvzg> sourceResolving;

    /// <summary>
    /// The delegate is read, combined with the new handler, and written back only if the field
    /// still holds the value read. Otherwise the loop retries with the newer value, so a racing add
    /// or remove is never overwritten.
    /// </summary>
    public event EventHandler<qqdebvzf> sbktnceg {
        add {
            EventHandler<qqdebvzf> current = itemResolving;
            EventHandler<qqdebvzf> previous;
            do
            {
                previous = current;
                EventHandler<qqdebvzf> combined = (EventHandler<qqdebvzf>)Delegate.Combine(previous, value);
                current = Interlocked.CompareExchange(ref itemResolving, combined, previous);
            } while (current != previous);
        }
        // Same retry loop as add, using Delegate.Remove. Removing a handler that was never added
        // leaves the list unchanged.
        remove {
            EventHandler<qqdebvzf> current = itemResolving;
            EventHandler<qqdebvzf> previous;
            do
            {
                previous = current;
                EventHandler<qqdebvzf> reduced = (EventHandler<qqdebvzf>)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref itemResolving, reduced, previous);
            } while (current != previous);
        }
    }

    protected void OnItemResolving(qqdebvzf args)
    {
        // The field is copied to a local so that an unsubscribe on another thread between the null
        // check and the call cannot leave a null to invoke.
        EventHandler<qqdebvzf> eventHandler = itemResolving;
        if (eventHandler != null)
        {
            eventHandler(this, args);
        }
    }

    /// <summary>
    /// ScopedResolver.wivosxfr calls this and then reads its result from args.owvktbef once the
    /// handlers have run.
    /// </summary>
    internal void purlucrq(qqdebvzf args)
    {
        OnItemResolving(args);
    }

    public event EventHandler<qqdebvzg> sbktnceh {
        add {
            EventHandler<qqdebvzg> current = sourceResolving;
            EventHandler<qqdebvzg> previous;
            do
            {
                previous = current;
                EventHandler<qqdebvzg> combined = (EventHandler<qqdebvzg>)Delegate.Combine(previous, value);
                current = Interlocked.CompareExchange(ref sourceResolving, combined, previous);
            } while (current != previous);
        }
        remove {
            EventHandler<qqdebvzg> current = sourceResolving;
            EventHandler<qqdebvzg> previous;
            do
            {
                previous = current;
                EventHandler<qqdebvzg> reduced = (EventHandler<qqdebvzg>)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref sourceResolving, reduced, previous);
            } while (current != previous);
        }
    }

    protected void OnSourceResolving(qqdebvzg args)
    {
        EventHandler<qqdebvzg> eventHandler = sourceResolving;
        if (eventHandler != null)
        {
            eventHandler(this, args);
        }
    }

    /// <summary>
    /// ScopedResolver.wivosxfs calls this only after the parent scope had no source, then returns
    /// args.ixvwlwlk.
    /// </summary>
    internal void purlucrr(qqdebvzg args)
    {
        OnSourceResolving(args);
    }

    public qqdebwaz qrpwxwbj
    {
        get
        {
            return parentScope;
        }
    }

    public qqdebwaq qrpwxwbk
    {
        get
        {
            // Filled from qqdebwbi.tjtgwtnb.wephgiju on first read without locking, so concurrent
            // first reads may each assign it.
            if (defaults == null)
            {
                defaults = qqdebwbi.tjtgwtnb.wephgiju;
            }
            return defaults;
        }
    }

    private sealed class ScopedResolver : qqdebwcd, qqdebwdj, qqdebwaz, qqdebway, qqdebwax
    {
        /// <summary>
        /// Lookup order is the parent scope, then this resolver's own single-name lookup. Only when
        /// both give null and targetType is set does it build a result from fallbackName with the
        /// owner's defaults and state.
        /// </summary>
        public qqdebwcb wivosxfq(string name, string fallbackName)
        {
            qqdebwaz parent = owner.qrpwxwbj;
            qqdebwcb item = (parent != null) ? parent.wivosxfq(name) : null;
            if (item == null)
            {
                item = wivosxfq(name);
            }
            if (item == null && targetType != null)
            {
                return qqdebwab.geihstlm(fallbackName, owner.qrpwxwbk, targetType, state);
            }
            return item;
        }

        /// <summary>
        /// When a parent exists, its answer is returned as is, even null, and base is never
        /// consulted. This differs from wivosxfs, which falls through on null.
        /// </summary>
        public override qqdebwac qwlrnbty(string name)
        {
            qqdebwaz parent = owner.qrpwxwbj;
            if (parent != null)
            {
                return parent.qwlrnbty(name);
            }
            return base.qwlrnbty(name);
        }

        public override qqdebwad qwlrnbtz(string name)
        {
            qqdebwaz parent = owner.qrpwxwbj;
            if (parent != null)
            {
                return parent.qwlrnbtz(name);
            }
            return base.qwlrnbtz(name);
        }

        /// <summary>
        /// A new args object is created per call, so one lookup's answer cannot leak into the next.
        /// </summary>
        public override qqdebwcb wivosxfr(string name)
        {
            qqdebvzf args = new qqdebvzf(name);
            owner.purlucrq(args);
            return args.owvktbef;
        }

        public override qqdebwbb wivosxfs(string name)
        {
            qqdebvzg args = null;
            qqdebwbb source = null;
            qqdebwaz parent = owner.qrpwxwbj;
            if (parent != null)
            {
                source = parent.rhgaqiiy(name);
            }
            if (source == null)
            {
                args = new qqdebvzg(name);
                owner.purlucrr(args);
                return args.ixvwlwlk;
            }
            return source;
        }

        /// <summary>
        /// The scope whose parent, defaults and events every lookup here relies on.
        /// </summary>
        private qqdebwdi owner;

        /// <summary>
        /// When null, wivosxfq skips the geihstlm fallback and may return null.
        /// </summary>
        private Type targetType;

        private object state;
    }
}
