using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// Collection of the properties of a JSON object.
/// </summary>
internal sealed class PropertyCollection
    : JsonNode, IList<JsonProperty>
{
    #region Private variables.
    /// <summary>
    /// The collection of properties.
    /// </summary>
    private List<JsonProperty> _properties = new List<JsonProperty>();
    #endregion

    #region Public properties.
    /// <summary>
    /// The collection of properties.
    /// </summary>
    /// <example>
    /// <code language="cs">
    /// Console.WriteLine(parameters.Properties.Count);
    /// </code>
    /// </example>
    public List<JsonProperty> Properties
    {
        // The live backing list is handed out, so edits through it bypass the null checks in Add
        // and Insert and can add null entries, which the name lookup then skips.
        get { return _properties; }
    }

    /// <summary>
    /// Indexer to allow setting and/or getting properties by key.
    /// </summary>
    /// <param name="property">Key of the property to retrieve.</param>
    /// <returns>
    /// An object containing the value of the property if it exists.
    /// </returns>
    /// <example>
    /// <code language="cs">
    /// object value = parameters["Key"];
    /// 
    /// if (value != null)
    /// {
    ///     Console.WriteLine(value.ToString());
    /// }
    /// </code>
    /// </example>
    public object this[string property]
    {
        get
        {
            // The lookup is an exact, case-sensitive linear scan, so each access costs time in
            // proportion to Count.
            JsonProperty cp = _findProperty(property);

            if (cp != null)
                return cp.Value;

            // A missing key and a key stored with a null value both read back as null.
            return null;
        }
        set
        {
            // When duplicate names exist, only the first match (lowest index) is updated.
            JsonProperty cp = _findProperty(property);

            if (cp != null)
            {                    
                cp.Value = value;
            }
            else
            {
                // The value is stored even when null, so assigning null to a new key still adds a
                // property.
                AddValue(property, value);
            }
        }
    }

    /// <summary>
    /// Indexer by order in list.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The property.</returns>
    public JsonProperty this[int index]
    {
        get
        {
            return _properties[index];
        }
        set
        {
            // Null entries are rejected here, in Add and in Insert, so lookups rarely meet one.
            if (value == null)
                throw new ArgumentNullException("value");

            _properties[index] = value;
        }
    }

    public override bool IsObject
    {
        get
        {
            // This node always reports itself as a JSON object.
            return true;
        }
    }

    /// <summary>
    /// Gets the number of elements contained in the <see cref="T:System.Collections.ICollection"></see>.
    /// </summary>
    /// 
    /// <returns>
    /// The number of elements contained in the <see cref="T:System.Collections.ICollection"></see>.
    /// </returns>
    public int Count
    {
        get
        {
            return _properties.Count;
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

    #region Constructor.
    /// <summary>
    /// Constructor.
    /// </summary>
    public PropertyCollection()
    {
    }
    #endregion

    #region Public methods.
    /// <summary>
    /// Only the list is emptied; the collection object itself stays usable.
    /// </summary>
    public void Clear()
    {
        _properties.Clear();
    }

    /// <summary>
    /// Adds an <see cref="T:System.Object"/> to the collection.
    /// </summary>
    /// <param name="value">The <see cref="T:System.Object"/> to add. Accepts 
    /// 'JsonProperty' or 
    /// 'System.Collections.IDictionary'.</param>
    public override void Add(object value)
    {
        // A null argument is silently ignored rather than rejected, unlike Add(JsonProperty).
        if (value == null)
            return;

        if (value is JsonProperty)
        {
            Add((JsonProperty)value);
        }
        else if (value is IDictionary)
        {
            // Dictionary entries are appended, never merged, so keys already present end up
            // duplicated.
            AddDictionary((IDictionary)value);
        }
        else
        {
            // Any other type, including a bare string or list, is refused here.
            throw new NotSupportedException(string.Format("Does not support type {0}.",
                value.GetType()));
        }
    }

    /// <summary>
    /// Adds a property to the items.
    /// </summary>
    /// <param name="property">The property to add to the set.</param>
    public void Add(JsonProperty property)
    {
        if (property == null)
            throw new ArgumentNullException("property");

        // No check for an existing name is made, so a second property with the same name can be
        // added.
        _properties.Add(property);
    }

    /// <summary>
    /// Adds a property to the collection if its value is not null.
    /// </summary>
    /// <param name="key">Key of the propery.</param>
    /// <param name="value">Value of the property.</param>
    public void AddProperty(string key, object value)
    {
        if (value == null)
            return;

        // Only null is skipped; an empty string or empty list is still stored.
        _properties.Add(new JsonProperty(key, value));
    }

    /// <summary>
    /// Adds a property to the collection if its value is not null or empty.
    /// </summary>
    /// <param name="key">Key of the propery.</param>
    /// <param name="value">Value of the parameter.</param>
    public void AddText(string key, string value)
    {
        // A null or zero-length string adds nothing; whitespace such as " " is still stored.
        if (string.IsNullOrEmpty(value))
            return;

        _properties.Add(new JsonProperty(key, value));
    }

    /// <summary>
    /// Adds a property to the collection unless its value is null, 
    /// an empty string or an empty list.
    /// </summary>
    /// <param name="key">Key of the propery.</param>
    /// <param name="value">Value of the parameter.</param>
    public void AddNonEmpty(string key, object value)
    {
        if (value == null)
            return;

        if ((value is string) && string.IsNullOrEmpty((string)value))
            return;

        // Only IList is tested, so an empty dictionary or other empty collection is still added.
        if ((value is IList) && (((IList)value).Count == 0))
            return;

        _properties.Add(new JsonProperty(key, value));
    }

    /// <summary>
    /// Adds a property to the collection, whatever its value.
    /// </summary>
    /// <param name="key">Key of the propery.</param>
    /// <param name="value">Value of the property.</param>
    public void AddValue(string key, object value)
    {
        // Unlike the other Add methods, a null value is stored too.
        _properties.Add(new JsonProperty(key, value));
    }

    /// <summary>
    /// Sets the properties with a dictionary based on keys as strings 
    /// and any values.
    /// </summary>
    /// <param name="properties">The properties to set.</param>
    public void AddDictionary(IDictionary properties)
    {
        if (properties == null)
            return;

        // Entries are added in the dictionary's own enumeration order.
        foreach (System.Collections.DictionaryEntry entry
            in properties)
        {
            // Entries whose key is not a string are dropped without error.
            if (entry.Key is string)
            {
                _properties.Add(new JsonProperty((string)entry.Key,
                    entry.Value));
            }
        }
    }

    /// <summary>
    /// Provides a JSON representation of all of the properties 
    /// and values.
    /// </summary>
    /// <returns>String of all the properties and their values.</returns>
    public override string ToString()
    {
        // The output is indented only if this node's Indented setting is on.
        JsonWriter writer =
            new JsonWriter() { Indented = this.Indented };

        writer.WriteObject(this);
        return writer.ToString();
    }

    /// <summary>
    /// The new modifier hides the base-class member, so a call made through a JsonNode reference
    /// reaches the base version instead.
    /// </summary>
    public new IEnumerator<JsonProperty> GetEnumerator()
    {
        return _properties.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Matching uses JsonProperty equality, not the property name.
    /// </summary>
    public new int IndexOf(JsonProperty item)
    {
        return _properties.IndexOf(item);
    }

    public void Insert(int index, JsonProperty item)
    {
        if (item == null)
            throw new ArgumentNullException("item");

        _properties.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        _properties.RemoveAt(index);
    }

    public bool Remove(JsonProperty item)
    {
        return _properties.Remove(item);
    }

    public bool Contains(JsonProperty item)
    {
        return _properties.Contains(item);
    }

    public void CopyTo(JsonProperty[] array, int arrayIndex)
    {
        _properties.CopyTo(array, arrayIndex);
    }

    #endregion

    #region Private methods.
    /// <summary>
    /// Find the property by name.
    /// </summary>
    /// <param name="property">Original property name.</param>
    /// <returns>The JsonProperty value if found, or null.</returns>
    private JsonProperty _findProperty(
        string property)
    {
        int index = _indexOfProperty(property);

        if (index == -1)
            return null;

        // Retrieve the property.
        return _properties[index];
    }

    /// <summary>
    /// Find the property by name and return index.
    /// </summary>
    /// <param name="property">Original property name.</param>
    /// <returns>Index if found or -1.</returns>
    private int _indexOfProperty(
        string property)
    {
        // Attempt to locate property.
        JsonProperty cp = null;
        for (int i = 0; i < _properties.Count; i++)
        {
            cp = _properties[i];

            // Names are compared with ordinal ==, so "Key" and "key" are different properties.
            if (cp != null && cp.Name == property)
                return i;
        }

        // -1 is the not-found sentinel that _findProperty checks for.
        return -1;
    }

    #endregion
}
