/// <summary>
/// Checks a license string and returns the first cjfovxnz candidate that passes, throwing
/// otherwise. oankpybe hands the string to a cjfovxod context built around a ResolverProxy, picks
/// and caches a cjfovxkm key in oqeaxnyl, requires that key's rlicqwaw check on two context values,
/// then tests each candidate from cjfovxpe.burivcrc against the context held in oqeaxnym. The proxy
/// asks the oqeaxnyk resolver for named items first and, when that gives null, raises tsaelgkq or
/// tsaelgkr so subscribers can fill in the event argument. The key and context fields persist
/// across calls.
/// </summary>
internal sealed class cjfovxoc : cjfovxjq, cjfovxjr
{
	private sealed class ResolverProxy : cjfovxmf
	{
		private cjfovxoc owner;

		private System.Type targetType;

		private object targetInstance;

		public ResolverProxy(cjfovxoc owner, System.Type targetType, object targetInstance)
		{
			if (owner == null)
			{
				throw new System.ArgumentNullException(cjfovxsb.gtvsgygr("", 62027));
			}
			this.owner = owner;
			this.targetType = targetType;
			this.targetInstance = targetInstance;
		}

		/// <summary>
		/// The tsaelgkq event is raised only when no resolver is set or the resolver returns null;
		/// whatever a handler left in ivuwfcgi is returned, which stays null if no handler set it.
		/// </summary>
		public override cjfovxmd xojpfltk(string name)
		{
			cjfovxmd obj = null;
			cjfovxkk obj2 = owner.oqeaxnyk;
			if (obj2 != null)
			{
				obj = obj2.xojpfltk(name);
			}
			if (obj == null)
			{
				cjfovxik val = new cjfovxik(name);
				owner.oankpybc(val);
				obj = val.ivuwfcgi;
			}
			return obj;
		}

		/// <summary>
		/// Same fallback as xojpfltk, but the resolver is queried through pequioxt and the result
		/// comes from the xeifxuxx property set by tsaelgkr handlers.
		/// </summary>
		public override cjfovxkm xojpfltm(string name)
		{
			cjfovxkm obj = null;
			cjfovxkk obj2 = owner.oqeaxnyk;
			if (obj2 != null)
			{
				obj = obj2.pequioxt(name);
			}
			if (obj == null)
			{
				cjfovxil val = new cjfovxil(name);
				owner.oankpybd(val);
				obj = val.xeifxuxx;
			}
			return obj;
		}
	}

	private cjfovxkk licenseResolver;

	private cjfovxkm validationKey;

	private cjfovxka validationContext;

	private System.EventHandler<cjfovxik> licenseHandler;

	private System.EventHandler<cjfovxil> keyHandler;

	public event System.EventHandler<cjfovxik> tsaelgkq
	{
		add
		{
			// CompareExchange retries the combine whenever another thread swapped the delegate
			// after it was read, so concurrent subscribe and unsubscribe calls do not overwrite
			// each other.
			System.EventHandler<cjfovxik> current = licenseHandler;
			System.EventHandler<cjfovxik> original;
			do
			{
				original = current;
				System.EventHandler<cjfovxik> combined = (System.EventHandler<cjfovxik>)System.Delegate.Combine(original, value);
				current = System.Threading.Interlocked.CompareExchange(ref licenseHandler, combined, original);
			}
			while (current != original);
		}
		remove
		{
			System.EventHandler<cjfovxik> current = licenseHandler;
			System.EventHandler<cjfovxik> original;
			do
			{
				original = current;
				System.EventHandler<cjfovxik> reduced = (System.EventHandler<cjfovxik>)System.Delegate.Remove(original, value);
				current = System.Threading.Interlocked.CompareExchange(ref licenseHandler, reduced, original);
			}
			while (current != original);
		}
	}

	protected void OnLicenseRequested(cjfovxik args)
	{
		// Reading the field once into a local keeps a concurrent unsubscribe between the null
		// check and the call from invoking null.
		System.EventHandler<cjfovxik> eventHandler = licenseHandler;
		if (eventHandler != null)
		{
			eventHandler(this, args);
		}
	}

	internal void oankpybc(cjfovxik args)
	{
		OnLicenseRequested(args);
	}

	public event System.EventHandler<cjfovxil> tsaelgkr
	{
		add
		{
			System.EventHandler<cjfovxil> current = keyHandler;
			System.EventHandler<cjfovxil> original;
			do
			{
				original = current;
				System.EventHandler<cjfovxil> combined = (System.EventHandler<cjfovxil>)System.Delegate.Combine(original, value);
				current = System.Threading.Interlocked.CompareExchange(ref keyHandler, combined, original);
			}
			while (current != original);
		}
		remove
		{
			System.EventHandler<cjfovxil> current = keyHandler;
			System.EventHandler<cjfovxil> original;
			do
			{
				original = current;
				System.EventHandler<cjfovxil> reduced = (System.EventHandler<cjfovxil>)System.Delegate.Remove(original, value);
				current = System.Threading.Interlocked.CompareExchange(ref keyHandler, reduced, original);
			}
			while (current != original);
		}
	}

	protected void OnKeyRequested(cjfovxil args)
	{
		System.EventHandler<cjfovxil> eventHandler = keyHandler;
		if (eventHandler != null)
		{
			eventHandler(this, args);
		}
	}

	internal void oankpybd(cjfovxil args)
	{
		OnKeyRequested(args);
	}

	public cjfovxkk oqeaxnyk
	{
		get
		{
			return licenseResolver;
		}
		set
		{
			licenseResolver = value;
		}
	}

	public cjfovxkm oqeaxnyl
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

	public cjfovxka oqeaxnym
	{
		get
		{
			cjfovxka obj = validationContext;
			// Lazily falls back to cjfovxkt.tebpicyb.vqmvgayx and caches it; setting null makes
			// the next read fall back again.
			if (obj == null)
			{
				obj = cjfovxkt.tebpicyb.vqmvgayx;
				validationContext = obj;
			}
			return obj;
		}
		set
		{
			validationContext = value;
		}
	}

	public cjfovxnz oankpybe(string licenseKey, System.Type type = null, object instance = null)
	{
		if (licenseKey == null)
		{
			throw new System.ArgumentNullException(cjfovxsb.gtvsgygr("", 59183));
		}
		cjfovxod context = new cjfovxod(new cjfovxoc.ResolverProxy(this, type, instance));
		context.wkdbyerj(licenseKey);
		cjfovxkm key = oqeaxnyl;
		// A key is chosen only when none is cached, so later calls reuse it. The type's key from
		// kiusbuht is used unless the context key is a cjfovxiw; in that case the context key
		// receives the type key's rskopfcx and is used instead.
		if (key == null)
		{
			cjfovxix typeKey = cjfovxje.kiusbuht(type);
			if (typeKey == null)
			{
				key = context.kpmnfgph;
			}
			else
			{
				key = typeKey;
				cjfovxiw contextKey = context.kpmnfgph as cjfovxiw;
				if (contextKey != null)
				{
					contextKey.rskopfcx = typeKey.rskopfcx;
					key = context.kpmnfgph;
				}
			}
			if (key == null)
			{
				throw cjfovxjh.tlkkdvdu.omiiabfz(null);
			}
			oqeaxnyl = key;
		}
		cjfovxje.kiusbuhs(key);
		// A failed check here throws before any candidate is examined.
		if (!key.rlicqwaw(context.kpmnfgpj, context.kpmnfgpi))
		{
			throw cjfovxjh.tlkkdvdr.omiiabfz(null);
		}
		cjfovxka currentContext = oqeaxnym;
		System.Collections.Generic.List<cjfovxjg> failures = new System.Collections.Generic.List<cjfovxjg>();
		// The loop stops at the first passing result. For example, with three candidates where
		// only the second passes, the second is returned and the first failure is discarded.
		foreach (cjfovxnz license in cjfovxpe.burivcrc(context.kpmnfgpm, type))
		{
			cjfovxjg result = cjfovxje.kiusbuho(license, currentContext, type, instance);
			if (result.omiiabfy())
			{
				return license;
			}
			failures.Add(result);
		}
		// A single failure throws its own exception, several are merged by kiusbuhr, and no
		// candidates at all throws tlkkdvdn's exception.
		if (failures.Count == 1)
		{
			throw failures[0].omiiabfz(null);
		}
		if (failures.Count > 1)
		{
			throw cjfovxje.kiusbuhr(failures);
		}
		throw cjfovxjh.tlkkdvdn.omiiabfz(null);
	}
}
