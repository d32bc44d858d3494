/*
 * Wraps a private ArrayList in a list that holds only vyxtngpl entries. Each explicit IList member
 * that takes an object first checks the value with an is-test and throws ArgumentException on any
 * other type, then hands the call to the ArrayList. Count, enumeration, RemoveAt, CopyTo and the
 * size and synchronization properties pass straight through unchanged. GetItem gives a typed read,
 * so callers need no cast.
 */
using System;
using System.Collections;

/// <devdoc> 
///     A typed list backed by an ArrayList that accepts only vyxtngpl entries.
/// </devdoc>
[System.Reflection.DefaultMember("ItemOf")]
internal sealed class LicenseItemList : IList
{
    /// <summary>
    /// The only storage. The type guards in the explicit IList members are what keep other objects
    /// out of it.
    /// </summary>
    private ArrayList _items;


    // =--------------------------------------------------------------------=
    // methods
    // =--------------------------------------------------------------------=

    public LicenseItemList()
    {
        _items = new ArrayList();
    }

    ///<internalonly/>
    public IEnumerator GetEnumerator()
    {
        return _items.GetEnumerator();
    }


    public int Count
    {
        get
        {
            return _items.Count;
        }
    }

    int IList.Add(object value)
    {
        // A null fails the is-test, so it is rejected here, while the typed Add below accepts a
        // null reference.
        if (!(value is vyxtngpl))
            throw new ArgumentException(vyxtngoe.buyljtsd(vyxtnhfr.jomalnsk(35276)), vyxtnhfr.jomalnsk(33866));
        return _items.Add(value);
    }

    public int Add(vyxtngpl value)
    {
        return _items.Add(value);
    }

    public void Clear()
    {
        _items.Clear();
    }

    bool IList.Contains(object value)
    {

        // Lookups also throw on a foreign type instead of returning false.
        if (!(value is vyxtngpl))

            throw new ArgumentException(vyxtngoe.buyljtsd(vyxtnhfr.jomalnsk(33856)), vyxtnhfr.jomalnsk(33911));

        return _items.Contains(value);
    }

    int IList.IndexOf(object value)
    {

        if (!(value is vyxtngpl))
            throw new ArgumentException(vyxtngoe.buyljtsd(vyxtnhfr.jomalnsk(33963)), vyxtnhfr.jomalnsk(33990));

        return _items.IndexOf(value);
    }

    void IList.Insert(int index, object value)
    {

        if (!(value is vyxtngpl))
            throw new ArgumentException(vyxtngoe.buyljtsd(vyxtnhfr.jomalnsk(34012)), vyxtnhfr.jomalnsk(34035));

        _items.Insert(index, value);
    }

    void IList.Remove(object value)
    {
        if (!(value is vyxtngpl))
            throw new ArgumentException(vyxtngoe.buyljtsd(vyxtnhfr.jomalnsk(34090)), vyxtnhfr.jomalnsk(34133));

        _items.Remove(value);
    }

    public void RemoveAt(int index)
    {
        _items.RemoveAt(index);
    }

    public bool IsFixedSize
    {
        get
        {
            return _items.IsFixedSize;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return _items.IsReadOnly;
        }
    }

    public vyxtngpl GetItem(int index)
    {
        // The cast holds for stored entries because every insertion path checks the type first. An
        // out-of-range index throws from the ArrayList.
        return (vyxtngpl)_items[index];
    }


    object IList.this[int index]
    {
        get
        {
            return _items[index];

        }
        set
        {

            // Same guard as Add, so replacing an entry through the indexer cannot slip another
            // type into the list.
            if (!(value is vyxtngpl))
                throw new ArgumentException(vyxtngoe.buyljtsd(vyxtnhfr.jomalnsk(34199)), vyxtnhfr.jomalnsk(34258));

            _items[index] = value;
        }
    }

    public void CopyTo(Array array, int index)
    {
        _items.CopyTo(array, index);
    }

    public object SyncRoot
    {
        get
        {
            return _items.SyncRoot;
        }
    }

    public bool IsSynchronized
    {
        get
        {
            return _items.IsSynchronized;
        }
    }

}
