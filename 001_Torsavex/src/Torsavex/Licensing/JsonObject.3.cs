using Torsavex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
namespace Torsavex.Licensing {
    /// <summary>
    /// This class represents a generic JSON list. It is used as an intermediate storage for a data file being loaded.
    /// </summary>
    [Obfuscation(ApplyToMembers = true, Exclude = false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class JsonObject : kubsflps, System.Collections.Generic.IList<kubsflpt>
    {
        private System.Collections.Generic.List<kubsflpt> items;

        /// <summary>
        /// Gets inner list.
        /// </summary>
        public System.Collections.Generic.List<kubsflpt> InnerList { get { return items; } }

        /// <summary>
        /// Gets or sets an item in the list by property name.
        /// </summary>
        /// <remarks>
        /// If the wanted item is not found, null is returned.
        /// If you try to set the value of a non-existence item, a new item is added.
        /// </remarks>
        public object this[string property] {
            get { kubsflpt t;
            t = FindEntry(property);
            return t != null ? t.tgtyekpw : null; }
            set { kubsflpt t;
            t = FindEntry(property);
            if (t != null) t.tgtyekpw = value; else AddEntry(property, value); }
        }

        // Interface: IList
        /// <summary>
        /// Gets or sets an item at a specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>Item at specified index.</returns>
        /// <exception cref="ArgumentNullException">The requested setter value is null.</exception>
        public kubsflpt this[int index] {
            get { return items[index]; }
            set { if (value == null) throw new ArgumentNullException("Value."); items[index] = value; }
        }

        /// <summary>
        /// Check whether this object is a list.
        /// </summary>
        public override bool ylriohkn { get { return true; } }

        /// <summary>
        /// Gets the number of elements contained in the System.Collections.Generic.ICollection{T}.
        /// </summary>
        public int Count { get { return items.Count; } }

        /// <summary>
        /// Gets a value indicating whether the System.Collections.Generic.ICollection{T} is read-only.
        /// </summary>
        public bool IsReadOnly { get { return false; } }

        /// <summary>
        /// Creates new instance.
        /// </summary>
        public JsonObject()
        {
            items = new System.Collections.Generic.List<kubsflpt>();
        }

        /// <summary>
        /// Clears the list.
        /// </summary>
        public void Clear()
        {
            items.Clear();
        }

        /// <summary>
        /// Adds an item to the list.
        /// </summary>
        /// <exception cref="NotSupportedException">Parameter is of unsupported type.</exception>
        public override void Add(object item) {
            if (item == null) return;
            if (item is kubsflpt) { Add((kubsflpt)item); }
            else if (item is System.Collections.IDictionary) { AddRange((System.Collections.IDictionary)item); }
            else throw new System.NotSupportedException(string.Format("Unsupported item of type {0}.", item.GetType()));
        }

        /// <summary>
        /// Add an LPO item directly.
        /// </summary>
        /// <param name="item">LPO object.</param>
        /// <exception cref="ArgumentNullException">Parameter is null.</exception>
        public void Add(kubsflpt item) {
            if (item == null) throw new ArgumentNullException("item"); items.Add(item);
        }

        /// <summary>
        /// Add a named item directly, if it's not null.
        /// </summary>
        /// <param name="name">Item name.</param>
        /// <param name="item">Object.</param>
        public void AddItem(string name, object item) {
            if (item == null) return;
            items.Add(new kubsflpt(name, item));
        }

        /// <summary>
        /// Add a named item directly.
        /// </summary>
        /// <param name="name">Name of the entry.</param>
        /// <param name="item">Value for the entry.</param>
        public void AddEntry(string name, object item) {
            items.Add(new kubsflpt(name, item));
        }

        /// <summary>
        /// Add (key, value) pairs from a dictionary.
        /// </summary>
        /// <param name="dict">Dictionary containing (key, value). Keys must be strings.</param>
        public void AddRange(System.Collections.IDictionary dict) {
            if (dict == null) return;
            foreach (System.Collections.DictionaryEntry kv in dict) { if (kv.Key is string) items.Add(new kubsflpt((string)kv.Key, kv.Value)); }
        }

        /// <summary>
        /// Add a string entry, if it's not empty or null.
        /// </summary>
        public void AddString(string name, string value) {
            if (string.IsNullOrEmpty(value)) return;
            items.Add(new kubsflpt(name, value));
        }

        /// <summary>
        /// Add an integer entry, if it's not null.
        /// </summary>
        public void AddInt(string name, int? value) {
            if (value == null) return;
            items.Add(new kubsflpt(name, value));
        }

        public override string ToString() {
            var t = new kubsflpr { xgykalps = ylriohkm }; t.hjnduvkn(this); return t.ToString();
        }

        // Interface: IEnumerable<T>
        public IEnumerator<kubsflpt> GetEnumerator() {
            return items.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        // Interface: IList<T>
        // These are all just plain forwards to the inner list.
        /// <summary>
        /// Gets an index of the item.
        /// </summary>
        /// <param name="item">Item.</param>
        /// <returns>Index of the item in inner list.</returns>
        public int IndexOf(kubsflpt item) { return items.IndexOf(item); }
        /// <summary>
        /// Insert a new item in the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="item">Item.</param>
        /// <exception cref="ArgumentNullException">Item is null.</exception>
        public void Insert(int index, kubsflpt item) {
            if (item == null) throw new ArgumentNullException("item"); items.Insert(index, item);
        }
        /// <summary>
        /// Remove an item at specified index.
        /// </summary>
        /// <param name="index">Index at which to remove.</param>
        public void RemoveAt(int index) {
            items.RemoveAt(index);
        }
        /// <summary>
        /// Remove an item identical to what is given.
        /// </summary>
        /// <param name="item">Item to remove.</param>
        /// <returns>True is item is removed, false if it's not found.</returns>
        public bool Remove(kubsflpt item) { return items.Remove(item); }
        /// <summary>
        /// Check if list contains an item.
        /// </summary>
        /// <param name="item">Item.</param>
        /// <returns>True if contained.</returns>
        public bool Contains(kubsflpt item) { return items.Contains(item); }
        /// <summary>
        /// Copy the list to another existing array.
        /// </summary>
        /// <param name="array">Array.</param>
        /// <param name="arrayIndex">Index at which to start appending.</param>
        public void CopyTo(kubsflpt[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }

        kubsflpt FindEntry(string property) {
            var i = IndexOfName(property);
            return i != -1 ? items[i] : null;
        }
        int IndexOfName(string property) {
            kubsflpt t = null; var i = 0; while (i < items.Count) { t = items[i]; if (t != null && t.tgtyekpv == property) return i; i++; }
            return -1;
        }
    }
}
