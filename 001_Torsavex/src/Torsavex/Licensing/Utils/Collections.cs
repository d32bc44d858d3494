using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torsavex.Licensing.Utils
{
    using Torsavex.Licensing;

    /// <summary>
    /// Wraps a list of arbitrary objects so they can be handled as one entity; items are kept in
    /// insertion order and duplicates and nulls are accepted as they are.
    /// </summary>
    internal sealed class EntitySet : EntityBase, IEnumerable<object>
    {
        private readonly List<object> items = new List<object>();

        /// <summary>
        /// Returns the live backing list, so changes made through it are seen by Count, IsEmpty and
        /// ToString.
        /// </summary>
        public List<object> Items
        {
            get
            {
                return items;
            }
        }

        public override bool IsEmpty
        {
            get
            {
                return items.Count == 0;
            }
        }

        public int Count {
            get {
                return items.Count;
            }
        }


        public override void Add(object item)
        {
            items.Add(item);
        }

        /// <summary>
        /// Joins the items with ", "; an empty set gives an empty string, and a null item throws a
        /// NullReferenceException here.
        /// </summary>
        public override string ToString()
        {
            List<string> list = new List<string>();

            foreach (object o in items)
            {
                list.Add(o.ToString());
            }

            return String.Join(", ", list);
        }

        public IEnumerator<object> GetEnumerator()
        {
            return ((IEnumerable<object>)items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)items).GetEnumerator();
        }
    }

    /// <summary>
    /// A collection of <see cref="LicenseAttribute">License Attributes</see>
    /// </summary>
    internal sealed class AttributeCollection : EntityBase, IList<LicenseAttribute>
    {
        /// <summary>
        /// Attributes are kept in insertion order, and nothing stops two attributes from sharing a
        /// name.
        /// </summary>
        private List<LicenseAttribute> _items = new List<LicenseAttribute>();

        /// <summary>
        /// Gets the collection that represents this collection.
        /// </summary>
        public List<LicenseAttribute> Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="object">value</see> of the <see cref="LicenseAttribute">license attribute</see>.
        /// </summary>
        /// <param name="property">The name of the <see cref="LicenseAttribute">license attribute</see> to find.</param>
        /// <value>The value of the <see cref="LicenseAttribute">license attribute</see> to find.</value>
        /// <returns>The value of the <see cref="LicenseAttribute">license attribute</see> with the specified name if found; otherwise, null.</returns>
        public object this[string property]
        {
            // When several attributes share a name, the first one in list order is read or
            // updated.
            get
            {
                LicenseAttribute attribute = GetAttribute(property);

                if (attribute != null)
                {
                    return attribute.Value;
                }

                return null;
            }
            // Updating an existing attribute keeps its position; an unknown name appends a new
            // attribute at the end.
            set
            {
                LicenseAttribute attribute = GetAttribute(property);

                if (attribute != null)
                {
                    attribute.Value = value;
                }
                else
                {
                    Add(property, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="LicenseAttribute" /> at the specified index.
        /// </summary>
        /// <param name="index">The index of the <see cref="LicenseAttribute" /> to get or set.</param>
        /// <value>The <see cref="LicenseAttribute" /> at the specified index.</value>
        public LicenseAttribute this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        public override bool IsEmpty
        {
            get
            {
                return _items.Count == 0;
            }
        }

        /// <summary>
        /// Returns a count of the <see cref="LicenseAttribute"/>'s in the <see cref="AttributeCollection"/>.
        /// </summary>
        /// <value>An <see cref="int"/> value equal to the total number of <see cref="LicenseAttribute"/>'s in the <see cref="AttributeCollection"/>.</value>
        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="AttributeCollection"/> is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the specified item to the <see cref="AttributeCollection"/>.
        /// </summary>
        /// <param name="item">The <see cref="LicenseAttribute"/> to add to the <see cref="AttributeCollection"/>.</param>
        public override void Add(object item)
        {
            // Throws InvalidCastException if the item is not a LicenseAttribute, which keeps the
            // base Add from storing foreign types.
            Add((LicenseAttribute)item);
        }

        /// <summary>
        /// Adds the specified <see cref="LicenseAttribute"/> to the <see cref="AttributeCollection"/>.
        /// </summary>
        /// <param name="item">The <see cref="LicenseAttribute"/> to add to the <see cref="AttributeCollection"/>.</param>
        public void Add(LicenseAttribute item)
        {
            _items.Add(item);
        }

        /// <summary>
        /// Adds a new <see cref="LicenseAttribute"/> to the <see cref="AttributeCollection"/>.
        /// </summary>
        /// <param name="name">An <see cref="string"/> that specifies the name of the <see cref="LicenseAttribute"/>.</param>
        /// <param name="value">An <see cref="object"/> that specifies the value of the <see cref="LicenseAttribute"/>.</param>
        public void Add(string name, object value)
        {
            Add(new LicenseAttribute(new KeyValuePair<string, object>(name, value)));
        }

        /// <summary>
        /// Adds a new <see cref="LicenseAttribute"/> for each entry of the dictionary to the <see cref="AttributeCollection"/>.
        /// </summary>
        /// <param name="properties">A <see cref="System.Collections.IDictionary">dictionary</see> of key-value pairs.</param>
        public void Add(System.Collections.IDictionary properties)
        {
            // Every key must be a string, or the cast throws partway through, leaving the earlier
            // entries already added.
            foreach (DictionaryEntry d in properties)
            {
                Add((string)d.Key, d.Value);
            }
        }

        /// <summary>
        /// Adds a new <see cref="LicenseAttribute"/> to the <see cref="AttributeCollection"/>.
        /// </summary>
        /// <param name="name">An <see cref="string"/> that specifies the name of the <see cref="LicenseAttribute"/>.</param>
        /// <param name="value">An <see cref="string"/> that specifies the value of the <see cref="LicenseAttribute"/>.</param>
        public void Add(string name, string value)
        {
            // The cast picks the object overload; without it this call would resolve back to
            // itself and recurse.
            Add(name, (object)value);
        }

        /// <summary>
        /// Adds a new <see cref="LicenseAttribute"/> to the <see cref="AttributeCollection"/>.
        /// </summary>
        /// <param name="name">An <see cref="string"/> that specifies the name of the <see cref="LicenseAttribute"/>.</param>
        /// <param name="value">An <see cref="int"/> that specifies the value of the <see cref="LicenseAttribute"/>.</param>
        public void Add(string name, int? value)
        {
            // A null int becomes a null object value, so the attribute is stored with no value
            // rather than being skipped.
            Add(name, (object)value);
        }

        /// <summary>
        /// A single attribute is written with no trailing newline, while with two or more every
        /// attribute, the last included, ends in Environment.NewLine.
        /// </summary>
        public override string ToString()
        {
            string attributes = String.Empty;

            for (int i = 0; i < _items.Count; i++)
            {
                attributes += ((_items.Count == 1) ? _items[i].ToString() : _items[i] + Environment.NewLine);
            }

            return base.ToString(attributes);
        }

        #region IEnumerable<T> Members

        public IEnumerator<LicenseAttribute> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion

        #region IList<LicenseAttribute> Members

        /// <summary>
        /// Determines the <see cref="int">index</see> of the specified <see cref="LicenseAttribute">license attribute</see> in the <see cref="AttributeCollection">attribute collection</see>.
        /// </summary>
        /// <param name="attribute">The <see cref="LicenseAttribute">license attribute</see> whose <see cref="int">index</see> to retrieve.</param>
        /// <returns>The <see cref="int">index</see> of the specified <see cref="LicenseAttribute">license attribute</see>.</returns>
        public int IndexOf(LicenseAttribute attribute)
        {
            return _items.IndexOf(attribute);
        }

        /// <summary>
        /// Inserts the specified <see cref="LicenseAttribute">license attribute</see> in the <see cref="AttributeCollection">attribute collection</see>.
        /// </summary>
        /// <param name="index">The <see cref="int">index</see> into which to place the specified <see cref="LicenseAttribute">license attribute</see>.</param>
        /// <param name="attribute">The <see cref="LicenseAttribute">license attribute</see> to insert into <see cref="AttributeCollection">attribute collection</see>.</param>
        public void Insert(int index, LicenseAttribute attribute)
        {
            _items.Insert(index, attribute);
        }

        /// <summary>
        /// Removes the specified <see cref="LicenseAttribute">license attribute</see> from the <see cref="AttributeCollection">attribute collection</see>.
        /// </summary>
        /// <param name="index">The <see cref="int">index</see> from which to remove the specified <see cref="LicenseAttribute">license attribute</see>.</param>
        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        #endregion

        #region ICollection<LicenseAttribute> Members

        /// <summary>
        /// Removes the first occurrence of the specified <see cref="LicenseAttribute">license attribute</see> from the <see cref="AttributeCollection">attribute collection</see>.
        /// </summary>
        /// <param name="attribute">The <see cref="LicenseAttribute">license attribute</see> to remove from the <see cref="AttributeCollection">attribute collection</see>.</param>
        /// <returns>True if item is successfully removed; otherwise, false.</returns>
        public bool Remove(LicenseAttribute attribute)
        {
            return _items.Remove(attribute);
        }

        /// <summary>
        /// Removes all <see cref="LicenseAttribute">license attributes</see> from the <see cref="AttributeCollection">attribute collection</see>.
        /// </summary>
        public void Clear()
        {
            _items.Clear();
        }

        /// <summary>
        /// Determines whether the <see cref="AttributeCollection">attribute collection</see> contains a specific value.
        /// </summary>
        /// <param name="attribute">The <see cref="LicenseAttribute">license attribute</see> to locate in the <see cref="AttributeCollection">attribute collection</see>.</param>
        /// <returns>True if <see cref="LicenseAttribute">license attribute</see> is found in the <see cref="AttributeCollection">attribute collection</see>; otherwise, false.</returns>
        public bool Contains(LicenseAttribute attribute)
        {
            return _items.Contains(attribute);
        }

        /// <summary>
        /// Copies the <see cref="LicenseAttribute">license attribute(s)</see> from the <see cref="AttributeCollection">attribute collection</see> to the specified <see cref="Array"/>, starting at the <see cref="int">index</see> specified.
        /// </summary>
        /// <param name="array">The <see cref="Array">one-dimensional array</see> that is the destination of the <see cref="LicenseAttribute">license attribute(s)</see> copied from <see cref="AttributeCollection">attribute collection</see>. The <see cref="Array"/> must have zero-based indexing.</param>
        /// <param name="index">The zero-based <see cref="int">index</see> in the destination <see cref="Array">one-dimensional  array</see> at which copying begins.</param>
        public void CopyTo(LicenseAttribute[] array, int index)
        {
            _items.CopyTo(array, index);
        }

        #endregion

        /// <summary>
        /// Matches by exact, case-sensitive name and returns null when nothing matches.
        /// </summary>
        public LicenseAttribute GetAttribute(string attribute)
        {
            int index = IndexOf(attribute);

            if (index >= 0)
            {
                return _items[index];
            }

            return null;
        }

        /// <summary>
        /// Uses a linear search that stops at the first name that matches; -1 means no match.
        /// </summary>
        private int IndexOf(string attribute)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].Name == attribute)
                {
                    return i;
                }
            }

            return -1;
        }
    }

    /// <summary>
    /// Restrictions are keyed by Name, so adding a second restriction with the same name throws
    /// ArgumentException, and a null name cannot be used as a key.
    /// </summary>
    internal sealed class RestrictionCollection : KeyedCollection<string, Restriction>
    {
        private ILicense _license;

        public ILicense License
        {
            get
            {
                return _license;
            }
        }

        /// <summary>
        /// Holds the owning license so that restrictions reached through the collection can refer
        /// back to it.
        /// </summary>
        public RestrictionCollection(ILicense license)
        {
            _license = license;
        }

        protected override string GetKeyForItem(Restriction item)
        {
            return item.Name;
        }
    }
}
