/*
 * Holds lmsfggws instances in a private ArrayList and exposes them through the non-generic IList
 * interface, forwarding every operation to that list. The IList members that take an object
 * argument reject anything that is not a lmsfggws with an ArgumentException before touching the
 * list. nbdjiugw and nbdjiugx give typed add and read access without casts by the caller.
 */
#pragma warning disable
using System;
using System.Collections;

internal sealed class lmsfggwt : IList, ICollection, IEnumerable
{
	/// <summary>
	/// Only receives values that passed a lmsfggws check or came through the typed nbdjiugw.
	/// </summary>
	private ArrayList items;

	public lmsfggwt()
	{
		items = new ArrayList();
	}

	public IEnumerator GetEnumerator()
	{
		return items.GetEnumerator();
	}

	public int Count
	{
		get
		{
			return items.Count;
		}
	}

	int IList.Add(object value)
	{
		// Null fails the is-test, so IList.Add rejects null, while the typed nbdjiugw accepts it.
		if (!(value is lmsfggws))
			throw new ArgumentException(lmsfggvl.hxwcjveh(lmsfghmz.obehuwys(9207)), lmsfghmz.obehuwys(9176));
		return items.Add(value);
	}

	public int nbdjiugw(lmsfggws value)
	{
		return items.Add(value);
	}

	public void Clear()
	{
		items.Clear();
	}

	bool IList.Contains(object value)
	{
		if (!(value is lmsfggws))
			throw new ArgumentException(lmsfggvl.hxwcjveh(lmsfghmz.obehuwys(8468)), lmsfghmz.obehuwys(12025));
		return items.Contains(value);
	}

	int IList.IndexOf(object value)
	{
		if (!(value is lmsfggws))
			throw new ArgumentException(lmsfggvl.hxwcjveh(lmsfghmz.obehuwys(12003)), lmsfghmz.obehuwys(11972));
		return items.IndexOf(value);
	}

	void IList.Insert(int index, object value)
	{
		if (!(value is lmsfggws))
			throw new ArgumentException(lmsfggvl.hxwcjveh(lmsfghmz.obehuwys(11966)), lmsfghmz.obehuwys(11381));
		items.Insert(index, value);
	}

	void IList.Remove(object value)
	{
		if (!(value is lmsfggws))
			throw new ArgumentException(lmsfggvl.hxwcjveh(lmsfghmz.obehuwys(11028)), lmsfghmz.obehuwys(10432));
		items.Remove(value);
	}

	public void RemoveAt(int index)
	{
		items.RemoveAt(index);
	}

	public bool IsFixedSize
	{
		get
		{
			return items.IsFixedSize;
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return items.IsReadOnly;
		}
	}

	public lmsfggws nbdjiugx(int index)
	{
		// Every stored element is a lmsfggws or null, so this cast holds; an out-of-range index
		// throws from the ArrayList.
		return (lmsfggws)items[index];
	}

	object IList.this[int index]
	{
		get
		{
			return items[index];
		}

		set
		{
			// The setter keeps the same element rule as Add, while the getter returns the stored
			// object uncast.
			if (!(value is lmsfggws))
				throw new ArgumentException(lmsfggvl.hxwcjveh(lmsfghmz.obehuwys(10442)), lmsfghmz.obehuwys(10413));
			items[index] = value;
		}
	}

	public void CopyTo(Array array, int index)
	{
		items.CopyTo(array, index);
	}

	public object SyncRoot
	{
		get
		{
			return items.SyncRoot;
		}
	}

	public bool IsSynchronized
	{
		get
		{
			return items.IsSynchronized;
		}
	}
}
