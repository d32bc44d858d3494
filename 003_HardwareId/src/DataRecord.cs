/*
 * Holds a keyed record of a name, a value, an optional timestamp and two byte arrays, and reports
 * every property read to registered listeners. Each getter calls NotifyAccess with the key field
 * and a label for that property before it returns the field. Setters store their value without
 * notifying anyone. The key is fixed at construction and has no setter.
 */
using System;
using System.Collections.Generic;

internal sealed class DataRecord : ObservableModel
{
    private string name;
    private string key;
    private string value;
    private DateTime? timestamp;
    private byte[] primaryData;
    private byte[] secondaryData;

    public string Name
    {
        get
        {
            // Passes the key field, not the Key property, so building the arguments raises no
            // second notification.
            NotifyAccess(new object[] { key, EncryptedStrings.Get("", 61539) });
            return name;
        }
        set { name = value; }
    }

    public string Key
    {
        get
        {
            NotifyAccess(new object[] { key, EncryptedStrings.Get("", 57786) });
            return key;
        }
    }

    public string Value
    {
        get
        {
            NotifyAccess(new object[] { key, EncryptedStrings.Get("", 58017) });
            return value;
        }
        set { this.value = value; }
    }

    public DateTime? Timestamp
    {
        get
        {
            NotifyAccess(new object[] { key, EncryptedStrings.Get("", 60825) });
            return timestamp;
        }
        set { timestamp = value; }
    }

    public byte[] PrimaryData
    {
        get
        {
            NotifyAccess(new object[] { key, EncryptedStrings.Get("", 59079) });
            return primaryData;
        }
        set { primaryData = value; }
    }

    public byte[] SecondaryData
    {
        get
        {
            NotifyAccess(new object[] { key, EncryptedStrings.Get("", 61267) });
            return secondaryData;
        }
        set { secondaryData = value; }
    }

    private List<IPropertyAccessListener> listeners = new List<IPropertyAccessListener>();

    /// <summary>
    /// Leaves key null; the listener list still exists because field initializers run before any
    /// constructor body.
    /// </summary>
    protected DataRecord()
    {
    }

    public DataRecord(string key) : this()
    {
        if (key == null)
        {
            throw new ArgumentNullException(EncryptedStrings.Get("", 58799));
        }
        this.key = key;
    }

    public void AddListener(IPropertyAccessListener listener)
    {
        if (listener == null)
        {
            throw new ArgumentNullException(EncryptedStrings.Get("", 58514));
        }
        // Duplicates are allowed, so a listener added twice is called twice per read, and Remove
        // drops only one occurrence.
        listeners.Add(listener);
    }

    public void RemoveListener(IPropertyAccessListener listener)
    {
        if (listener == null)
        {
            throw new ArgumentNullException(EncryptedStrings.Get("", 61625));
        }
        listeners.Remove(listener);
    }

    public void NotifyAccess(params object[] args)
    {
        // Listeners run in the order they were added; adding or removing one from inside a
        // callback changes the list mid-loop and makes the enumerator throw
        // InvalidOperationException.
        foreach (IPropertyAccessListener listener in listeners)
        {
            listener.OnPropertyAccessed(this, args);
        }
    }
}
