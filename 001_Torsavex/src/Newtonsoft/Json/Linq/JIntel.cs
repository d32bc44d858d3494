/*
 * Holds a JSON object as an ordered list of JDuo properties and exposes it both as IList<JDuo> and
 * through a by-name indexer. Name lookups scan the list and take the first match, so duplicate
 * names are kept but only the first is found. The Add helpers differ in which values they skip
 * before appending. ToString passes the object to JInspector with this item's IsCompactFormat
 * setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Newtonsoft.Json.Linq
{
#pragma warning disable 1591

	internal sealed class JIntel : JMonoItem, IList<JDuo>
	{
		#region Fields

		private readonly List<JDuo> items;
		#endregion

		#region Properties

		/// <summary>
		/// Returns the backing list itself, so entries added through it, null ones included, skip
		/// the null checks of Add and Insert.
		/// </summary>
		public List<JDuo> Children
		{
			get
			{
				return this.items;
			}
		}

		/// <summary>
		/// Reading gives the first matching property's value, or null when none exists, so a
		/// missing name and a null value look the same; writing updates the first match or appends
		/// a new property.
		/// </summary>
		public object this[string property]
		{
			get
			{
				JDuo match = TryGetPropby(property);
				if (match != null)
				{
					return match.Value;
				}
				else
				{
					return null;
				}
			}
			set
			{
				JDuo match = TryGetPropby(property);
				if (match != null)
				{
					match.Value = value;
					return;
				}

				AddProp(property, value);
			}
		}
		
		public JDuo this[int index]
		{
			get
			{
				return this.items[index];
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				this.items[index] = value;
			}
		}
		
		/// <summary>
		/// Always true; FragmentJson uses it to reject a '{' while an object is the current
		/// fragment.
		/// </summary>
		public override bool Capped
		{
			get
			{
				return true;
			}
		}
		
		public int Count
		{
			get
			{
				return this.items.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Functions

		public JIntel()
		{
			this.items = new List<JDuo>();
		}

		public void Clear()
		{
			this.items.Clear();
		}

		/// <summary>
		/// Null is ignored, a JDuo is appended, an IDictionary becomes one property per string key,
		/// and any other type throws NotSupportedException.
		/// </summary>
		public override void Add(object item)
		{
			if (item == null)
			{
				return;
			}

			if (item is JDuo)
			{
				this.Add((JDuo)item);
			}
			else if (item is IDictionary)
			{
				AddJobjInfo((IDictionary)item);
			}
			else
			{
				throw new NotSupportedException(string.Format("", item.GetType()));
			}
		}
		
		/// <summary>
		/// Unlike Add(object), a null property throws here.
		/// </summary>
		public void Add(JDuo item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			this.items.Add(item);
		}
		
		public void AddPropby(string property, object value)
		{
			if (value == null)
			{
				return;
			}
			
			this.items.Add(new JDuo(property, value));
		}
		
		/// <summary>
		/// Skips null, empty strings and empty lists, so none of these ever becomes a property.
		/// </summary>
		public void AddPropSmart(string property, object value)
		{
			if (value == null)
			{
				return;
			}

			if (value is string)
			{
				if (string.IsNullOrEmpty((string)value))
				{
					return;
				}
			}
			if (value is IList)
			{
				if (((IList)value).Count == 0)
				{
					return;
				}
			}

			this.items.Add(new JDuo(property, value));
		}
		
		/// <summary>
		/// Appends without skipping null or checking for an existing name, so duplicate names can
		/// arise.
		/// </summary>
		public void AddProp(string property, object value)
		{
			this.items.Add(new JDuo(property, value));
		}
		
		public void AddJobjInfo(IDictionary values)
		{
			if (values == null)
			{
				return;
			}

			// Entries whose keys are not strings are skipped, and the enumerator is disposed in
			// finally when it supports IDisposable.
			IDictionaryEnumerator valsIter = values.GetEnumerator();
			try
			{
				while (valsIter.MoveNext())
				{
					System.Collections.DictionaryEntry valEntry = (System.Collections.DictionaryEntry)valsIter.Current;
					if (!(valEntry.Key is string))
					{
						continue;
					}

					this.items.Add(new JDuo((string)valEntry.Key, valEntry.Value)); 
				}
			}
			finally
			{
				IDisposable disposable = valsIter as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		/// <summary>
		/// Skips null or empty text; the value is stored as the given string.
		/// </summary>
		public void AddBoolPropby(string property, string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return;
			}

			this.items.Add(new JDuo(property, value));
		}

		public void AddInteger(string property, int? value)
		{
			if (value == null)
			{
				return;
			}

			this.items.Add(new JDuo(property, value));
		}

		public override string ToString()
		{
			JInspector sw = new JInspector();
			sw.IsCompactFormat = this.IsCompactFormat;
			sw.Write(this);
			return sw.ToString();
		}
			
		#region Internal	
		
		#region Enumerator
		
		public IEnumerator<JDuo> GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion

		#region CRUD
  
		public int IndexOf(JDuo item)
		{
			return this.items.IndexOf(item);
		}

		public void Insert(int index, JDuo item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			this.items.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			this.items.RemoveAt(index);
		}

		public bool Remove(JDuo item)
		{
			return this.items.Remove(item);
		}
		#endregion

		#region Minor
		public bool Contains(JDuo item)
		{
			return this.items.Contains(item);
		}
		
		public void CopyTo(JDuo[] array, int arrayIndex)
		{
			this.items.CopyTo(array, arrayIndex);
		}
		#endregion

		#region Helpers
		
		public JDuo TryGetPropby(string property)
		{
			int index = TryGetPropbyIndex(property);
			if (index == -1)
			{
				return null;
			}

			return this.items[index];
		}
		
		/// <summary>
		/// Scans in order with ordinal string equality, skipping null entries, and returns the
		/// first match's index, or -1 when there is none.
		/// </summary>
		private int TryGetPropbyIndex(string property)
		{
			for (int zz = 0; zz < this.items.Count; zz++)
			{
				JDuo prop = this.items[zz];
				if (prop != null && prop.Property == property)
				{
					return zz;
				}
			}

			return -1;
		}
		#endregion		
		#endregion
		#endregion
	}

#pragma warning restore 1591
}
