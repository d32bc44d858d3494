/*
 * Keeps a lock-guarded map of cjfovxmb records keyed by a cjfovxjt's whdxgcbw string, with a null
 * key folded into the empty string. tressbes stores or replaces a record, tressbet attaches an
 * exception to one, and qsjtkxrv returns a snapshot, and each of them holds syncRoot around every
 * access to the map. When two records meet under one key, MergeEntries adds the other record's
 * entries without overwriting keys that are already present.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

internal sealed class cjfovxly : cjfovxlu
{
	/// <summary>
	/// The values are copied into a new list under the lock so callers can enumerate it outside the
	/// lock, but the records themselves are shared rather than copied.
	/// </summary>
	public IEnumerable<cjfovxmb> qsjtkxrv
	{
		get
		{
			object obj = this.syncRoot;
			bool flag = false;
			ReadOnlyCollection<cjfovxmb> result;
			try
			{
				Monitor.Enter(obj, ref flag);
				result = new ReadOnlyCollection<cjfovxmb>(new List<cjfovxmb>(this.sessions.Values));
			}
			finally
			{
				if (flag)
				{
					Monitor.Exit(obj);
				}
			}
			return result;
		}
	}

	public void tressbes(cjfovxjt source, cjfovxmb session)
	{
		if (source == null)
		{
			return;
		}
		string text = source.whdxgcbw;
		if (text == null)
		{
			text = string.Empty;
		}
		string key = text;
		object obj = this.syncRoot;
		bool flag = false;
		try
		{
			Monitor.Enter(obj, ref flag);
			cjfovxmb record = session;
			if (session == null)
			{
				record = new cjfovxmb();
			}
			cjfovxmb target = record;
			cjfovxmb existing;
			// An existing record is replaced by the new one, which first takes any entries it
			// lacks, so entries gathered earlier are kept.
			if (this.sessions.TryGetValue(key, out existing))
			{
				this.MergeEntries(target, existing);
				this.sessions[key] = target;
			}
			else
			{
				this.sessions.Add(key, target);
			}
			target.hmxbkroy(source);
		}
		finally
		{
			if (flag)
			{
				Monitor.Exit(obj);
			}
		}
	}

	/// <summary>
	/// A null error does nothing, and with no source the error is filed under the empty-string key.
	/// </summary>
	public void tressbet(Exception error, cjfovxjt source = null, cjfovxmb session = null)
	{
		if (error == null)
		{
			return;
		}
		string text;
		if (source == null)
		{
			text = null;
		}
		else
		{
			text = source.whdxgcbw;
		}
		string text2 = text;
		if (text2 == null)
		{
			text2 = string.Empty;
		}
		string key = text2;
		object obj = this.syncRoot;
		bool flag = false;
		try
		{
			Monitor.Enter(obj, ref flag);
			cjfovxmb existing;
			// Unlike tressbes, an existing record keeps its place here and absorbs the error along
			// with the passed session's missing entries.
			if (this.sessions.TryGetValue(key, out existing))
			{
				existing.eifhrldp = error;
				if (session != null)
				{
					this.MergeEntries(existing, session);
				}
				if (source != null)
				{
					existing.hmxbkroy(source);
					return;
				}
				return;
			}
			else
			{
				cjfovxmb record = session;
				if (session == null)
				{
					record = new cjfovxmb();
				}
				cjfovxmb target = record;
				target.eifhrldp = error;
				if (source != null)
				{
					target.hmxbkroy(source);
				}
				this.sessions.Add(key, target);
			}
		}
		finally
		{
			if (flag)
			{
				Monitor.Exit(obj);
			}
		}
	}

	private void MergeEntries(cjfovxmb target, cjfovxmb source)
	{
		using (Dictionary<cjfovxma, cjfovxlz>.Enumerator enumerator = source.eifhrldl.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<cjfovxma, cjfovxlz> current = enumerator.Current;
				// Keys already in target keep target's entry, and missing keys are added with the
				// same cjfovxlz object as source, so both records share it.
				if (!target.eifhrldl.ContainsKey(current.Key))
				{
					target.eifhrldl.Add(current.Key, current.Value);
				}
			}
		}
		using (Dictionary<cjfovxma, cjfovxlz>.Enumerator enumerator = source.eifhrldm.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<cjfovxma, cjfovxlz> current2 = enumerator.Current;
				if (!target.eifhrldm.ContainsKey(current2.Key))
				{
					target.eifhrldm.Add(current2.Key, current2.Value);
				}
			}
		}
		using (Dictionary<cjfovxma, cjfovxlz>.Enumerator enumerator = source.eifhrldn.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<cjfovxma, cjfovxlz> current3 = enumerator.Current;
				if (!target.eifhrldn.ContainsKey(current3.Key))
				{
					target.eifhrldn.Add(current3.Key, current3.Value);
				}
			}
		}
	}

	private readonly object syncRoot = new object();

	private readonly Dictionary<string, cjfovxmb> sessions = new Dictionary<string, cjfovxmb>();
}
