/*
 * Wraps an ArrayList behind the non-generic IList interfaces, so that each object-typed add,
 * insert, set, remove or search first runs a type test against iovmoqmx. AddItem and GetItem give
 * typed access without that runtime test. Count, enumeration, clearing, copying, synchronisation
 * and the size flags all pass straight through to the inner list.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Torsavex.Licensing;

[DefaultMember("ItemOf")]
internal sealed class TypedItemList : IList, ICollection, IEnumerable
{
	/// <summary>
	/// Sole store: every member reads or changes it, so items keep the order in which they were
	/// added or inserted.
	/// </summary>
	private ArrayList items;

	public TypedItemList()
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
		// The type test's 1 or 0 is compared with what iovmordk.rlynaauy(0) returns; on a match an
		// ArgumentException is thrown before the list is touched.
		if ((value is iovmoqmx ? 1 : 0) == iovmordk.rlynaauy(0))
		{
			throw new ArgumentException(iovmoqlq.bxjgwncd(iovmordj.rlynaauu(34890)), iovmordj.rlynaauu(35358));
		}
		return items.Add(value);
	}

	/// <summary>
	/// The parameter type enforces iovmoqmx at compile time, so no runtime check is needed; returns
	/// the new index, e.g. 0 on an empty list.
	/// </summary>
	public int AddItem(iovmoqmx value)
	{
		return items.Add(value);
	}

	public void Clear()
	{
		items.Clear();
	}

	bool IList.Contains(object value)
	{
		if ((value is iovmoqmx ? 1 : 0) == iovmordk.rlynaauy(0))
		{
			throw new ArgumentException(iovmoqlq.bxjgwncd(iovmordj.rlynaauu(33873)), iovmordj.rlynaauu(34359));
		}
		return items.Contains(value);
	}

	int IList.IndexOf(object value)
	{
		if ((value is iovmoqmx ? 1 : 0) == iovmordk.rlynaauy(0))
		{
			throw new ArgumentException(iovmoqlq.bxjgwncd(iovmordj.rlynaauu(33250)), iovmordj.rlynaauu(33229));
		}
		return items.IndexOf(value);
	}

	void IList.Insert(int index, object value)
	{
		if ((value is iovmoqmx ? 1 : 0) == iovmordk.rlynaauy(0))
		{
			throw new ArgumentException(iovmoqlq.bxjgwncd(iovmordj.rlynaauu(32775)), iovmordj.rlynaauu(32864));
		}
		items.Insert(index, value);
	}

	void IList.Remove(object value)
	{
		if ((value is iovmoqmx ? 1 : 0) == iovmordk.rlynaauy(0))
		{
			throw new ArgumentException(iovmoqlq.bxjgwncd(iovmordj.rlynaauu(32874)), iovmordj.rlynaauu(33387));
		}
		items.Remove(value);
	}

	/// <summary>
	/// Takes only an index, so unlike Remove it needs no type test.
	/// </summary>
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

	/// <summary>
	/// An index below zero or not less than Count throws ArgumentOutOfRangeException from the
	/// ArrayList before the cast runs.
	/// </summary>
	public iovmoqmx GetItem(int index)
	{
		return (iovmoqmx)items[index];
	}

	object IList.this[int index]
	{
		get
		{
			// Reads return the stored object uncast; only the setter applies the type test.
			return items[index];
		}
		set
		{
			if ((value is iovmoqmx ? 1 : 0) == iovmordk.rlynaauy(0))
			{
				throw new ArgumentException(iovmoqlq.bxjgwncd(iovmordj.rlynaauu(40029)), iovmordj.rlynaauu(40573));
			}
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
