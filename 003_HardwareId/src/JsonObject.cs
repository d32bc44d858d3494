/*
 * Represents a JSON object as an ordered list of name/value pairs rather than a dictionary, so
 * insertion order is kept and duplicate names are allowed. Lookups by name scan the list from
 * front to back, while the IList members forward to the same backing list. Serialization hands the
 * object to JsonWriter, which writes each property in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class JsonObject : JsonNode, IList<JsonProperty>
{
    /// <summary>
    /// Backing list, shared with the Properties getter, so callers can change it directly and
    /// bypass the null checks in Add and Insert.
    /// </summary>
    private List<JsonProperty> properties;

    public List<JsonProperty> Properties
    {
        get { return this.properties; }
    }

    /// <summary>
    /// Get the value from the property name
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    public object this[string property]
    {
        // Returns null both when no property has the name and when the property's value is null,
        // so the two cases can't be told apart here.
        get
        {
       	    var item = this.GetProperty(property);

            if (item != null)
            {
                return item.Value;
            }

            return null;
        }
    }

    /// <summary>
    /// Return an object by the index
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public JsonProperty this[int index]
    {
        get { return this.properties[index]; }
        // Rejects null so that every entry placed through this class is a real property.
        set
        {
            if (value == null)
                throw new ArgumentNullException("item");

            this.properties[index] = value;
        }
    }

    public override bool IsObject
    {
        get { return true; }
    }

    public int Count
    {
        get { return this.properties.Count; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    public JsonObject()
    {
        this.properties = new List<JsonProperty>();
    }

    public void Clear()
    {
        this.properties.Clear();
    }

    /// <summary>
    /// Accepts three kinds of input: null is ignored, a JsonProperty is appended and a dictionary
    /// is expanded into properties. Anything else throws NotSupportedException.
    /// </summary>
    public override void Add(object value)
    {
        if (value == null)
            return;

        if (value is JsonProperty)
        {
            this.Add((JsonProperty)value);
            return;
        }

        if (value is IDictionary)
        {
            this.AddRange((IDictionary)value);
            return;
        }

        throw new NotSupportedException(string.Format("Cannot add an object of type '{0}' to a JsonObject", value.GetType()));
    }

    public void Add(JsonProperty item)
    {
        if (item == null)
            throw new ArgumentNullException("item");

        this.properties.Add(item);
    }

    /// <summary>
    /// Adds one property per string key, in the dictionary's enumeration order, and silently skips
    /// other keys; for a map of "a"→1 and 2→"b", only "a" is added. Names are not checked against
    /// existing ones, so duplicates can result.
    /// </summary>
    public void AddRange(IDictionary dictionary)
    {
        if (dictionary == null)
            return;

        foreach (DictionaryEntry entry in dictionary)
        {
            if (!(entry.Key is String))
                continue;

            this.properties.Add(new JsonProperty((string)entry.Key, entry.Value));
        }
    }

    /// <summary>
    /// Pretty printing follows the inherited Indented flag.
    /// </summary>
    public override string ToString()
    {
        var writer = new JsonWriter();

        writer.PrettyPrint = this.Indented;
        writer.WriteObject(this);

        return writer.ToString();
    }

    public IEnumerator<JsonProperty> GetEnumerator()
    {
        return this.properties.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public int IndexOf(JsonProperty item)
    {
        return this.properties.IndexOf(item);
    }

    public void Insert(int index, JsonProperty item)
    {
        if (item == null)
            throw new ArgumentNullException("item");

        this.properties.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        this.properties.RemoveAt(index);
    }

    public bool Remove(JsonProperty item)
    {
        return this.properties.Remove(item);
    }

    public bool Contains(JsonProperty item)
    {
        return this.properties.Contains(item);
    }

    public void CopyTo(JsonProperty[] array, int arrayIndex)
    {
        this.properties.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Returns the first property whose name matches, or null when none does.
    /// </summary>
    public JsonProperty GetProperty(string name)
    {
        var index = this.IndexOfProperty(name);
        if (index == -1)
        {
            return null;
        }

        return this.properties[index];
    }

    /// <summary>
    /// A linear scan with ordinal, case-sensitive comparison, so "Name" and "name" are different
    /// keys, and the cost grows with the number of properties.
    /// </summary>
    private int IndexOfProperty(string name)
    {
        JsonProperty item = null;
        for (int index = 0, count = this.properties.Count; index < count; index++)
        {
            item = this.properties[index];

            // Null entries can only arrive through the exposed Properties list; they are passed
            // over instead of failing on item.Name.
            if (item == null)
                continue;

            if (item.Name == name)
                return index;
        }

        return -1;
    }
}
