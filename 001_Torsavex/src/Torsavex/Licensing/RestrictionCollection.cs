using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torsavex.Licensing
{
	#region HardwareIdCollection

  /// <summary>
  /// A collection of Hardware IDs for a license, holding
  /// Guids as well as ID strings.
  /// </summary>
	sealed class HardwareIdCollection : LicenseCollectionBase, IEnumerable<object>
	{
		/// <summary>
		/// Holds only Guid or string values, as enforced by Add.
		/// </summary>
		private readonly List<object> _InnerList;

    /// <summary>
    /// Hardware list internal collection
    /// </summary>
		public List<object> InnerList => _InnerList;

    public override bool IsFixedSize => false;

    /// <summary>
    /// return the number of hardware locks in the collection
    /// </summary>
		public int Count => InnerList.Count;

    /// <summary>
    /// default constructor for a new hardware id collection
    /// initializes an internal list
    /// </summary>
    public HardwareIdCollection()
		{
			_InnerList = new List<object>();
		}

    /// <summary>
    /// using the collections' inner list, add an object to 
    /// the collection.
    /// validates the object to be added is a valid object 
    /// for a hardware id, either a Guid, or a string
    /// </summary>
    /// <param name="value">value to add to the collection</param>
    public override void Add(object value)
		{
			// Boxed Guids and strings are accepted. Null and every other type throw. Duplicates
			// are kept.
			if (value is Guid || value is string)
				InnerList.Add(value);
			else
				throw new ArgumentException("Invalid type: require Guid or string");
		}

    /// <summary>
    /// override ToString, return a collection of string values
    /// for each hardware lock
    /// </summary>
    /// <returns>string representations of the hardware locks</returns>
		public override string ToString()
		{
			// Gives an empty string when the collection is empty.
			return string.Join(", ", LinqEx.Select(this, p => p.ToString()).ToArray());
		}

    /// <summary>
    /// returns an enumerator for the inner collection
    /// </summary>
    /// <returns>IEnumerator of object</returns>
		public IEnumerator<object> GetEnumerator()
		{
			return InnerList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return InnerList.GetEnumerator();
		}
	}
	#endregion

	#region RestrictionCollection
	/// <summary>
	/// A collection of restrictions for a license.
	/// </summary>
	sealed class RestrictionCollection : LicenseCollectionBase, IList<RestrictionItem>
	{
		/// <summary>
		/// Restrictions are kept in insertion order, and names are not forced to be unique.
		/// </summary>
		private List<RestrictionItem> _Restrictions;

		/// <summary>
		/// returns the inner list of restrictions
		/// </summary>
		public List<RestrictionItem> Collection
		{
			get
			{
				return _Restrictions;
			}
		}

		/// <summary>
		/// Because this class is proxying, set clear the list
		/// </summary>
		public void Clear()
		{
			_Restrictions.Clear();
		}

		/// <summary>
		/// Validate I'm not attempting to add anything other than
		/// a restriction to this collection.
		/// </summary>
		/// <param name="item">I must be a restriction</param>
		public override void Add(object item)
		{
			// Null or non-RestrictionItem values throw here. The typed overloads accept anything.
			if (item is RestrictionItem)
				Add((RestrictionItem)item);
			else
				throw new ArgumentException("Invalid type, must be of Restriction");
		}

		/// <summary>
		/// Indexer for restrictions via the string key
		/// </summary>
		/// <param name="property">Key name for our restriction</param>
		/// <returns>an object value if exists</returns>
		/// <exception cref="System.ArgumentOutOfRangeException" />
		public object this[string property]
		{
			get
			{
				// Matching here is on Name, case-sensitive and ordinal. This differs from Resolve,
				// which compares KeyName ignoring case.
				foreach (RestrictionItem r in _Restrictions)
				{
					if (r.Name == property)
						return r.Value;
				}

				// An unknown name throws here instead of returning null.
				throw new ArgumentOutOfRangeException();
			}
			set
			{
				// The setter updates the first match in place, or appends a new item when the name
				// is absent, so it never creates a duplicate.
				foreach (RestrictionItem r in _Restrictions)
				{
					if (r.Name == property)
					{
						r.Value = value;
						return;
					}
				}

				_Restrictions.Add(new RestrictionItem(property, value));
			}
		}

		/// <summary>
		/// Indexer as supplied by the IList interface
		/// </summary>
		/// <param name="index">index of restriction to return</param>
		/// <returns>restriction stored in location index</returns>
		public RestrictionItem this[int index]
		{
			// These index accessors use List semantics, so an out-of-range index throws
			// ArgumentOutOfRangeException.
			get { return _Restrictions[index]; }
			set { _Restrictions[index] = value; }
		}

		/// <summary>
		/// is this a fixed size collection, always false
		/// </summary>
		public override bool IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// sets up how to count the restrictions that I contain
		/// </summary>
		public int Count
		{
			get { return _Restrictions.Count; }
		}

		/// <summary>
		/// is this a read only collection?
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Default constructor sets up an internal List
		/// </summary>
		public RestrictionCollection()
		{
			_Restrictions = new List<RestrictionItem>();
		}

		/// <summary>
		/// Add a restriction to this collection via the internal list indexer
		/// </summary>
		/// <param name="item">Restriction to add</param>
		public void Add(RestrictionItem item)
		{
			// Null and duplicate items are stored without checks.
			_Restrictions.Add(item);
		}

		/// <summary>
		/// Add a name value pair as a Restriction to this colleciton
		/// </summary>
		/// <param name="name">Name of the restriction (key result on access)</param>
		/// <param name="value">Value of the restriction</param>
		public void Add(string name, object value)
		{
			Add(new RestrictionItem(name, value));
		}

		/// <summary>
		/// Add a string name value path as a Restriction to this colleciton
		/// Value will be converted to an object
		/// </summary>
		/// <param name="name">Name of the restriction (key result on access)</param>
		/// <param name="value">Value of the restriction</param>
		public void Add(string name, string value)
		{
			Add(new RestrictionItem(name, value));
		}

		/// <summary>
		/// Add a Nullable integer value to this collections' inner list
		/// </summary>
		/// <param name="name">Name of the restriction (key result on access)</param>
		/// <param name="value">Value of the restriction</param>
		public void Add(string name, int? value)
		{
			Add(new RestrictionItem(name, value));
		}

		/// <summary>
		/// Add the name value pairs of the Dictionary supplied to our
		/// internal list
		/// </summary>
		/// <param name="dictionary">value to copy into our list</param>
		public void Add(IDictionary dictionary)
		{
			// A null dictionary adds nothing. A null key throws on ToString. Entries are added in
			// the dictionary's enumeration order, and names already present are duplicated, not
			// replaced.
			if (dictionary != null)
				foreach (DictionaryEntry entry in dictionary)
					Add(entry.Key.ToString(), entry.Value);
		}

		/// <summary>
		/// return the restrictions as a comma separated string
		/// </summary>
		/// <returns>string representations of the restrictions</returns>
		public override string ToString()
		{
			// Gives an empty string when there are no restrictions.
			return string.Join(", ", LinqEx.Select(this, p => p.ToString()).ToArray());
		}

		/// <summary>
		/// Delegate calls back to the contained collection
		/// </summary>
		public IEnumerator<RestrictionItem> GetEnumerator()
		{
			return _Restrictions.GetEnumerator();
		}

		/// <summary>
		/// Delegate calls back to the contained collection
		/// </summary>
		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _Restrictions.GetEnumerator();
		}

		/// <summary>
		/// find the index of a restriction in this list
		/// </summary>
		/// <param name="item">restriction to search for</param>
		/// <returns>index if found, -1 otherwise</returns>
		public int IndexOf(RestrictionItem item)
		{
			// IndexOf, Remove and Contains use RestrictionItem's equality, not its name.
			return _Restrictions.IndexOf(item);
		}

		/// <summary>
		/// interface to insert value into the collection, we simply
		/// delegate to the list
		/// </summary>
		/// <param name="index">index to insert at</param>
		/// <param name="item">item to insert</param>
		/// <exception cref="System.ArgumentOutOfRangeException" />
		public void Insert(int index, RestrictionItem item)
		{
			_Restrictions.Insert(index, item);
		}

		/// <summary>
		/// Remove a restriction from the collection at a given index
		/// we simply delegate to the inner list
		/// </summary>
		/// <param name="index">index of resource to remove</param>
		/// <exception cref="System.ArgumentOutOfRangeException" />
		public void RemoveAt(int index)
		{
			_Restrictions.RemoveAt(index);
		}

		/// <summary>
		/// Remove a restriction from the collection
		/// we simply delegate to the inner list
		/// </summary>
		/// <param name="item">item to remove</param>
		public bool Remove(RestrictionItem item)
		{
			return _Restrictions.Remove(item);
		}

		/// <summary>
		/// Identifies if this collection contains the 
		/// restriction requested, we simply delegate to the inner list
		/// </summary>
		/// <param name="item">item to locate</param>
		public bool Contains(RestrictionItem item)
		{
			return _Restrictions.Contains(item);
		}

		/// <summary>
		/// copy the list we contain to another list or collection, we
		/// simply delegate to the inner list
		/// </summary>
		/// <param name="array">array to copy to</param>
		/// <param name="arrayIndex">starting index</param>
		public void CopyTo(RestrictionItem[] array, int arrayIndex)
		{
			_Restrictions.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Retrieve a restriction from the collection from its key name
		/// </summary>
		/// <param name="name">key name to find</param>
		/// <returns>restriction if found, null otherwise</returns>
		public RestrictionItem Resolve(string name)
		{
			foreach (RestrictionItem r in this._Restrictions)
			{
				// The first item whose KeyName matches ignoring case is returned. A null name
				// matches only a null KeyName.
				if (string.Equals(r.KeyName, name, 
					StringComparison.OrdinalIgnoreCase))
					return r;
			}

			return null;
		}

		/// <summary>
		/// Resolve a restriction from our list using our key name
		/// </summary>
		/// <param name="name">key name to find</param>
		/// <returns>index if found, -1 otherwise</returns>
		/// <exception cref="System.ArgumentNullException" />
		int ResolveIndex(string name)
		{
			// Unlike Resolve, a null name is rejected here.
			if (name == null)
				throw new ArgumentNullException("name");

			for (int i = 0; i < _Restrictions.Count; i++)
			{
				if (string.Equals(_Restrictions[i].KeyName, name,
					StringComparison.OrdinalIgnoreCase))
					return i;
			}

			return -1;
		}
	}
	#endregion
}
