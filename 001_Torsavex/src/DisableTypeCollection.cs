/*
 * Keeps an ordered list of DisableType values in a private ArrayList and forwards every IList
 * member to it. The object-typed IList entry points reject any argument that is not a DisableType,
 * including null, with an ArgumentException. The strongly typed Add and GetItem skip that check.
 */
using System;
using System.Collections;

internal sealed class DisableTypeCollection : IList
{
    public DisableTypeCollection()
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
    /// Reached only through an IList reference. It returns the index at which ArrayList stored the
    /// item.
    /// </summary>
    int IList.Add(object value)
    {
        if (!(value is DisableType))
            throw new ArgumentException("Parameter is not an instance of Torsavex.Licensing.DisableType.", "disableType");
        return this.items.Add(value);
    }

    /// <summary>
    /// The argument is not checked, so a null passed here is stored without error.
    /// </summary>
    public int Add(DisableType value)
    {
        return this.items.Add(value);
    }

    public void Clear()
    {
        this.items.Clear();
    }

    /// <summary>
    /// A wrong-typed argument throws here instead of returning false, and the same holds for
    /// IndexOf instead of returning -1.
    /// </summary>
    bool IList.Contains(object value)
    {
        if (!(value is DisableType))
            throw new ArgumentException("Parameter is not an instance of Torsavex.Licensing.DisableType.", "disableType");
        return this.items.Contains(value);
    }

    int IList.IndexOf(object value)
    {
        if (!(value is DisableType))
            throw new ArgumentException("Parameter is not an instance of Torsavex.Licensing.DisableType.", "disableType");
        return this.items.IndexOf(value);
    }

    /// <summary>
    /// Bounds checking on index is left to ArrayList, which accepts 0 through Count, so inserting
    /// at Count appends.
    /// </summary>
    void IList.Insert(int index, object value)
    {
        if (!(value is DisableType))
            throw new ArgumentException("Parameter is not an instance of Torsavex.Licensing.DisableType.", "disableType");
        this.items.Insert(index, value);
    }

    void IList.Remove(object value)
    {
        if (!(value is DisableType))
            throw new ArgumentException("Parameter is not an instance of Torsavex.Licensing.DisableType.", "disableType");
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
    /// The cast succeeds for anything added through this class, since every object-typed path
    /// checks the type first.
    /// </summary>
    public DisableType GetItem(int index)
    {
        return (DisableType)this.items[index];
    }

    object IList.this[int index]
    {
        get
        {
            return this.items[index];
        }
        set
        {
            if (!(value is DisableType))
                throw new ArgumentException("Value must be of type DisableType.", "value");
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
    /// Created once in the constructor and never replaced. Because a new ArrayList is growable and
    /// writable, IsFixedSize and IsReadOnly both read false.
    /// </summary>
    private ArrayList items;
}
