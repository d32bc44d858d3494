/*
 * Checks a license text and returns the first license in it that passes for an optional target
 * type and instance. Each call parses the text through a new ValidationContext and picks a
 * verification key. It checks the signature over the encoded text, then runs each candidate
 * license, filtered by type, through cjfovxje.kiusbuho. The provider (blkykqjk), the key
 * (blkykqjl) and the digest (blkykqjm) are shared configuration, and the key is stored after its
 * first resolution. Two events let subscribers supply a named value or a key when the provider is
 * absent or returns null.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class cjfovxpf : cjfovxjq, cjfovxjr
{
    /// <summary>
    /// Optional provider. ValidationContext asks it first for names, the two ufpytck lookups and
    /// keys.
    /// </summary>
    private cjfovxkk serviceProvider;

    /// <summary>
    /// When null, xjtgsoil resolves a key and stores it here, so later calls reuse that key even
    /// for other target types.
    /// </summary>
    private cjfovxkm validationKey;

    private cjfovxka hashAlgorithm;

    private EventHandler<cjfovxik> resolveHandler;

    private EventHandler<cjfovxil> keyRequestHandler;

    public cjfovxkk blkykqjk
    {
        get
        {
            return serviceProvider;
        }
        set
        {
            serviceProvider = value;
        }
    }

    public cjfovxkm blkykqjl
    {
        get
        {
            return validationKey;
        }
        set
        {
            validationKey = value;
        }
    }

    public cjfovxka blkykqjm
    {
        get
        {
            // The default is filled in on first read, so assigning null just restores the default
            // on the next get.
            bool missing = hashAlgorithm is null;
            if (missing)
            {
                hashAlgorithm = cjfovxkt.tebpicyb.vqmvgayx;
            }
            return hashAlgorithm;
        }
        set
        {
            hashAlgorithm = value;
        }
    }

    public event EventHandler<cjfovxik> tsaelgkq
    {
        add
        {
            // Lock-free subscribe: it combines into a snapshot, swaps it in only if the field
            // still holds that snapshot, and otherwise retries with the value another thread
            // wrote.
            EventHandler<cjfovxik> eventHandler = resolveHandler;
            while (true)
            {
                EventHandler<cjfovxik> eventHandler2 = eventHandler;
                EventHandler<cjfovxik> eventHandler3 = (EventHandler<cjfovxik>)Delegate.Combine(eventHandler2, value);
                eventHandler = Interlocked.CompareExchange(ref resolveHandler, eventHandler3, eventHandler2);
                bool changed = (object)eventHandler != eventHandler2;
                if (!changed)
                {
                    break;
                }
            }
        }
        remove
        {
            EventHandler<cjfovxik> eventHandler = resolveHandler;
            while (true)
            {
                EventHandler<cjfovxik> eventHandler2 = eventHandler;
                EventHandler<cjfovxik> eventHandler3 = (EventHandler<cjfovxik>)Delegate.Remove(eventHandler2, value);
                eventHandler = Interlocked.CompareExchange(ref resolveHandler, eventHandler3, eventHandler2);
                bool changed = (object)eventHandler != eventHandler2;
                if (!changed)
                {
                    break;
                }
            }
        }
    }

    protected void xjtgsoim(cjfovxik args)
    {
        // Reading the field once into a local means a concurrent unsubscribe between the null
        // check and the call cannot leave a null delegate to invoke.
        EventHandler<cjfovxik> eventHandler = resolveHandler;
        var hasHandler = eventHandler is not null;
        if (!hasHandler)
        {
            return;
        }
        eventHandler(this, args);
    }

    /// <summary>
    /// Raises tsaelgkq for ValidationContext.xojpfltl.
    /// </summary>
    internal void xjtgsoij(cjfovxik args) =>
        xjtgsoim(args);

    public event EventHandler<cjfovxil> tsaelgkr
    {
        add
        {
            EventHandler<cjfovxil> eventHandler = keyRequestHandler;
            while (true)
            {
                EventHandler<cjfovxil> eventHandler2 = eventHandler;
                EventHandler<cjfovxil> eventHandler3 = (EventHandler<cjfovxil>)Delegate.Combine(eventHandler2, value);
                eventHandler = Interlocked.CompareExchange(ref keyRequestHandler, eventHandler3, eventHandler2);
                bool changed = (object)eventHandler != eventHandler2;
                if (!changed)
                {
                    break;
                }
            }
        }
        remove
        {
            EventHandler<cjfovxil> eventHandler = keyRequestHandler;
            while (true)
            {
                EventHandler<cjfovxil> eventHandler2 = eventHandler;
                EventHandler<cjfovxil> eventHandler3 = (EventHandler<cjfovxil>)Delegate.Remove(eventHandler2, value);
                eventHandler = Interlocked.CompareExchange(ref keyRequestHandler, eventHandler3, eventHandler2);
                bool changed = (object)eventHandler != eventHandler2;
                if (!changed)
                {
                    break;
                }
            }
        }
    }

    protected void xjtgsoin(cjfovxil args)
    {
        EventHandler<cjfovxil> eventHandler = keyRequestHandler;
        var hasHandler = eventHandler is not null;
        if (!hasHandler)
        {
            return;
        }
        eventHandler(this, args);
    }

    /// <summary>
    /// Raises tsaelgkr for ValidationContext.xojpfltm.
    /// </summary>
    internal void xjtgsoik(cjfovxil args) =>
        xjtgsoin(args);

    public cjfovxpb xjtgsoil(string licenseText, Type targetType = null, object instance = null)
    {
        if (licenseText is null)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 58249));
        }
        // The reader gets a per-call context, so lookups made while parsing can reach the
        // provider, the events and this call's type and instance.
        var reader = new cjfovxph(new ValidationContext(this, targetType, instance));
        reader.wkdbyerj(licenseText);
        cjfovxkm key = blkykqjl;
        // Key order: the configured key, then the key for the type from kiusbuht, then the key
        // carried in the license text. When both a type key and a cjfovxiw license key exist, the
        // license key is used with rskopfcx copied from the type key.
        if (key is null)
        {
            cjfovxix typeKey = cjfovxje.kiusbuht(targetType);
            if (typeKey is null)
            {
                key = reader.yrekcxbu;
            }
            else
            {
                key = typeKey;
                if (reader.yrekcxbu is cjfovxiw licenseKey)
                {
                    licenseKey.rskopfcx = typeKey.rskopfcx;
                    key = reader.yrekcxbu;
                }
            }
            if (key is null)
            {
                throw cjfovxjh.tlkkdvdu.omiiabfz(null);
            }
            blkykqjl = key;
        }
        cjfovxje.kiusbuhs(key);
        var encoder = new cjfovxpj();
        // The signature is checked over the encoded bytes of the whole text. A bad signature
        // throws before any license is evaluated.
        byte[] data = encoder.fgmxnlet(licenseText);
        bool invalidSignature = !key.rlicqwaw(data, reader.yrekcxbv);
        if (invalidSignature)
        {
            throw cjfovxjh.tlkkdvdr.omiiabfz(null);
        }
        cjfovxka digest = blkykqjm;
        List<cjfovxjg> list = new List<cjfovxjg>();
        // The cast assumes every entry the reader yields is a cjfovxpb; any other entry type
        // throws InvalidCastException.
        using (IEnumerator<cjfovxjt> enumerator = cjfovxpe.burivcrc(reader.yrekcxbx, targetType).GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                cjfovxpb license = (cjfovxpb)enumerator.Current;
                // The first success returns at once. For example, with three candidates where only
                // the second succeeds, the first outcome is dropped and the third is never
                // evaluated.
                cjfovxjg outcome = cjfovxje.kiusbuho(license, digest, targetType, instance);
                var succeeded = outcome.omiiabfy();
                if (succeeded)
                {
                    return license;
                }
                list.Add(outcome);
            }
        }
        // One failure rethrows its own error, several are merged by kiusbuhr, and no candidates at
        // all, because none were parsed or all were filtered out, gives tlkkdvdn.
        bool single = list.Count == 1;
        if (single)
        {
            throw list[0].omiiabfz(null);
        }
        bool several = list.Count > 1;
        if (several)
        {
            throw cjfovxje.kiusbuhr(list);
        }
        throw cjfovxjh.tlkkdvdn.omiiabfz(null);
    }

    /// <summary>
    /// Built for a single xjtgsoil call. It carries that call's owner, target type and instance to
    /// the reader.
    /// </summary>
    private sealed class ValidationContext : cjfovxmf, cjfovxpg, cjfovxkk, cjfovxkj, cjfovxki
    {
        private cjfovxpf owner;

        private Type targetType;

        private object instance;

        public ValidationContext(cjfovxpf owner, Type targetType, object instance)
        {
            if (owner is null)
            {
                throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 59917));
            }
            this.owner = owner;
            this.instance = instance;
            this.targetType = targetType;
        }

        public cjfovxmd xojpfltk(string name, string fallbackName)
        {
            // Falls back from the provider to the one-argument overload. Only if both return null
            // and a target type is known does it build a value from fallbackName with the current
            // digest. With no type, the result is null.
            cjfovxmd provided = (owner.blkykqjk?.xojpfltk(name));
            cjfovxmd resolved = (provided ?? xojpfltk(name));
            cjfovxmd result = resolved;
            var missing = result is null;
            if (missing)
            {
                var hasType = targetType is not null;
                if (hasType)
                {
                    return cjfovxjk.styiygiq(fallbackName, owner.blkykqjm, targetType, instance);
                }
            }
            return result;
        }

        public override cjfovxjl ufpytckb(string name)
        {
            // Uses the provider when one is set, and the base behaviour otherwise.
            var provider = this.owner.blkykqjk;
            bool hasProvider = provider != null;
            if (hasProvider)
            {
                return provider.ufpytckb(name);
            }
            return base.ufpytckb(name);
        }

        public override cjfovxjm ufpytckc(string name)
        {
            var provider = this.owner.blkykqjk;
            bool hasProvider = provider != null;
            if (hasProvider)
            {
                return provider.ufpytckc(name);
            }
            return base.ufpytckc(name);
        }

        public override cjfovxmd xojpfltl(string name)
        {
            // The result is whatever subscribers put in ivuwfcgi. With no subscribers, it is
            // whatever value the new args object starts with.
            var args = new cjfovxik(name);
            this.owner.xjtgsoij(args);
            return args.ivuwfcgi;
        }

        public override cjfovxkm xojpfltm(string name)
        {
            cjfovxil args = null;
            cjfovxkm key = null;
            var provider = this.owner.blkykqjk;
            var hasProvider = provider != null;
            if (hasProvider)
            {
                key = provider.pequioxt(name);
            }
            var missing = key == null;
            if (missing)
            {
                args = new cjfovxil(name);
                this.owner.xjtgsoik(args);
            }
            var result = key ?? args.xeifxuxx;
            return result;
        }
    }
}
