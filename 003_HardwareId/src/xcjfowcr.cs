/*
 * Builds JSON text from an in-memory tree of nodes. JsonObject, JsonArray and JsonProperty hold
 * the data, and each one's ToString creates a fresh JsonWriter. The writer walks the tree
 * recursively, appending to one StringBuilder. WriteValue picks the output form from the runtime
 * type of each value and calls back into the object, array, dictionary and sequence writers for
 * nested values. With PrettyPrint on, a shared indentLevel counter sets the indentation after each
 * line break. Parsing goes the other way: JsonNode.Parse hands the text to xcjfowgw.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class JsonWriter
{
    /// <summary>
    /// Current nesting depth. It goes up on entering an object, dictionary or sequence and down
    /// before that container's closing line is written, so the closer lines up with its opening
    /// line.
    /// </summary>
    private int indentLevel;
    /// <summary>
    /// Holds all output. It is never cleared, so two Write calls on one writer concatenate their
    /// text.
    /// </summary>
    private System.Text.StringBuilder builder;
    private string newLine;
    private bool prettyPrint;
    private int indentSize;
    public string NewLine
    {
        get
        {
            return newLine;
        }
        set
        {
            newLine = value;
        }
    }

    public bool PrettyPrint
    {
        get
        {
            return prettyPrint;
        }
        set
        {
            prettyPrint = value;
        }
    }

    public int IndentSize
    {
        get
        {
            return indentSize;
        }
        set
        {
            indentSize = value;
        }
    }

    public JsonWriter()
    {
        builder = new System.Text.StringBuilder();
        // Defaults are the platform line ending and four spaces per nesting level. PrettyPrint
        // stays false until set, which gives compact output.
        NewLine = Environment.NewLine;
        IndentSize = 4;
    }

    public override string ToString()
    {
        return builder.ToString();
    }

    /// <summary>
    /// Writes properties in list order, separated by commas, with each one on its own indented line
    /// when PrettyPrint is set.
    /// </summary>
    public void WriteObject(JsonObject jsonObject)
    {
        // An empty object returns early, so no line break or indent is written for it.
        if (jsonObject.Properties.Count == 0)
        {
            builder.Append(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰトヰヱヰモヰヤヰㅘ↘㈱㍐㌱㈴㌳㍔㜳敳ㄴ扵㐲㐰敳ㄴ㕜㐳㐳摥摥愵楮彩牦浩",59592));
            return;
        }

        builder.Append('{');
        indentLevel++;
        for (int i = 0; i < jsonObject.Properties.Count; i++)
        {
            // The comma goes before every property except the first, so no trailing comma is
            // emitted.
            if (i != 0)
            {
                builder.Append(',');
            }

            JsonProperty property = jsonObject.Properties[i];
            if (PrettyPrint)
            {
                WriteNewLineAndIndent();
            }

            WriteProperty(property);
        }

        // The level is lowered before the final newline so the closing text sits at the parent's
        // indentation.
        indentLevel--;
        if (PrettyPrint)
        {
            WriteNewLineAndIndent();
        }

        builder.Append(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰトヰヱヰモヰヤヰㄤ愲㕴㕤戱㘲≴⁸⁶摥愲㕴㕤戱㘲≴⁸⁶㌹愷㕴㕤戱㘲≴⁸⁶楮摥搴慴㌷㐰㌰",58143));
    }

    public void WriteArray(JsonArray array)
    {
        // Arrays share the generic sequence writer, so a JsonArray and any other IEnumerable value
        // produce the same layout.
        WriteEnumerable(array.Items);
    }

    public void WriteProperty(JsonProperty property)
    {
        WriteProperty(property.Name, property.Value);
    }

    public void WriteProperty(string name, object value)
    {
        // A null name is rejected before anything is appended, so the builder is left unchanged.
        if (name == null)
        {
            throw new System.ArgumentNullException(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰモヰヱヤヘヱヱヱ⁽⁤⑩扤㜷㜵捥㑴㡰琺獵畬",58556));
        }

        // Names go through WriteString and are escaped like any other string value. In pretty mode
        // a single space follows the colon.
        WriteString(name);
        builder.Append(':');
        if (PrettyPrint)
        {
            builder.Append(' ');
        }

        WriteValue(value);
    }

    /// <summary>
    /// Chooses the output form from the runtime type. The checks run in order and the first match
    /// returns.
    /// </summary>
    private void WriteValue(object value)
    {
        if (value == null)
        {
            builder.Append(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰトヰヱヰモヰヤヰ㉤㙥敵♶剩㐰㐰",59914));
            return;
        }

        // Value types are handled first. bool, DateTime, TimeSpan and enums are singled out before
        // the generic invariant-culture formatting, so numbers do not depend on the current
        // culture.
        if (value is System.ValueType)
        {
            if (value is bool)
            {
                builder.Append((bool)value ? xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰトヰヱヰモヰヤヰ㉤愳創㕥吱創㔱䝵㐰",59877) : xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰトヰヱヰモヰヤヰ㉤愳創㕥䝵㐰",57811));
                return;
            }

            if (value is System.DateTime)
            {
                WriteRawString(FormatDate((System.DateTime)value));
                return;
            }

            if (value is System.TimeSpan)
            {
                WriteRawString(FormatTimeSpan((System.TimeSpan)value));
                return;
            }

            // Enum names are quoted through WriteRawString, so they are not escaped.
            if (value is System.Enum)
            {
                WriteRawString(((System.Enum)value).ToString());
                return;
            }

            builder.AppendFormat((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰトヰヱヰモヰヤヰ㍭慥",58266), value);
            return;
        }

        // string must be tested before IEnumerable, since a string is also a sequence of chars and
        // would otherwise be written as an array.
        if (value is string)
        {
            WriteString((string)value);
            return;
        }

        // JsonObject and JsonArray both implement IEnumerable, so these tests must come before the
        // IDictionary and IEnumerable branches to keep their own formatting.
        if (value is JsonObject)
        {
            WriteObject((JsonObject)value);
            return;
        }

        if (value is JsonArray)
        {
            WriteArray((JsonArray)value);
            return;
        }

        // A JsonProperty used as a value is written in place as its name, a colon and its value,
        // with no surrounding braces.
        if (value is JsonProperty)
        {
            WriteProperty((JsonProperty)value);
            return;
        }

        // IDictionary is tested before IEnumerable because dictionaries are also enumerable and
        // would otherwise be written as a list of entries.
        if (value is System.Collections.IDictionary)
        {
            WriteDictionary((System.Collections.IDictionary)value);
            return;
        }

        if (value is System.Collections.IEnumerable)
        {
            WriteEnumerable((System.Collections.IEnumerable)value);
            return;
        }

        // Any other reference type is formatted with the invariant culture and then written as an
        // escaped string.
        WriteString(string.Format((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰトヰヱヰモヰヤヰ㍭慥", 58266), value));
    }

    /// <summary>
    /// Writes a non-generic dictionary as an object whose property names are its string keys.
    /// </summary>
    private void WriteDictionary(System.Collections.IDictionary dictionary)
    {
        if (dictionary.Count == 0)
        {
            builder.Append(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰトヰヱヰモヰヤヰ㍴愲創조㉷㙸",63154));
            return;
        }

        builder.Append('{');
        indentLevel++;
        int count = 0;
        foreach (System.Collections.DictionaryEntry entry in dictionary)
        {
            // Entries with non-string keys are skipped. count only advances for written entries,
            // so commas stay correct. If no key is a string, the braces enclose nothing.
            if (entry.Key is string)
            {
                if (count++ != 0)
                {
                    builder.Append(',');
                }

                if (PrettyPrint)
                {
                    WriteNewLineAndIndent();
                }

                WriteProperty((string)entry.Key, entry.Value);
            }
        }

        indentLevel--;
        if (PrettyPrint)
        {
            WriteNewLineAndIndent();
        }

        builder.Append('}');
    }

    /// <summary>
    /// No empty-case early return is needed here. With zero items only the brackets are appended,
    /// and the count check below skips the closing newline, giving [] even in pretty mode.
    /// </summary>
    private void WriteEnumerable(System.Collections.IEnumerable items)
    {
        builder.Append('[');
        indentLevel++;
        int count = 0;
        foreach (object item in items)
        {
            if (count++ != 0)
            {
                builder.Append(',');
            }

            if (PrettyPrint)
            {
                WriteNewLineAndIndent();
            }

            // Each item goes back through WriteValue, so nested arrays, objects and dictionaries
            // recurse with indentLevel one deeper.
            WriteValue(item);
        }

        indentLevel--;
        if (PrettyPrint)
        {
            if (count != 0)
            {
                WriteNewLineAndIndent();
            }
        }

        builder.Append(']');
    }

    /// <summary>
    /// Wraps the text in quotes without escaping. It is used only for values formatted here, such
    /// as dates, time spans and enum names.
    /// </summary>
    private void WriteRawString(string text)
    {
        builder.Append('"');
        builder.Append(text);
        builder.Append('"');
    }

    private void WriteString(string text)
    {
        builder.Append('"');
        WriteEscaped(text);
        builder.Append('"');
    }

    /// <summary>
    /// Backslash-escapes quote, backslash and forward slash. Five common control characters get
    /// their own replacements. Any other character below space gets a prefix followed by its
    /// numeric code, and everything else is copied unchanged.
    /// </summary>
    private void WriteEscaped(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            switch (c)
            {
                case '"':
                case '\\':
                case '/':
                    builder.Append('\\');
                    builder.Append(c);
                    break;
                case '\b':
                    builder.Append(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰトヱヲヰヤヱヮㄴ愷潮",61410));
                    break;
                case '\t':
                    builder.Append(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰトヱヲヰヤヱヮ㑴慥洱",61831));
                    break;
                case '\n':
                    builder.Append(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰトヱヲヰヤヱヮ扴吱摥",62976));
                    break;
                case '\f':
                    builder.Append(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰトヱヲヰヤヱヮ㕴漱湥",62625));
                    break;
                case '\r':
                    builder.Append(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰトヱヲヰヤヱヮㅴ砱",60625));
                    break;
                default:
                    // Control characters without a named escape land here, for example code 1 or
                    // 31.
                    if (c < ' ')
                    {
                        builder.Append(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヱロヰヘリヱリヰラ䕵",63567));
                        int code = c;
                        builder.Append(code.ToString(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヱロヰヘヱヱヱヰヰ㜴",60580), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        builder.Append(c);
                    }
                    break;
            }
        }
    }

    private void WriteNewLineAndIndent()
    {
        WriteNewLine();
        WriteIndent();
    }

    private void WriteIndent()
    {
        // The indent is indentLevel times IndentSize spaces. At depth 2 with the default size of
        // 4, that is 8 spaces.
        builder.Append(new string(' ', indentLevel * IndentSize));
    }

    private void WriteNewLine()
    {
        builder.Append(NewLine);
    }
    /// <summary>
    /// Converts to UTC before formatting, so local and UTC DateTime values for the same instant
    /// give the same text.
    /// </summary>
    public static string FormatDate(System.DateTime date)
    {
        return date.ToUniversalTime().ToString(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌンヱヲヰハヱヵヰヴ㜳㌱㙔愲創㕥ペヨヒヰヘヰヒヱヰヰヱ㌱ロヰヒヰヱヰヶヲヰ㐶㐳㔳㘹㌴㌹㐰ヰヰヨペヨヒヰ㌹㌰㐰㌰ヰヰヰ㌹㌰㐰㄰︀㠰㍜脋㙆㕞㑄",58646)); }

    internal static string FormatTimeSpan(System.TimeSpan timeSpan)
    {
        // Uses TimeSpan's default ToString, which is not culture-specific.
        return timeSpan.ToString();
    }
}
/// <summary>
/// Base class of the tree. The Is* flags let callers test the node kind without casts, and each
/// subclass overrides only its own flag to true.
/// </summary>
internal abstract class JsonNode
{
    private bool prettyPrint;

    public abstract void Add(object value);

    /// <summary>
    /// Rejects null, then delegates to a new xcjfowgw instance for each call and returns whatever
    /// node bsmxinus produces.
    /// </summary>
    public static JsonNode Parse(string json)
    {
        if (json == null)
        {
            throw new System.ArgumentNullException(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヱヴヱヰヰヰモヰ㕴格㕴漱扩愱㐱敳敥つ伴",61371));
        }

        xcjfowgw parser = new xcjfowgw();
        return parser.bsmxinus(json);
    }

    public virtual bool IsObject
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsArray
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsProperty
    {
        get
        {
            return false;
        }
    }

    public bool PrettyPrint
    {
        get
        {
            return prettyPrint;
        }
    }

    protected JsonNode()
    {
    }
}
/// <summary>
/// A name/value pair. Name must not be null, while Value may be any object, including null or
/// another node.
/// </summary>
internal sealed class JsonProperty : JsonNode
{
    private string name;
    private object value;

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    public object Value
    {
        get
        {
            return value;
        }
        set
        {
            this.value = value;
        }
    }

    public override bool IsProperty
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// The two-argument constructor chains here, so both paths enforce the non-null name.
    /// </summary>
    public JsonProperty(string name)
    {
        if (name == null)
        {
            throw new System.ArgumentNullException(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰヶヱヶヰモヰヤヰ㍜㉴漱扩㌱",57777));
        }
        Name = name;
    }
    public JsonProperty(string name, object value) : this(name)

    {
        Value = value;
    }

    /// <summary>
    /// If the current value is a JsonArray, the item is appended to it. Otherwise the item replaces
    /// the value outright, so adding twice to a scalar property keeps only the last item.
    /// </summary>
    public override void Add(object item)
    {
        if (Value is JsonArray)
        {
            ((JsonArray)Value).Add(item);
        }
        else
        {
            Value = item;
        }

    }

    /// <summary>
    /// Output is the bare name-colon-value text, not wrapped in an object.
    /// </summary>
    public override string ToString()
    {
        JsonWriter writer = new JsonWriter(){PrettyPrint = PrettyPrint};
        writer.WriteProperty(this);
        return writer.ToString();
    }
}
/// <summary>
/// Ordered list of arbitrary values. Items exposes the live list, so changes through it are what
/// the writer sees.
/// </summary>
internal sealed class JsonArray : JsonNode, System.Collections.Generic.IEnumerable<object>, System.Collections.IEnumerable
    {
        private readonly System.Collections.Generic.List<object> items;

        public System.Collections.Generic.List<object> Items
        {
            get
            {
                return items;
            }
        }

        public override bool IsArray
        {
            get
            {
                return true;
            }
        }

        public JsonArray()

        {
            items = new System.Collections.Generic.List<object>();
        }

        public override void Add(object item)

        {
            Items.Add(item);
        }

        public override string ToString()
        {
            JsonWriter writer = new JsonWriter(){PrettyPrint = PrettyPrint};
            writer.WriteArray(this);
            return writer.ToString();
        }

        public System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {
            // The List enumerator is boxed through the cast. Both GetEnumerator methods enumerate
            // Items directly, so changing the list during enumeration throws as List does.
            return (System.Collections.Generic.IEnumerator<object>)Items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)Items.GetEnumerator();
        }
}
/// <summary>
/// Ordered list of properties. Adding does not check names, so duplicates are kept, and name
/// lookups return the first match.
/// </summary>
internal sealed class JsonObject : JsonNode, System.Collections.Generic.IList<JsonProperty>, System.Collections.Generic.ICollection<JsonProperty>, System.Collections.Generic.IEnumerable<JsonProperty>, System.Collections.IEnumerable
{
    private System.Collections.Generic.List<JsonProperty> properties;

    public System.Collections.Generic.List<JsonProperty> Properties
    {
        get
        {
            return properties;
        }
    }

    /// <summary>
    /// Returns null both when the name is absent and when the property's value is null. Use Find to
    /// tell those cases apart.
    /// </summary>
    public object this[string property]
    {
        get
        {
            JsonProperty found = Find(property);
            if (found != null)
            {
                return found.Value;
            }

            return null;
        }
    }

    public JsonProperty this[int index]
    {
        get
        {
            return properties[index];
        }
        set
        {
            // The setter rejects null, as Add and Insert do. This keeps null entries out through
            // these paths, although Properties still exposes the raw list.
            if (value == null)
            {
                throw new System.ArgumentNullException(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヲヶヰヱヹヱㄹ摩㑣摥㔲㉵岶",63624));
            }
            properties[index] = value;
        }
    }

    public override bool IsObject
    {
        get
        {
            return true;
        }
    }

    public int Count
    {
        get
        {
            return properties.Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    public JsonObject()
    {
        properties = new System.Collections.Generic.List<JsonProperty>();
    }

    public void Clear()
    {
        properties.Clear();
    }

    /// <summary>
    /// Accepts a JsonProperty or a dictionary. null is ignored silently, and any other type throws
    /// NotSupportedException with the type in the message.
    /// </summary>
    public override void Add(object item)
    {
        if (item == null)
        {
            return;
        }

        if (item is JsonProperty)
        {
            Add((JsonProperty)item);
            return;
        }

        if (item is System.Collections.IDictionary)
        {
            AddDictionary((System.Collections.IDictionary)item);
            return;
        }

        throw new System.NotSupportedException(string.Format(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌンロヰヱヲヹヰ㌱㔶日晥祬敲牶捩汵汙歚扩湵獥挺ㄴ敶楡敢異潬",58229), (object)item.GetType()));
    }

    public void Add(JsonProperty property)
    {
        if (property == null)
        {
            throw new System.ArgumentNullException(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヲヶヮヰヹヱヰンヱ㌰㕴捦潓㈲㨳㘲㙺㐶㐲㕤",60992));
        }

        properties.Add(property);
    }

    /// <summary>
    /// A null dictionary is ignored. Entries with string keys are appended in enumeration order,
    /// and other keys are skipped silently.
    /// </summary>
    public void AddDictionary(System.Collections.IDictionary dictionary)
    {
        if (dictionary == null)
        {
            return;
        }

        foreach (System.Collections.DictionaryEntry entry in dictionary)
        {
            if (entry.Key is string)
            {
                properties.Add(new JsonProperty((string)entry.Key, entry.Value));
            }
        }
    }

    public override string ToString()
    {
        JsonWriter writer = new JsonWriter(){PrettyPrint = PrettyPrint};
        writer.WriteObject(this);
        return writer.ToString();
    }

    public System.Collections.Generic.IEnumerator<JsonProperty> GetEnumerator()
    {
        return (System.Collections.Generic.IEnumerator<JsonProperty>)properties.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int IndexOf(JsonProperty property)
    {
        return properties.IndexOf(property);
    }

    public void Insert(int index, JsonProperty property)
    {
        if (property == null)
        {
            throw new System.ArgumentNullException(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヴヶヰヱュヰマヶヲヱ㈲㤵㔴愷㑥愴獡䥳汬煡漾苀",62267));
        }
        properties.Insert(index, property);
    }

    public void RemoveAt(int index)
    {
        properties.RemoveAt(index);
    }

    public bool Remove(JsonProperty property)
    {
        return properties.Remove(property);
    }

    public bool Contains(JsonProperty property)
    {
        return properties.Contains(property);
    }

    public void CopyTo(JsonProperty[] array, int arrayIndex)
    {
        properties.CopyTo(array, arrayIndex);
    }

    public JsonProperty Find(string name)
    {
        int index = IndexOfName(name);
        if (index == -1)
        {
            return null;
        }

        return properties[index];
    }

    /// <summary>
    /// Linear scan using ordinal string equality. It returns the first index whose name matches, or
    /// -1. Null entries are skipped rather than dereferenced.
    /// </summary>
    private int IndexOfName(string name)
    {
        for (int i = 0; i < properties.Count; i++)
        {
            JsonProperty property = properties[i];
            if (property != null && property.Name == name)
            {
                return i;
            }
        }

        return -1;
    }
}
/// <summary>
/// Carries the character position where parsing failed. With the message-only constructor, Position
/// stays 0.
/// </summary>
internal sealed class JsonParseException : System.Exception
{
    private int position;

    public int Position
    {
        get
        {
            return position;
        }
    }

    public JsonParseException(string message) : base(message)
    {
    }
    public JsonParseException(string message, int position) : base(message)

    {
        this.position = position;
    }

    /// <summary>
    /// Combines Position and the base message through a format string, so every read of Message
    /// includes the position.
    /// </summary>
    public override string Message
    {
        get
        {
            return string.Format(xcjfowkc.mpsvpjxl("ヘロハヌノハヤロヰヘハヰヌヰンヱヲヰリヰンヲヰワ㕴慦汩晥㌱摬扥楮湩⁶", 59618), (object)Position, (object)base.Message);
        }
    }
}
