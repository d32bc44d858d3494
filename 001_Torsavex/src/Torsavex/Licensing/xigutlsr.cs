/*
 * Wraps an ArrayList as a non-generic IList, with a typed Add and GetItem for xigutlsq values and
 * every other member forwarding to the inner list. The explicit IList members that take an object
 * first run a type test and throw ArgumentException when its 1-or-0 result equals
 * xigutmiw.qxuvogvx(1). Enumeration, copying and synchronization come straight from the ArrayList.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Torsavex.Licensing
{
	[DefaultMember("ItemOf")]
	internal sealed class xigutlsr : IList, ICollection, IEnumerable
	{
		public xigutlsr()
		{
			this.items = new ArrayList();
		}

		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		public int Count
		{
			get
			{
				return this.items.Count;
			}
		}

		/// <summary>
		/// Returns the new element's index, for example 0 for the first item; unlike IList.Add,
		/// this path runs no type test.
		/// </summary>
		public int Add(xigutlsq item)
		{
			return this.items.Add(item);
		}

		public void Clear()
		{
			this.items.Clear();
		}

		int IList.Add(object item)
		{
			// Which outcome of the type test throws depends on the value returned by
			// xigutmiw.qxuvogvx. Contains, IndexOf, Insert, Remove and the indexer setter use the
			// same guard.
			if ((item is xigutlsq ? 1 : 0) == xigutmiw.qxuvogvx(1))
			{
				throw new ArgumentException(xigutlrj.jayploui(xigutmiv.qxuvogvt(25323)), xigutmiv.qxuvogvt(25248));
			}
			return this.items.Add(item);
		}

		bool IList.Contains(object item)
		{
			if ((item is xigutlsq ? 1 : 0) == xigutmiw.qxuvogvx(1))
			{
				throw new ArgumentException(xigutlrj.jayploui(xigutmiv.qxuvogvt(27752)), xigutmiv.qxuvogvt(27681));
			}
			return this.items.Contains(item);
		}

		int IList.IndexOf(object item)
		{
			if ((item is xigutlsq ? 1 : 0) == xigutmiw.qxuvogvx(1))
			{
				throw new ArgumentException(xigutlrj.jayploui(xigutmiv.qxuvogvt(27667)), xigutmiv.qxuvogvt(27896));
			}
			return this.items.IndexOf(item);
		}

		void IList.Insert(int index, object item)
		{
			if ((item is xigutlsq ? 1 : 0) == xigutmiw.qxuvogvx(1))
			{
				throw new ArgumentException(xigutlrj.jayploui(xigutmiv.qxuvogvt(28264)), xigutmiv.qxuvogvt(28241));
			}
			this.items.Insert(index, item);
		}

		void IList.Remove(object item)
		{
			if ((item is xigutlsq ? 1 : 0) == xigutmiw.qxuvogvx(1))
			{
				throw new ArgumentException(xigutlrj.jayploui(xigutmiv.qxuvogvt(28252)), xigutmiv.qxuvogvt(28161));
			}
			this.items.Remove(item);
		}

		public void RemoveAt(int index)
		{
			this.items.RemoveAt(index);
		}

		public bool IsFixedSize
		{
			get
			{
				return this.items.IsFixedSize;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return this.items.IsReadOnly;
			}
		}

		/// <summary>
		/// The cast throws InvalidCastException if the stored element is not an xigutlsq, and an
		/// index outside 0..Count-1 makes the ArrayList throw ArgumentOutOfRangeException.
		/// </summary>
		public xigutlsq GetItem(int index)
		{
			return (xigutlsq)this.items[index];
		}

		object IList.this[int index]
		{
			get
			{
				return this.items[index];
			}
			set
			{
				if ((value is xigutlsq ? 1 : 0) == xigutmiw.qxuvogvx(1))
				{
					throw new ArgumentException(xigutlrj.jayploui(xigutmiv.qxuvogvt(28167)), xigutmiv.qxuvogvt(26906));
				}
				this.items[index] = value;
			}
		}

		public void CopyTo(Array array, int index)
		{
			this.items.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get
			{
				return this.items.SyncRoot;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return this.items.IsSynchronized;
			}
		}

		/// <summary>
		/// This is the only storage; the constructor creates it, so it is not null afterwards.
		/// </summary>
		private ArrayList items;
	}
}
