/*
 * A list that holds tpiafokg items, backed by an ArrayList that every member reads or writes. The
 * object-typed IList members (Add, Contains, IndexOf, Insert, Remove and the indexer setter)
 * reject any value that is not a tpiafokg with an ArgumentException. The typed Add and ItemOf work
 * with tpiafokg directly. Count, enumeration, copying and the synchronization properties come
 * straight from the inner list.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Torsavex.Licensing
{
	[DefaultMember("ItemOf")]
	internal sealed class ItemList : IList, ICollection, IEnumerable
	{
		/// <summary>
		/// Sole storage; the type checks below keep objects of other types out of it.
		/// </summary>
		private ArrayList items = new ArrayList();

        public ItemList()
		{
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

		int IList.Add(object value)
		{
			// The is test is false for null, so null is rejected here as well, unlike with the
			// typed Add below.
			if (!(value is tpiafokg))
			{
				throw new ArgumentException(tpiafoiz.etsgwktr(tpiafozv.dxjhseum(27298)), tpiafozv.dxjhseum(27142));
			}
			return this.items.Add(value);
		}

		/// <summary>
		/// No check is needed because the parameter type already restricts the value, and a null
		/// argument is stored as is.
		/// </summary>
		public int Add(tpiafokg value)
		{
			return this.items.Add(value);
		}

		public void Clear()
		{
			this.items.Clear();
		}

		bool IList.Contains(object value)
		{
			if (!(value is tpiafokg))
			{
				throw new ArgumentException(tpiafoiz.etsgwktr(tpiafozv.dxjhseum(25228)), tpiafozv.dxjhseum(25331));
			}
			return this.items.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			if (!(value is tpiafokg))
			{
				throw new ArgumentException(tpiafoiz.etsgwktr(tpiafozv.dxjhseum(25337)), tpiafozv.dxjhseum(25172));
			}
			return this.items.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			if (!(value is tpiafokg))
			{
				throw new ArgumentException(tpiafoiz.etsgwktr(tpiafozv.dxjhseum(25178)), tpiafozv.dxjhseum(25188));
			}
			this.items.Insert(index, value);
		}

		void IList.Remove(object value)
		{
			if (!(value is tpiafokg))
			{
				throw new ArgumentException(tpiafoiz.etsgwktr(tpiafozv.dxjhseum(24977)), tpiafozv.dxjhseum(24852));
			}
			this.items.Remove(value);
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
		/// Casts the stored object back; an index outside 0 to Count-1 throws
		/// ArgumentOutOfRangeException from the ArrayList indexer.
		/// </summary>
		public tpiafokg ItemOf(int index)
		{
			return (tpiafokg)this.items[index];
		}

		object IList.this[int index]
		{
			get
			{
				return this.items[index];
			}
			// Uses the same type check as Add, so replacing an element cannot bring in a foreign
			// type.
			set
			{
				if (!(value is tpiafokg))
				{
					throw new ArgumentException(tpiafoiz.etsgwktr(tpiafozv.dxjhseum(24858)), tpiafozv.dxjhseum(24871));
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
    }
}
