using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
	/// <summary>
	/// A collection of <see cref="Data"/> objects.
	/// </summary>
	internal sealed class DataCollection : LicensingElement, IList<Data>
	{
		private List<Data> _items;

		/// <summary>
		/// Gets an enumerable representation of the data contained in this collection.
		/// </summary>
		public List<Data> Items => _items;

		public override bool IsEncrypted => false;

		/// <summary>
		/// Gets or sets the <see cref="Data"/> object of the specified property.
		/// </summary>
		/// <param name="property">The name of the property whose data is to be set or retrieved.</param>
		/// <returns>The value associated with the specified property.</returns>
		public object this[string property]
		{
			// An unknown property gives IndexOf -1, so List indexing throws
			// ArgumentOutOfRangeException rather than returning null.
			get => Items[IndexOf(property)];
			// The value must be a Data instance or the cast throws; an unknown property throws as
			// the getter does.
			set => Items[IndexOf(property)] = (Data)value;
		}

		//	Get the Data object.

		/// <summary>
		/// Gets or sets the <see cref="Data"/> object at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		/// <returns>The element at the specified index.</returns>
		public Data this[int index]
		{
			get => _items[index];
			set => _items[index] = value;
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Data"/> list is read only.
		/// </summary>
		/// <returns><c>true</c> if this instance is read only; otherwise, <c>false</c>.</returns>
		public bool IsReadOnly => false;

		/// <summary>
		/// Gets the number of <see cref="Data"/> objects in this list.
		/// </summary>
		/// <value>The number of <see cref="Data"/> objects in this instance.</value>
		public int Count => Items.Count;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataCollection"/> class.
		/// </summary>
		public DataCollection() => _items = new List<Data>();

		/// <summary>
		/// Unlike the Add and Set methods, this does not take the lock on the list.
		/// </summary>
		public void Clear()
		{
			_items.Clear();
		}

		public override void Add(object value) => Add((Data)value);

		public void Add(Data item)
		{
			// Every writer locks the list itself, so concurrent adds are serialized; plain
			// enumeration and indexing take no lock.
			lock(_items)
				_items.Add(item);
		}

		/// <summary>
		/// Add a string value to the collection of data.
		/// </summary>
		/// <param name="property">The name of the property.</param>
		/// <param name="value">The value to set.</param>
		public void AddSafeString(string property, object value)
		{
			lock(_items)
				_items.Add(new Data(property, value));
		}

		/// <summary>
		/// Add a value to the collection of data.
		/// </summary>
		/// <param name="property">The name of the property.</param>
		/// <param name="value">The value to set.</param>
		public void Add(string property, object value)
		{
			lock(_items)
				_items.Add(new Data(property, value));
		}

		/// <summary>
		/// Set a value in the collection of data.
		/// </summary>
		/// <param name="property">The name of the property.</param>
		/// <param name="value">The value to set.</param>
		public void Set(string property, object value)
		{
			// The lookup and the insert share one lock so two callers cannot both add the same
			// missing property.
			lock(_items)
			{
				// IndexOf takes the same lock again; Monitor locks are reentrant, so this does not
				// deadlock.
				int index = IndexOf(property);

				// Only the first match is updated when duplicates exist.
				if(index >= 0)
					_items[index].Value = value;
				else
					_items.Add(new Data(property, value));
			}
		}

		/// <summary>
		/// Add the entries of a dictionary to the collection of data.
		/// </summary>
		/// <param name="value">The dictionary whose entries are added.</param>
		public void AddFromDictionary(System.Collections.IDictionary value)
		{
			lock(_items)
			{
				// Keys become strings with ToString, so a null key throws; entries are appended
				// even if the property already exists.
				foreach(System.Collections.DictionaryEntry entry in value)
					_items.Add(new Data(entry.Key.ToString(), entry.Value));
			}
		}

		/// <summary>
		/// Set a string value in the collection of data.
		/// </summary>
		/// <param name="property">The name of the property.</param>
		/// <param name="value">The value to set.</param>
		public void SetSafeString(string property, string value)
		{
			lock(_items)
				_items.Add(new Data(property, value));
		}

		/// <summary>
		/// Set a Nullable value in the collection of data.
		/// </summary>
		/// <param name="property">The name of the property.</param>
		/// <param name="value">The value to set.</param>
		public void SetSafeNullableInt32(string property, int? value)
		{
			lock(_items)
			{
				// Search for existing element first.
				Data d;

				// A null value is stored as is, so the property stays present with a null value
				// instead of being removed.
				int index = IndexOf(property);

				if(index >= 0)
				{
					d = Items[index];
					d.Value = value;
				}
				else
				{
					d = new Data(property, value);
					_items.Add(d);
				}
			}
		}

		public override string ToString()
		{
			var sb = new StringBuilder(1024);

			sb.Append(nameof(DataCollection)).Append('[');

			// The null check cannot trigger after construction because the constructor always
			// assigns the list.
			if(_items != null)
				foreach(var item in _items)
					sb.Append('\n').Append(item.ToString());

			sb.Append('\n').Append(']');

			return sb.ToString();
		}

		public IEnumerator<Data> GetEnumerator() => _items.GetEnumerator();

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

		/// <summary>
		/// Searches for the specified <see cref="Data"/> object and returns the zero-based
		/// index of the first occurrence within the entire <see cref="DataCollection"/>.
		/// </summary>
		/// <param name="item">The specified data object to find within collection.</param>
		/// <returns>The zero-based index of the first occurrence of item within the entire <see cref="DataCollection"/>,
		/// if found; otherwise, -1.</returns>
		public int IndexOf(Data item) => _items.IndexOf(item);

		/// <summary>
		/// Inserts a <see cref="Data"/> object into <see cref="DataCollection"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which data should be inserted.</param>
		/// <param name="item">The <see cref="Data"/> object to insert into the <see cref="DataCollection"/>.</param>
		public void Insert(int index, Data item) => _items.Insert(index, item);

		/// <summary>
		/// Removes the <see cref="Data"/> object at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the data object to remove.</param>
		public void RemoveAt(int index) => _items.RemoveAt(index);

		/// <summary>
		/// Removes the specified data object from the <see cref="DataCollection"/>.
		/// </summary>
		/// <param name="item">The specified data object to remove from <see cref="DataCollection"/>.</param>
		/// <returns><c>true</c> if <paramref name="item"/> was successfully removed from <see cref="DataCollection"/>;
		/// otherwise, <c>false</c>.
		/// This method also returns <c>false</c> if <paramref name="item"/> is not found in the original <see cref="DataCollection"/>.
		/// </returns>
		public bool Remove(Data item) => _items.Remove(item);

		/// <summary>
		/// Determines whether an data object is in the <see cref="DataCollection"/>.
		/// </summary>
		/// <param name="item">The data object to locate in the <see cref="DataCollection"/>.</param>
		/// <returns>true if item is found in the <see cref="DataCollection"/>; otherwise, false.</returns>
		public bool Contains(Data item) => _items.Contains(item);

		/// <summary>
		/// Copies the entire <see cref="DataCollection"/> to a compatible one-dimensional
		/// <see cref="Array"/>, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="Array"/> that is the destination of the
		/// elements copied from <see cref="DataCollection"/>. The <see cref="Array"/> must
		/// have zero-based indexing.</param>
		/// <param name="arrayIndex">The zero-based index in <paramref name="array"/> at which copying begins.</param>
		public void CopyTo(Data[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

		/// <summary>
		/// Gets the value associated with the specified property.
		/// </summary>
		/// <param name="property">The property whose value to get.</param>
		/// <returns>The data object associated with the specified property.</returns>
		public Data GetManifestPropertyData(string property)
		{
			return _items[IndexOf(property)];
		}

		private int IndexOf(string value)
		{
			lock(_items)
			{
				for(int i = 0; i < _items.Count; i++)
				{
					var item = _items[i];

					// Keys are compared ordinally and case-sensitively, and the first match wins.
					if(item.Key == value)
						return i;
				}
			}

			// Returns -1 when no key matches, which callers indexing directly turn into an
			// exception.
			return -1;
		}
	}
}
