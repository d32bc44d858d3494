/// <summary>
/// Wraps an optional cjfovxkk and records calls into a cjfovxmb created on first use. Each lookup
/// asks the inner provider first and falls back to the base class when the provider is missing or
/// returns null. Results of ufpytckb and ufpytckc, and non-null results of xojpfltk, are handed
/// this through uefcgtqw, while pequioxt results are returned as found. hmtinajk, when not
/// suspended and given at least two arguments, casts the first two to a name and a detail. By
/// sender type it counts the call in the secondary, primary or result dictionary, adding a cjfovxlz
/// the first time. For result calls, a third cjfovxjg argument also sets the entry's code.
/// </summary>
internal sealed class cjfovxmc : cjfovxmf, cjfovxkd
{
	public cjfovxmb vdeicdyo
	{
		get
		{
			cjfovxmb current = this.session;
			if (current == null)
			{
				current = (this.session = new cjfovxmb());
			}
			return current;
		}
	}

	public cjfovxmc(cjfovxkk inner)
	{
		this.inner = inner;
	}

	public override cjfovxjl ufpytckb(string name)
	{
		cjfovxkk provider = this.inner;
		cjfovxjl found;
		if (provider == null)
		{
			found = null;
		}
		else
		{
			found = provider.ufpytckb(name);
		}
		cjfovxjl result = found;
		if (result == null)
		{
			result = base.ufpytckb(name);
		}
		result.uefcgtqw(this);
		return result;
	}

	public override cjfovxjm ufpytckc(string name)
	{
		cjfovxkk provider = this.inner;
		cjfovxjm found;
		if (provider == null)
		{
			found = null;
		}
		else
		{
			found = provider.ufpytckc(name);
		}
		cjfovxjm result = found;
		if (result == null)
		{
			result = base.ufpytckc(name);
		}
		result.uefcgtqw(this);
		return result;
	}

	public override cjfovxmd xojpfltk(string name)
	{
		cjfovxkk provider = this.inner;
		cjfovxmd found;
		if (provider == null)
		{
			found = null;
		}
		else
		{
			found = provider.xojpfltk(name);
		}
		cjfovxmd result = found;
		if (result == null)
		{
			result = base.xojpfltk(name);
		}
		if (result != null)
		{
			result.uefcgtqw(this);
		}
		return result;
	}

	public override cjfovxkm pequioxt(string name)
	{
		cjfovxkk provider = this.inner;
		cjfovxkm found;
		if (provider == null)
		{
			found = null;
		}
		else
		{
			found = provider.pequioxt(name);
		}
		cjfovxkm result = found;
		if (result != null)
		{
			return result;
		}
		return base.pequioxt(name);
	}

	public void hmtinajk(cjfovxke sender, params object[] args)
	{
		if (!this.suspended && args != null && args.Length >= 2)
		{
			string name = (string)args[0];
			string detail = (string)args[1];
			if (sender is cjfovxjm)
			{
				this.RecordSecondaryCall(name, detail);
				return;
			}
			if (sender is cjfovxjl)
			{
				this.RecordPrimaryCall(name, detail);
				return;
			}
			if (sender is cjfovxmd)
			{
				cjfovxjg result;
				if (args.Length < 3)
				{
					result = null;
				}
				else
				{
					result = (args[2] as cjfovxjg);
				}
				this.RecordResultCall(name, detail, result);
			}
		}
	}

	private void RecordSecondaryCall(string name, string detail)
	{
		cjfovxma key = new cjfovxma(name, detail);
		cjfovxlz entry;
		if (!this.vdeicdyo.eifhrldm.TryGetValue(key, out entry))
		{
			entry = new cjfovxlz(name, detail);
			this.vdeicdyo.eifhrldm.Add(key, entry);
		}
		entry.tpcbeuio();
	}

	private void RecordPrimaryCall(string name, string detail)
	{
		cjfovxma key = new cjfovxma(name, detail);
		cjfovxlz entry;
		if (!this.vdeicdyo.eifhrldl.TryGetValue(key, out entry))
		{
			entry = new cjfovxlz(name, detail);
			this.vdeicdyo.eifhrldl.Add(key, entry);
		}
		entry.tpcbeuio();
	}

	private void RecordResultCall(string name, string detail, cjfovxjg result)
	{
		cjfovxma key = new cjfovxma(name, detail);
		cjfovxlz entry;
		if (!this.vdeicdyo.eifhrldn.TryGetValue(key, out entry))
		{
			entry = new cjfovxlz(name, detail);
			this.vdeicdyo.eifhrldn.Add(key, entry);
		}
		if (result != null)
		{
			entry.tpcbeuiq(result);
			return;
		}
		entry.tpcbeuio();
	}

	private cjfovxkk inner;

	private bool suspended;

	private cjfovxmb session;
}
