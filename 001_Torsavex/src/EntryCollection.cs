/*
 * A list of Entry objects, kept in insertion order and backed by a private ArrayList that does all
 * the storage work. The object-typed IList members check the value first and throw
 * ArgumentException for anything that is not an Entry, including null. They take the message and
 * parameter name from string-table lookups. The typed Add and typed indexer rely on the compiler's
 * type checks instead.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

internal sealed class EntryCollection : IList, ICollection, IEnumerable
{
    public EntryCollection()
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

    object IList.this[int index]
    {
        get
        {
            return this.items[index];
        }
        // The `as` cast yields null for both null and non-Entry values, so both throw. The typed
        // indexer has no setter, so replacing an element goes through this member.
        set
        {
            Entry entry = value as Entry;
            bool flag = entry == null;
            if (flag)
            {
                throw new ArgumentException(MessageText.Resolve(StringTable.Get(32978)), StringTable.Get(32902));
            }
            this.items[index] = value;
        }
    }

    /// <summary>
    /// `is` is false for null, so null is rejected here, while the typed Add below accepts a null
    /// Entry.
    /// </summary>
    int IList.Add(object value)
    {
        bool flag = !(value is Entry);
        if (flag)
        {
            throw new ArgumentException(MessageText.Resolve(StringTable.Get(36462)), StringTable.Get(36437));
        }
        return this.items.Add(value);
    }

    /// <summary>
    /// Returns the index ArrayList assigns, so the first Add on an empty collection returns 0 and
    /// the next returns 1.
    /// </summary>
    public int Add(Entry value)
    {
        return this.items.Add(value);
    }

    public void Clear()
    {
        this.items.Clear();
    }

    /// <summary>
    /// Contains, IndexOf and Remove throw for a non-Entry argument rather than returning false,
    /// returning -1 or doing nothing.
    /// </summary>
    bool IList.Contains(object value)
    {
        bool flag = !(value is Entry);
        if (flag)
        {
            throw new ArgumentException(MessageText.Resolve(StringTable.Get(36356)), StringTable.Get(36842));
        }
        return this.items.Contains(value);
    }

    int IList.IndexOf(object value)
    {
        bool flag = !(value is Entry);
        if (flag)
        {
            throw new ArgumentException(MessageText.Resolve(StringTable.Get(36805)), StringTable.Get(36745));
        }
        return this.items.IndexOf(value);
    }

    void IList.Insert(int index, object value)
    {
        bool flag = !(value is Entry);
        if (flag)
        {
            throw new ArgumentException(MessageText.Resolve(StringTable.Get(36759)), StringTable.Get(36722));
        }
        this.items.Insert(index, value);
    }

    void IList.Remove(object value)
    {
        bool flag = !(value is Entry);
        if (flag)
        {
            throw new ArgumentException(MessageText.Resolve(StringTable.Get(36697)), StringTable.Get(32998));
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
    /// Every stored item arrived through a typed or Entry-checked path, so this cast holds; it can
    /// return null only when null came in through the typed Add.
    /// </summary>
    [IndexerName("ItemOf")]
    public Entry this[int index]
    {
        get
        {
            return (Entry)this.items[index];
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

    private ArrayList items;
}
