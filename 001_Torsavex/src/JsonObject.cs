/*
 * Keeps an ordered list of yujlvfuy entries and exposes it both as an IList and through a string
 * indexer that looks entries up by their xdfmncnt. Lookups scan the list from the start and stop
 * at the first match, and none of the append methods check for an existing name, so duplicate
 * names can coexist. The Add helpers differ only in which values they skip before appending.
 * ToString copies base.jbjbvjgl into a yujlvfuw writer's gwjphktg before handing it this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class JsonObject : yujlvfux, IList<yujlvfuy>, IEnumerable
{
    #region Variables

    /// <summary>
    /// Assigned only in the constructor, so every member uses it without a null check.
    /// </summary>
    List<yujlvfuy> properties;

    #endregion

    #region Properties

    /// <summary>
    /// Returns the backing list itself, so entries added through it skip the null checks in Add,
    /// Insert and the int indexer.
    /// </summary>
    public List<yujlvfuy> Properties
    {
        get { return properties; }
    }

    /// <summary>
    /// Indexer directly into properties list.
    /// </summary>
    public object this[string property]
    {
        // Returns null both when no entry has this name and when the first match holds null, so
        // callers cannot tell the two apart.
        get
        {
            yujlvfuy key = FindProperty(property);
            return (key != null) ? key.xdfmncnu : null;
        }
        // Overwrites the first entry with this name, or appends a new entry when none exists.
        set
        {
            yujlvfuy key = FindProperty(property);
            if (key != null)
                key.xdfmncnu = value;
            else
                AddProperty(property, value);
        }
    }

    public yujlvfuy this[int index]
    {
        get { return properties[index]; }
        set
        {
            if (value == null)
                throw new ArgumentNullException("value");

            properties[index] = value;
        }
    }

    /// <summary>
    /// JsonParser reads this flag: when it is true for the current container, a nested '{' or a
    /// buffered value before ',' raises JsonParseException.
    /// </summary>
    public override bool wlwsxmrz
    {
        get { return true; }
    }

    public int Count
    {
        get { return properties.Count; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }
    #endregion

    #region Constructors

    public JsonObject()
    {
        properties = new List<yujlvfuy>();
    }
    #endregion

    #region IList<JsonProperty> Members
    public void Clear()
    {
        properties.Clear();
    }

    /// <summary>
    /// A null value is ignored without error. A yujlvfuy goes to the typed Add, and an IDictionary
    /// is expanded through AddRange. Any other type raises NotSupportedException, with the value's
    /// type filled into the message.
    /// </summary>
    public override void Add(object value)
    {
        if (value != null)
        {
            if (value is yujlvfuy)
            {
                Add((yujlvfuy)value);
            }
            else if (value is IDictionary)
            {
                AddRange((IDictionary)value);
            }
            else
            {
                throw new NotSupportedException(string.Format(WxCWKUwsRY.GYrdEPqx("UkHO2X0hw0PCeajHdwRTMK5fAyN/R8LFQgA01o25tUaW/Eh/f33bx49EeM/kqZo9/NXJFfN16bhh8q75eMhZGA==", "kxyHxREzdu8="), value.GetType()));
            }
        }
    }

    public void Add(yujlvfuy value)
    {
        if (value == null)
            throw new ArgumentNullException("value");

        properties.Add(value);
    }

    public void AddIfNotNull(string name, object value)
    {
        if (value != null)
        {
            properties.Add(new yujlvfuy(name, value));
        }
    }
    /// <summary>
    /// Skips null, empty strings and IList values with no items. For example, "" and an empty int
    /// array are dropped, but 0 and " " are added.
    /// </summary>
    public void AddIfNotEmpty(string name, object value)
    {
        if (value != null)
        {
            if (value is string)
            {
                if (string.IsNullOrEmpty((string)value))
                    return;
            }

            if (value is IList)
            {
                if (((IList)value).Count == 0)
                    return;
            }

            properties.Add(new yujlvfuy(name, value));
        }
    }
    public void AddProperty(string name, object value)
    {
        properties.Add(new yujlvfuy(name, value));
    }

    /// <summary>
    /// A null dictionary is a no-op, and entries whose keys are not strings are silently skipped.
    /// The finally block disposes the enumerator only when it implements IDisposable.
    /// </summary>
    public void AddRange(IDictionary value)
    {
        if (value == null)
            return;

        IDictionaryEnumerator enumerator = value.GetEnumerator();

        try
        {
            while (enumerator.MoveNext())
            {
                DictionaryEntry entry = (DictionaryEntry)enumerator.Current;

                if (entry.Key is string)
                    properties.Add(new yujlvfuy((string)entry.Key, entry.Value));
            }
        }
        finally
        {
            IDisposable disposable = enumerator as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }
    }

    public void AddString(string name, string value)
    {
        if (string.IsNullOrEmpty(value))
            return;

        properties.Add(new yujlvfuy(name, value));
    }

    /// <summary>
    /// A null value is skipped; otherwise the boxed int is stored.
    /// </summary>
    public void AddInt(string name, int? value)
    {
        if (value == null)
            return;

        properties.Add(new yujlvfuy(name, value));
    }

    public override string ToString()
    {
        yujlvfuw writer = new yujlvfuw();
        writer.gwjphktg = base.jbjbvjgl;
        writer.ifbtyvpj(this);
        return writer.ToString();
    }

    public IEnumerator<yujlvfuy> GetEnumerator()
    {
        return properties.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int IndexOf(yujlvfuy item)
    {
        return properties.IndexOf(item);
    }

    public void Insert(int index, yujlvfuy item)
    {
        if (item == null)
            throw new ArgumentNullException("item");

        properties.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        properties.RemoveAt(index);
    }

    public bool Remove(yujlvfuy item)
    {
        return properties.Remove(item);
    }

    public bool Contains(yujlvfuy item)
    {
        return properties.Contains(item);
    }

    public void CopyTo(yujlvfuy[] array, int arrayIndex)
    {
        properties.CopyTo(array, arrayIndex);
    }
    #endregion
    public yujlvfuy FindProperty(string name)
    {
        int index = IndexOfProperty(name);
        if (index == -1)
            return null;

        return properties[index];
    }

    /// <summary>
    /// Compares names with string ==, which is ordinal and case-sensitive, and skips null entries.
    /// With "a" at indexes 1 and 3, it returns 1. It returns -1 when nothing matches.
    /// </summary>
    private int IndexOfProperty(string name)
    {
        int i = 0;
        yujlvfuy rv;
        while (i < properties.Count)
        {
            rv = properties[i];
            if (rv != null && rv.xdfmncnt == name)
                return i;

            i++;
        }
        return -1;
    }
}
