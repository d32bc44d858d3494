/*
 * Keeps an ordered list of ktxxmqtw name/value pairs, reachable by position through the IList
 * members or by name through a string indexer. Name lookups scan the list and take the first pair
 * whose name matches, so duplicate names can coexist and only the first is visible by name.
 * JsonParser fills these objects while reading text, and ToString turns one back into text through
 * ktxxmqtu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
internal sealed class JsonObject : ktxxmqtv, IList<ktxxmqtw> {

    private List<ktxxmqtw> items;

    public List<ktxxmqtw> Items { get { return items; } }

    /// <summary>
    /// Reading a missing name and reading a name whose value is null both give null. Writing
    /// updates the first matching pair in place, or appends a new pair at the end if none matches,
    /// so the position of the first insertion is kept.
    /// </summary>
    public object this[string property] {

        get  {
            ktxxmqtw pair = this.FindProperty(property);
            if (pair != null) {
                return pair.wvsgipnt;
            }

            return null;
        }

        set  {
            ktxxmqtw pair = this.FindProperty(property);
            if (pair != null) {
                pair.wvsgipnt = value;
            } else {
                this.AddProperty(property, value);
            }
        }
    }

    public ktxxmqtw this[int index] {

        get {
            return items[index];
        }

        set {
            if (value == null) {
             throw new System.ArgumentNullException(ktxxmrfd.yrebargx("\x96\xc5\xc1\xbb\xd8\x9c\xb4\xb3\x90\x8b\xcd\xa9\xd9\x9e\x8b\xd1\x9e\x86\xb2\xb6\x96\xc6\xd6\xad\x91\xcf\xa3", 59185));
            }
            items[index] = value;
        }
    }

    /// <summary>
    /// JsonParser relies on this being true to refuse a '{' while an object is current.
    /// </summary>
    public override bool vlnxmroe { get { return true; } }

    public int Count {get {return items.Count;}}

    public bool IsReadOnly {get {return false;}}

    public JsonObject() {
        items = new List<ktxxmqtw>();
    }

    public void Clear() {
        items.Clear();
    }

    /// <summary>
    /// The cast selects the typed overload below instead of calling this method again. Dictionaries
    /// expand into one pair per string key, a null value is ignored, and anything else raises
    /// NotSupportedException naming its type.
    /// </summary>
    public override void Add(object value) {
        if (value == null) {
            return;
        } else if (value is ktxxmqtw) {
            this.Add((ktxxmqtw)value);
        } else if (value is IDictionary) {
            this.AddDictionary((IDictionary) value);
        } else {
            throw new NotSupportedException(string.Format(ktxxmrfd.yrebargx("\x76\x28\x09\x76\x76\x40\x71\x5b\x16\x55\x40\x7a\x72\x71\x20\x3a\x54\x72\x12\x43\x40\x71\x5b\x30\x2f\x69\x55\x34\x30\x31\x5a\x70\x73\x6e\x55\x2f\x26\x78", 58107), value.GetType()));
        }
    }

    public void Add(ktxxmqtw item) {
        if (item == null) {
            throw new System.ArgumentNullException(ktxxmrfd.yrebargx("\xa1\xbd\xae\x8f\xd5\xb1\xa1\x84\xba\x07\x8c\xb2\x86\xaa\xf4\x85\xbf\x83\x81\x84\xb8\xa0\xbe\x8e\xc8\xa9", 61120));
        }
        items.Add(item);
    }

    public void AddIfNotNull(string name, object value) {
        if (value == null) {
            return;
        }

        items.Add(new ktxxmqtw(name, value));
    }

    /// <summary>
    /// Skips null, the empty string and any IList with no items, such as an empty array, but keeps
    /// zero, false and whitespace-only strings.
    /// </summary>
    public void AddIfNotEmpty(string name, object value) {
        if (value == null) {
            return;
        }

        if (value is string && string.IsNullOrEmpty((string)value)) {
            return;
        }

        if (value is IList && (((IList)value).Count == 0)) {
            return;
        }

        items.Add(new ktxxmqtw(name, value));
    }

    public void AddProperty(string name, object value) {
        items.Add(new ktxxmqtw(name, value));
    }

    /// <summary>
    /// Pairs are appended in the dictionary's enumeration order. Entries whose key is not a string
    /// are skipped, and pairs whose names already exist are added alongside them rather than
    /// replacing them.
    /// </summary>
    public void AddDictionary(IDictionary dictionary) {
        if (dictionary == null) {
            return;
        }

        IDictionaryEnumerator en = dictionary.GetEnumerator();
        try {
            while (en.MoveNext()) {
                System.Collections.DictionaryEntry entry = (System.Collections.DictionaryEntry)en.Current;
                if (!(entry.Key is string)) {
                    continue;
                }
                items.Add(new ktxxmqtw((string)entry.Key, entry.Value));
            }
        } finally{
            IDisposable disposable = en as IDisposable;
            if (disposable != null) {
                disposable.Dispose();
            }
        }
    }

    public void AddString(string name, string value) {
        if (string.IsNullOrEmpty(value)) {
            return;
        }

        items.Add(new ktxxmqtw(name, value));
    }

    /// <summary>
    /// Passing the int? as object boxes the underlying int, so the stored value is a plain int.
    /// </summary>
    public void AddInt(string name, int? value) {
        if (value != null) {
            items.Add(new ktxxmqtw(name, value));
        }
    }

    public IEnumerator<ktxxmqtw> GetEnumerator() {
        return items.GetEnumerator();
    }

    public int IndexOf(ktxxmqtw item) {
        return items.IndexOf(item);
    }

    public void Insert(int index, ktxxmqtw item) {
        if (item == null) {
            throw new System.ArgumentNullException(ktxxmrfd.yrebargx("\xab\xa1\xb1\xa0\x95\xaf\xf7\x8d\xbd\x89\xa8\xc0\x88\xa1\x95\xb0", 58739));
        }
        items.Insert(index, item);
    }

    public void RemoveAt(int index) {
        items.RemoveAt(index);
    }

    IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return this.GetEnumerator();
    }

    public bool Remove(ktxxmqtw item) {
        return items.Remove(item);
    }

    public bool Contains(ktxxmqtw item) {
        return items.Contains(item);
    }

    public void CopyTo(ktxxmqtw[] array, int arrayIndex) {
        items.CopyTo(array, arrayIndex);
    }

    public override string ToString() {
        // Serialization is delegated to a ktxxmqtu configured from this object's kthvilfi; this
        // method only returns the text it produces.
        ktxxmqtu w = new ktxxmqtu {grucxham = this.kthvilfi};
        w.tfgfgtms(this);
        return w.ToString();
    }

    private ktxxmqtw FindProperty(string name) {
        int index = this.IndexOfProperty(name);
        if (index == -1) {
            return null;
        }

        return items[index];
    }

    /// <summary>
    /// Compares names with ordinal, case-sensitive string equality. Null entries, which can only
    /// enter through the Items list, are skipped, and -1 means no match.
    /// </summary>
    private int IndexOfProperty(string name) {
        ktxxmqtw p = null;
        for (int index = 0; index < items.Count; index++) {
            p = items[index];
            if (p == null) {
                continue;
            }
            if (p.wvsgipns == name) {
                return index;
            }
        }

        return -1;
    }
}
