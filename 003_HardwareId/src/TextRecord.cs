/*
 * Holds a keyed name and text and tells registered listeners each time a property is read, in the
 * same way as DataRecord. Getters pass the key and a label for that property to NotifyAccess.
 * Setters do not notify. The key can be set only through the public constructor, which rejects
 * null.
 */
using System;
using System.Collections.Generic;

internal sealed class TextRecord : ObservableModel
{
    private string name;
    private string key;
    private string text;

    public string Name
    {
        get
        {
            NotifyAccess(new object[] { key, EncryptedStrings.Get("", 62383) });
            return name;
        }
        set { name = value; }
    }

    public string Key
    {
        get
        {
            // Uses the key field directly, so reading Key raises exactly one notification.
            NotifyAccess(new object[] { key, EncryptedStrings.Get("", 62771) });
            return key;
        }
    }

    public string Text
    {
        get
        {
            NotifyAccess(new object[] { key, EncryptedStrings.Get("", 59370) });
            return text;
        }
        set { text = value; }
    }

    private List<IPropertyAccessListener> listeners = new List<IPropertyAccessListener>();

    protected TextRecord()
    {
    }

    public TextRecord(string key) : this()
    {
        if (key == null)
        {
            throw new ArgumentNullException(EncryptedStrings.Get("", 62367));
        }
        this.key = key;
    }

    /// <summary>
    /// Listeners are stored and called in the order they were added; a duplicate is kept and called
    /// again.
    /// </summary>
    public void AddListener(IPropertyAccessListener listener)
    {
        if (listener == null)
        {
            throw new ArgumentNullException(EncryptedStrings.Get("", 60508));
        }
        listeners.Add(listener);
    }

    public void RemoveListener(IPropertyAccessListener listener)
    {
        if (listener == null)
        {
            throw new ArgumentNullException(EncryptedStrings.Get("", 61999));
        }
        listeners.Remove(listener);
    }

    public void NotifyAccess(params object[] args)
    {
        foreach (IPropertyAccessListener listener in listeners)
        {
            listener.OnPropertyAccessed(this, args);
        }
    }
}
