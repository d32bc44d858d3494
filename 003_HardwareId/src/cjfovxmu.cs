/// <summary>
/// Models a JSON document in memory as nodes: a property holding a key and any value, an array
/// wrapping a list of objects, and an object keeping an ordered list of properties with lookup by
/// key. Parse hands text to a new JsonReader and returns the node it builds. Each node's ToString
/// makes a fresh JsonWriter, copies the node's Indented flag into it and writes itself, so the text
/// is always produced anew from current contents. Add is the shared way to grow a node, and each
/// node type gives it its own meaning. JsonParseException carries a text index that it puts at the
/// front of its message.
/// </summary>
internal abstract class JsonNode {
    private bool indented;
    /// <summary>
    /// Each node type defines its own meaning of adding: replace a value, append an item, or add
    /// properties.
    /// </summary>
    public abstract void Add(object value);

    /// <summary>
    /// Null text throws before any reader is made.
    /// </summary>
    public static JsonNode Parse(string text) {
        if (text == null) {
            throw new System.ArgumentNullException("text");
        }

        JsonReader reader = new JsonReader();
        return reader.Parse(text);
    }

    /// <summary>
    /// The three type tests default to false; each shown subclass overrides exactly one to return
    /// true.
    /// </summary>
    public virtual bool IsObject {
        get {
            return false;
        }
    }

    public virtual bool IsArray {
        get {
            return false;
        }
    }

    public virtual bool IsProperty {
        get {
            return false;
        }
    }

    public bool Indented {
        get {
            return indented;
        }
    }

    protected JsonNode() {
    }
}

internal sealed class JsonProperty : JsonNode {
    private string key;

    private object value;
    public string Key {
        get {
            return key;
        }
        set {
            key = value;
        }
    }

    public object Value {
        get {
            return this.value;
        }
        set {
            this.value = value;
        }
    }

    public override bool IsProperty {
        get {
            return true;
        }
    }

    /// <summary>
    /// The key must not be null here; the Key setter does no check, and JsonWriter.WriteKey throws
    /// ArgumentNullException if the key is null when written.
    /// </summary>
    public JsonProperty(string key) {
        if (key == null) {
            throw new System.ArgumentNullException("Key is null");
        }

        this.key = key;
    }

    public JsonProperty(string key, object value)
        : this(key) {
        this.value = value;
    }

    /// <summary>
    /// If the value is already a JsonArray, the new item is appended to it; otherwise the value is
    /// replaced, so a property holding 1 holds 2 after Add(2).
    /// </summary>
    public override void Add(object value) {
        if (this.value is JsonArray) {
            ((JsonArray)this.value).Add(value);
        }
        else {
            this.value = value;
        }
    }

    /// <summary>
    /// Writes "key": value with no surrounding braces.
    /// </summary>
    public override string ToString() {
        JsonWriter serializer = new JsonWriter();
        serializer.Indented = Indented;
        serializer.WriteObject(this);
        return serializer.ToString();
    }
}

internal sealed class JsonArray : JsonNode, System.Collections.Generic.IEnumerable<object> {
    private readonly System.Collections.Generic.List<object> list;

    /// <summary>
    /// Returns the live list, so changes made through it change this array and its later output.
    /// </summary>
    public System.Collections.Generic.List<object> InternalList {
        get {
            return list;
        }
    }

    public override bool IsArray {
        get {
            return true;
        }
    }

    public JsonArray() {
        list = new System.Collections.Generic.List<object>();
    }

    /// <summary>
    /// Any object is accepted, null included; null items are written as null.
    /// </summary>
    public override void Add(object value) {
        InternalList.Add(value);
    }

    public override string ToString() {
        JsonWriter serializer = new JsonWriter();
        serializer.Indented = Indented;
        serializer.WriteArray(this);
        return serializer.ToString();
    }

    public System.Collections.Generic.IEnumerator<object> GetEnumerator() {
        return InternalList.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return InternalList.GetEnumerator();
    }
}

internal sealed class JsonObject : JsonNode, System.Collections.Generic.IList<JsonProperty> {
    /// <summary>
    /// Properties keep their insertion order, and duplicate keys are allowed; lookup by key finds
    /// the first.
    /// </summary>
    private System.Collections.Generic.List<JsonProperty> items;

    public System.Collections.Generic.List<JsonProperty> InternalDictionary {
        get {
            return items;
        }
    }

    /// <summary>
    /// Returns null both for a missing key and for a property whose value is null. No setter, so
    /// adding goes through Add or Insert.
    /// </summary>
    public object this[string property] {
        get {
            JsonProperty kvp = GetItem(property);
            if (kvp != null) {
                return kvp.Value;
            }

            return null;
        }
    }

    public JsonProperty this[int index] {
        get {
            return items[index];
        }
        set {
            if (value == null) {
                throw new System.ArgumentNullException("value");
            }

            items[index] = value;
        }
    }

    public override bool IsObject {
        get {
            return true;
        }
    }

    public int Count {
        get {
            return items.Count;
        }
    }

    public bool IsReadOnly {
        get {
            return false;
        }
    }

    public JsonObject() {
        items = new System.Collections.Generic.List<JsonProperty>();
    }

    public void Clear() {
        items.Clear();
    }

    /// <summary>
    /// Null is ignored, a JsonProperty is appended, and a dictionary has its string-keyed entries
    /// copied in; any other type throws NotSupportedException.
    /// </summary>
    public override void Add(object value) {
        if (value == null) {
            return;
        }

        if (value is JsonProperty) {
            Add((JsonProperty)value);
            return;
        }

        if (value is System.Collections.IDictionary) {
            AddRange((System.Collections.IDictionary)value);
            return;
        }

        throw new System.NotSupportedException(string.Format("Type '{0}' is unsupported.",
            value.GetType()));
    }

    public void Add(JsonProperty value) {
        if (value == null) {
            throw new System.ArgumentNullException("value");
        }

        items.Add(value);
    }

    /// <summary>
    /// Null is ignored and non-string keys are skipped; keys already present are not checked, so
    /// duplicates can appear.
    /// </summary>
    public void AddRange(System.Collections.IDictionary value) {
        if (value == null) {
            return;
        }

        foreach (System.Collections.DictionaryEntry e in value) {
            if (!(e.Key is string)) {
                continue;
            }
            items.Add(new JsonProperty((string)e.Key, e.Value));
        }
    }

    public override string ToString() {
        JsonWriter serializer = new JsonWriter();
        serializer.Indented = Indented;
        serializer.WriteObject(this);
        return serializer.ToString();
    }

    public System.Collections.Generic.IEnumerator<JsonProperty> GetEnumerator() {
        return items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }

    public int IndexOf(JsonProperty value) {
        return items.IndexOf(value);
    }

    public void Insert(int index, JsonProperty value) {
        if (value == null) {
            throw new System.ArgumentNullException("value");
        }

        items.Insert(index, value);
    }

    public void RemoveAt(int index) {
        items.RemoveAt(index);
    }

    public bool Remove(JsonProperty item) {
        return items.Remove(item);
    }

    public bool Contains(JsonProperty item) {
        return items.Contains(item);
    }

    public void CopyTo(JsonProperty[] array, int arrayIndex) {
        items.CopyTo(array, arrayIndex);
    }

    public JsonProperty GetItem(string key) {
        int index = FindItemID(key);
        if (index == -1) {
            return null;
        }

        return items[index];
    }

    /// <summary>
    /// Linear scan that returns the first index whose key is equal by ordinal ==, or -1; a later
    /// property with the same key is never found.
    /// </summary>
    private int FindItemID(string key) {
        for (int index = 0; index < items.Count; index++) {
            JsonProperty kvp = items[index];
            if (kvp != null && kvp.Key == key) {
                return index;
            }
        }

        return -1;
    }
}

internal sealed class JsonParseException : System.Exception {
    /// <summary>
    /// Stays 0 when the exception is made with the message-only constructor.
    /// </summary>
    private int index;
    public int ItemIndex {
        get {
            return index;
        }
    }

    public JsonParseException(string message) : base(message) {
    }

    public JsonParseException(string message, int index) : base(message) {
        this.index = index;
    }

    public override string Message {
        get {
            return string.Format("[Invalid Text @{0}] {1}", ItemIndex, base.Message);
        }
    }
}
