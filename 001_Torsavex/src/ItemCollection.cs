/*
 * Keeps an ordered list of cwycbalz objects in a private ArrayList and passes every operation
 * through to it. The typed Add and GetItem let callers skip casting. The untyped IList members
 * first check that the value is a cwycbalz and throw ArgumentException for any other value, null
 * included. Count, enumeration, copying and the synchronization properties come straight from the
 * ArrayList.
 */
using Torsavex.Licensing;
using System;
using System.Collections;

[System.Reflection.DefaultMember("ItemOf")]
internal sealed class ItemCollection : IList, ICollection, IEnumerable
{
    /// <summary>
    /// Holds untyped objects, so the element type is enforced only by the checks in the members
    /// below.
    /// </summary>
    private ArrayList items;

    public ItemCollection()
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

    int IList.Add(object value)
    {
        // A null value fails the `is` test as well, so nothing is added and the list stays
        // unchanged.
        if (!(value is cwycbalz))
        {
            throw new ArgumentException(cwycbaks.njimoosm(cwycbbcf.gaeqycfo(27000)), cwycbbcf.gaeqycfo(26963));
        }
        return this.items.Add(value);
    }

    /// <summary>
    /// There is no runtime check here because the parameter type already limits the value, so a
    /// null cwycbalz reference can still be stored.
    /// </summary>
    public int Add(cwycbalz value)
    {
        return this.items.Add(value);
    }

    public void Clear()
    {
        this.items.Clear();
    }

    bool IList.Contains(object value)
    {
        // A value of the wrong type throws instead of returning false.
        if (!(value is cwycbalz))
        {
            throw new ArgumentException(cwycbaks.njimoosm(cwycbbcf.gaeqycfo(26467)), cwycbbcf.gaeqycfo(25649));
        }
        return this.items.Contains(value);
    }

    int IList.IndexOf(object value)
    {
        if (!(value is cwycbalz))
        {
            throw new ArgumentException(cwycbaks.njimoosm(cwycbbcf.gaeqycfo(25639)), cwycbbcf.gaeqycfo(25722));
        }
        return this.items.IndexOf(value);
    }

    void IList.Insert(int index, object value)
    {
        if (!(value is cwycbalz))
        {
            throw new ArgumentException(cwycbaks.njimoosm(cwycbbcf.gaeqycfo(25713)), cwycbbcf.gaeqycfo(24780));
        }
        this.items.Insert(index, value);
    }

    void IList.Remove(object value)
    {
        if (!(value is cwycbalz))
        {
            throw new ArgumentException(cwycbaks.njimoosm(cwycbbcf.gaeqycfo(31889)), cwycbbcf.gaeqycfo(31948));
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
    /// The cast succeeds because of the checks above. A null entry comes back as null, and an index
    /// outside 0 to Count-1 makes ArrayList throw.
    /// </summary>
    public cwycbalz GetItem(int index)
    {
        return (cwycbalz)this.items[index];
    }

    object IList.this[int index]
    {
        get
        {
            return this.items[index];
        }
        set
        {
            // The setter applies the same type rule before it replaces the entry.
            if (!(value is cwycbalz))
            {
                throw new ArgumentException(cwycbaks.njimoosm(cwycbbcf.gaeqycfo(31515)), cwycbbcf.gaeqycfo(31561));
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
