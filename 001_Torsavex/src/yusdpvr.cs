/*
 * Builds and reads a small JSON tree: JsonObject holds an ordered list of wohvulsi entries, and
 * JsonParser walks a JSON string one character at a time to build a tree of JsonObject, wohvulsj
 * and wohvulsi nodes. The parser keeps a stack of open containers and a current node. '{' and '['
 * push a container, ':' creates a named entry in the current object, and text gathers in one
 * buffer until a quote, comma or closing bracket passes it through ParseValue to the current node.
 * Errors surface as JsonParseException carrying the character position, and JsonObject.ToString
 * hands the object to a wohvulsg writer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Entries keep insertion order and names need not be unique; every lookup by name is a linear scan
/// that returns the first match.
/// </summary>
internal sealed class JsonObject : wohvulsh, IList<wohvulsi>, ICollection<wohvulsi>, IEnumerable<wohvulsi>, IEnumerable
{
    /// <summary>
    /// Properties returns this same list, not a copy, so entries added through it skip the null
    /// checks in Add and Insert.
    /// </summary>
    private List<wohvulsi> properties;
    public List<wohvulsi> Properties => properties;

    /// <summary>
    /// The getter returns null both when no entry has the name and when the matching entry's
    /// otnmbqhe is null. The setter overwrites the first match or appends a new entry, so it never
    /// adds a duplicate name itself.
    /// </summary>
    public object this[string property]
    {
        get
        {
            wohvulsi item = Find(property);
            if (item == null)
            {
                return null;
            }
            return item.otnmbqhe;
        }
        set
        {
            wohvulsi item = Find(property);
            if (item != null)
            {
                item.otnmbqhe = value;
            }
            else
            {
                AddValue(property, value);
            }
        }
    }

    public wohvulsi this[int index]
    {
        get
        {
            return properties[index];
        }
        set
        {
            if (value == null)
            {
                throw new ArgumentNullException(wohvumdg.wwilrnpc("羏羍羅屁羳羅羲羰羰羲屋屘屘屘屙屟屔屙屛屟屓屜屛届属届屜層屜屝属屛屚屟層属属屟屔屚屡屚展屔屴屏层屖屟屔屙屟屝層届届屙屟層層屛属層層屜層屟属屚層届屙屟層層属", 61034));
            }
            properties[index] = value;
        }
    }

    public override bool sodvlwpv => true;

    public int Count => properties.Count;

    public bool IsReadOnly => false;

    public JsonObject()
    {
        properties = new List<wohvulsi>();
    }

    public void Clear()
    {
        properties.Clear();
    }

    /// <summary>
    /// A null value is silently ignored. A wohvulsi goes to the typed Add, an IDictionary is
    /// expanded through AddRange, and any other type throws NotSupportedException with the type in
    /// its message.
    /// </summary>
    public override void Add(object value)
    {
        if (value != null)
        {
            if (value is wohvulsi)
            {
                Add((wohvulsi)value);
                return;
            }
            if (value is IDictionary)
            {
                AddRange((IDictionary)value);
                return;
            }
            throw new NotSupportedException(string.Format(wohvumdg.wwilrnpc("羏羍羅屁羳羅羲羰羰羲屋屘屘屘局屖屔屚屒屛層層屟届屘層屟層展屔届层届屓層届展層屝層屓属展層届層展層層屓屔屘屘屘屙屟屔屙屛屟屓屜屛届属届屜層層层届届展属層層屜層層屙層層属屛屙層展層層属層屔层層层届層届層層屙層屜層屜施層層施層屛層屛層层層屔層層層属層層層層層層層展層層展層層展層屔層屚層例层", 62037), value.GetType()));
        }
    }

    public void Add(wohvulsi item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(wohvumdg.wwilrnpc("羏羍羅屁羳羅羲羰羰羲屋屘屘屘屙屟屔屙屛屟屓屜屛届属届屜層層层届届屖屔屚屒屛層", 60825));
        }
        properties.Add(item);
    }

    public void AddNotNull(string name, object value)
    {
        if (value != null)
        {
            properties.Add(new wohvulsi(name, value));
        }
    }

    /// <summary>
    /// Skips null, an empty string and any IList with zero items, such as new int[0]; other values,
    /// including 0 and false, are added.
    /// </summary>
    public void AddNotEmpty(string name, object value)
    {
        if (value == null)
        {
            return;
        }
        if (value is string && string.IsNullOrEmpty(value as string))
        {
            return;
        }
        if (value is IList && (value as IList).Count == 0)
        {
            return;
        }
        properties.Add(new wohvulsi(name, value));
    }

    public void AddValue(string name, object value)
    {
        properties.Add(new wohvulsi(name, value));
    }

    /// <summary>
    /// Only entries with string keys are copied and others are dropped without error; names already
    /// present are not checked, so duplicates can result.
    /// </summary>
    public void AddRange(IDictionary dictionary)
    {
        if (dictionary == null)
        {
            return;
        }
        IDictionaryEnumerator dictionaryEnumerator = dictionary.GetEnumerator();
        try
        {
            while (dictionaryEnumerator.MoveNext())
            {
                DictionaryEntry dictionaryEntry = (DictionaryEntry)dictionaryEnumerator.Current;
                if (dictionaryEntry.Key is string)
                {
                    properties.Add(new wohvulsi((string)dictionaryEntry.Key, dictionaryEntry.Value));
                }
            }
        }
        finally
        {
            // IDictionaryEnumerator does not itself extend IDisposable, so disposal happens only
            // when the runtime enumerator also implements it.
            IDisposable disposable = dictionaryEnumerator as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }

    public void AddString(string name, string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            properties.Add(new wohvulsi(name, value));
        }
    }

    /// <summary>
    /// Only a missing value is skipped; 0 is added like any other number.
    /// </summary>
    public void AddInt(string name, int? value)
    {
        if (value.HasValue)
        {
            properties.Add(new wohvulsi(name, value));
        }
    }

    /// <summary>
    /// Nothing is cached, so each call creates a new wohvulsg, sets its imhoctkx from acnqaomz and
    /// writes this object again.
    /// </summary>
    public override string ToString()
    {
        wohvulsg writer = new wohvulsg
        {
            imhoctkx = acnqaomz,
        };
        writer.ebihdkmj(this);
        return writer.ToString();
    }

    public IEnumerator<wohvulsi> GetEnumerator()
    {
        return properties.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int IndexOf(wohvulsi item)
    {
        return properties.IndexOf(item);
    }

    public void Insert(int index, wohvulsi item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(wohvumdg.wwilrnpc("羏羍羅屁羳羅羲羰羰羲屋屘屘屘屙屟屔屙屛屟屓屜屛届属届屜層層层届届屘層層層屝層層展層層届層層層層屜層層屜層屡層層屚屔屢層層層届層展層層屟層層層層層層层", 60843));
        }
        properties.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        properties.RemoveAt(index);
    }

    public bool Remove(wohvulsi item)
    {
        return properties.Remove(item);
    }

    public bool Contains(wohvulsi item)
    {
        return properties.Contains(item);
    }

    public void CopyTo(wohvulsi[] array, int arrayIndex)
    {
        properties.CopyTo(array, arrayIndex);
    }

    public wohvulsi Find(string name)
    {
        int index = IndexOfName(name);
        if (index != -1)
        {
            return properties[index];
        }
        return null;
    }

    /// <summary>
    /// Compares names with ordinal string equality and skips null entries, which can only enter
    /// through the list exposed by Properties. A null name matches an entry whose otnmbqhd is null.
    /// </summary>
    private int IndexOfName(string name)
    {
        for (int index = 0; index < properties.Count; index++)
        {
            wohvulsi property = properties[index];
            if (property != null && property.otnmbqhd == name)
            {
                return index;
            }
        }
        return -1;
    }
}
internal sealed class JsonParseException : Exception
{
    /// <summary>
    /// Stays 0 when the one-argument constructor is used, so 0 can mean either the first character
    /// or no position.
    /// </summary>
    private int position;
    public int Position => position;

    public JsonParseException(string message) : base(message)
    {
    }

    public JsonParseException(string message, int position) : base(message)
    {
        this.position = position;
    }

    /// <summary>
    /// Message formats Position together with the base message, so it differs from the text passed
    /// to the constructor.
    /// </summary>
    public override string Message => string.Format(wohvumdg.wwilrnpc("羏羍羅屁羳羅羲羰羰羲屋屘屘屘屘屜屜屘屜施屝層展届層展層層屙層层層屓層層屡層層届展層屚層屚層層屜層层展層运層層屘屘屈屡層展展層屜層層屜層層層属層層施層層展層層層層層層層展層層層層", 61933), Position, base.Message);
}
internal sealed class JsonParser
{
    /// <summary>
    /// Parse only ever raises this value and never resets it, so after several calls it holds the
    /// largest stack depth seen in any of them unless the caller sets it.
    /// </summary>
    private int maxDepth;

    public int MaxDepth
    {
        get
        {
            return maxDepth;
        }
        set
        {
            maxDepth = value;
        }
    }

    /// <summary>
    /// Returns whatever node is current when input ends. After a final '}' that is the closed
    /// object itself, and after a final ']' it is the closed array. Empty or all-whitespace input
    /// returns null.
    /// </summary>
    public wohvulsh Parse(string json)
    {
        // Set only by a string literal and cleared by any other non-structural character, so
        // ParseValue returns quoted text such as "42" as a string rather than a number.
        bool quoted = false;
        Stack<wohvulsh> stack = new Stack<wohvulsh>();
        StringBuilder stringBuilder = new StringBuilder();
        int pos = 0;
        char ch = '\0';
        wohvulsh node = null;
        while (pos < json.Length)
        {
            ch = json[pos];
            // Whitespace between tokens is dropped. Whitespace inside strings survives because
            // ReadString consumes the whole literal.
            if (!char.IsWhiteSpace(ch))
            {
                switch (ch)
                {
                case '{':
                {
                    // An object is pushed even at top level and is attached to the current node
                    // when there is one.
                    JsonObject obj = new JsonObject();
                    stack.Push(obj);
                    if (node != null)
                    {
                        // A current node whose sodvlwpv is true, as every JsonObject's is, cannot
                        // take an object directly; inside an object a value needs a name and colon
                        // first.
                        if (node.sodvlwpv)
                        {
                            throw new JsonParseException(wohvumdg.wwilrnpc("羏羍羈屁羳羅羳羰羰羲屋屘屘屘屙屡屚屡屛屖屓屋属届屜層層屟届屘層屟層展屔届屙層屙層屜層届層屜層层展运層層層層例層展層展層屚層施層展層", 58815), pos);
                        }
                        node.Add(obj);
                    }
                    stringBuilder.Length = 0;
                    node = obj;
                    // Depth counts stack entries, so an object inside an array inside an object
                    // reaches 3.
                    if (stack.Count > MaxDepth)
                    {
                        MaxDepth = stack.Count;
                    }
                    break;
                }
                case '[':
                {
                    wohvulsj array = new wohvulsj();
                    // Both branches push the array. The only difference is that an array with no
                    // current node is rejected while the stack still holds something.
                    if (node != null)
                    {
                        node.Add(array);
                        stack.Push(array);
                    }
                    else
                    {
                        if (stack.Count != 0)
                        {
                            throw new JsonParseException(wohvumdg.wwilrnpc("羏羍羈屁羳羅羲羰羰羲屋屘屘屘局屖屔屚屒屛層層層屡屘層屟層展屔届层届屓層届展層屝層展層展層層層屚層属層展層屓層屡層層属屔屘屘屘屘屜屜屘屜施屝層展届層展層層屙層层層屓層層屡層層届展層屚層屚層層屜層层展層运層層屘屘屈屡層展展層屜層層屜層層層属層層施層層展層層層層層層層展層層層層", 57375), pos);
                        }
                        stack.Push(array);
                    }
                    stringBuilder.Length = 0;
                    node = array;
                    if (stack.Count > MaxDepth)
                    {
                        MaxDepth = stack.Count;
                    }
                    break;
                }
                case '}':
                {
                    if (stack.Count == 0)
                    {
                        throw new JsonParseException(wohvumdg.wwilrnpc("羏羍羅屁羳羅羰羰羰層屋屘屘層屘屝屔屜層", 62701), pos);
                    }
                    // The node is a wohvulsi when the last token was a name and colon, and pending
                    // unquoted text such as 5 in {"a":5} becomes its value.
                    wohvulsi property = node as wohvulsi;
                    if (stringBuilder.Length > 0)
                    {
                        if (property != null)
                        {
                            property.otnmbqhe = ParseValue(stringBuilder, quoted);
                        }
                        else
                        {
                            throw new JsonParseException(string.Format(wohvumdg.wwilrnpc("羏羍羅屁羳羅羶羰羰羲屋屘屘屘屚屙層展層層展層屛層屓層層層層屡層屚層届層層屔屙展層展展屙展層屜層层層屖層屜層层層层屖層層展層展層屚層屛層層層屡層屚層屝層層层屙層屜層屜層層層層層施層層層層屛層展層层層層層屜層層層層屙層展層屡層屜層", 58887), stringBuilder), pos);
                        }
                    }
                    else
                    {
                        if (property != null)
                        {
                            // A name whose value is still null here means nothing followed the
                            // colon, as in {"a":}, which throws.
                            if (property.otnmbqhe == null)
                            {
                                throw new JsonParseException(wohvumdg.wwilrnpc("羏羍羈屁羳羅羵羰羰羲屋屘屘屘屝層層屔屚層層屓層層届層層層屜層", 58221), pos);
                            }
                        }
                    }
                    // The popped entry must be a JsonObject, so a '}' that closes an open '['
                    // throws. The node becomes the closed object, not its parent; a following ','
                    // moves back to the enclosing container.
                    node = stack.Pop() as JsonObject;
                    if (node == null)
                    {
                        throw new JsonParseException(wohvumdg.wwilrnpc("羏羍羈屁羳羅羳羰羰羲屋屘屘屘屚屙屗屛屖屓層", 58815), pos);
                    }
                    stringBuilder.Length = 0;
                    break;
                }
                case ']':
                    // This error carries no position, so its Position reads 0.
                    if (stack.Count == 0)
                    {
                        throw new JsonParseException(wohvumdg.wwilrnpc("羏羍羈屁羳羅羳羰羰羲屋屘屘屘層層层層層屛層層屜層層屜層屟層層屝層展展層屛層展層屝層層施層層屘屔屘屘展層屘層層屡層層層層屛屡層展層屓層屘層層層層屡層屛層展層層屚層展層運層展層屝層", 62701));
                    }
                    // Pending unquoted text, such as 3 in [1,2,3], is added as the last element
                    // before the array closes.
                    if (node is wohvulsj)
                    {
                        if (stringBuilder.Length > 0)
                        {
                            node.Add(ParseValue(stringBuilder, quoted));
                        }
                    }
                    // After the pop the node becomes the enclosing container if one is open;
                    // otherwise it stays the closed array so Parse can return it.
                    node = stack.Pop();
                    if (stack.Count != 0)
                    {
                        node = stack.Peek();
                    }
                    stringBuilder.Length = 0;
                    break;
                // A name must be a non-empty quoted string, so {a:1} and {"":1} both throw. The
                // new entry starts with a null value and becomes the current node so the next
                // value lands in it.
                case ':':
                {
                    if (stringBuilder.Length == 0)
                    {
                        throw new JsonParseException(wohvumdg.wwilrnpc("羏羍羈屁羳羅羳羰羰羲屋屘屘屘屝層層屔屚層層屓層層届層層層屜層", 57375), pos);
                    }
                    if (!quoted)
                    {
                        throw new JsonParseException(string.Format(wohvumdg.wwilrnpc("羏羍羅屁羳羅羰羰羰層屋屘屘層屘屓屗屛層", 57460), stringBuilder), pos);
                    }
                    string value = stringBuilder.ToString();
                    stringBuilder.Length = 0;
                    wohvulsi property = new wohvulsi(value, null);
                    JsonObject parent = node as JsonObject;
                    if (!(node is JsonObject))
                    {
                        throw new JsonParseException(wohvumdg.wwilrnpc("羏羍羈屁羳羅羳羰羰羲屋屘屘屘屝層層屔屙層層展層層届層層層層屡層層施層展運層層屙層", 59347), pos);
                    }
                    parent.Add(property);
                    node = property;
                    break;
                }
                // ReadString returns the index of the closing quote and the pos++ at the loop's
                // end steps past it. The text goes to the node at once when its tmjudmeq or
                // otnmbqhf is set; otherwise it stays buffered, for example for a following ':'.
                // Unless tmjudmeq is set, the node moves back to the innermost open container.
                case '"':
                    quoted = true;
                    pos = ReadString(stringBuilder, pos, json);
                    if (node != null)
                    {
                        if (node.tmjudmeq || node.otnmbqhf)
                        {
                            node.Add(ParseValue(stringBuilder, quoted));
                            stringBuilder.Length = 0;
                        }
                        if (!node.tmjudmeq)
                        {
                            node = stack.Peek();
                        }
                    }
                    break;
                // Flushes pending unquoted text to a node whose sodvlwpv is false. Unless the
                // node's tmjudmeq is set, the node then returns to the innermost open container.
                case ',':
                {
                    bool inArray = false;
                    if (stringBuilder.Length > 0)
                    {
                        if (node != null && !node.sodvlwpv)
                        {
                            node.Add(ParseValue(stringBuilder, quoted));
                            stringBuilder.Length = 0;
                        }
                        else
                        {
                            throw new JsonParseException(wohvumdg.wwilrnpc("羏羍羅屁羳羅屰羰羰層層羲屛層屡層屘層属層展屙層", 60860), pos);
                        }
                    }
                    if (node.tmjudmeq)
                    {
                        inArray = true;
                    }
                    if (!inArray)
                    {
                        if (stack.Count == 0)
                        {
                            throw new JsonParseException(wohvumdg.wwilrnpc("羏羍羅屁羳羅屰羰羰層層羲屛層屡層屘層属層展屙層", 60860), pos);
                        }
                        node = stack.Peek();
                    }
                    break;
                }
                // Any other character, such as digits or the letters of true and null, gathers in
                // the buffer for ParseValue.
                default:
                    stringBuilder.Append(json[pos]);
                    quoted = false;
                    break;
                }
            }
            pos++;
        }
        // Unclosed containers at the end throw with the position equal to json.Length.
        if (stack.Count != 0)
        {
            throw new JsonParseException(wohvumdg.wwilrnpc("", 60153), pos);
        }
        return node;
    }

    /// <summary>
    /// Tries types in a fixed order, so the narrowest number type wins and anything unrecognised
    /// comes back as its raw text.
    /// </summary>
    private static object ParseValue(StringBuilder builder, bool quoted)
    {
        string text = builder.ToString();
        if (quoted)
        {
            return text;
        }
        // Worked cases: "42" gives int 42; "3000000000" exceeds int.MaxValue 2147483647 and gives
        // a long; "1e3" fails both integer parses and gives double 1000 under invariant culture;
        // "True" gives a bool because bool.TryParse ignores case; "abc" stays a string.
        if (int.TryParse(text, out var intValue))
        {
            return intValue;
        }
        if (long.TryParse(text, out var longValue))
        {
            return longValue;
        }
        if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var doubleValue))
        {
            return doubleValue;
        }
        if (bool.TryParse(text, out var boolValue))
        {
            return boolValue;
        }
        // Only the exact lowercase text null yields a null value.
        if (text == "null")
        {
            return null;
        }
        return text;
    }

    /// <summary>
    /// start is the index of the opening quote. Decoded characters are appended to the builder, and
    /// the closing quote's index is returned.
    /// </summary>
    private static int ReadString(StringBuilder builder, int start, string json)
    {
        int pos = start + 1;
        while (pos < json.Length)
        {
            char ch = json[pos];
            if (ch == '\\')
            {
                ch = json[++pos];
                switch (ch)
                {
                case '"':
                case '/':
                case '\\':
                    builder.Append(ch);
                    break;
                case 'b':
                    builder.Append('\b');
                    break;
                case 'f':
                    builder.Append('\f');
                    break;
                case 'n':
                    builder.Append('\n');
                    break;
                case 'r':
                    builder.Append('\r');
                    break;
                case 't':
                    builder.Append('\t');
                    break;
                case 'u':
                {
                    string hex = json.Substring(pos + 1, 4);
                    builder.Append((char)int.Parse(hex, NumberStyles.AllowHexSpecifier));
                    pos += 4;
                    break;
                }
                // An unknown escape keeps both characters, so \q stays as \q.
                default:
                    builder.Append('\\');
                    builder.Append(ch);
                    break;
                }
                pos++;
            }
            else
            {
                if (ch == '"')
                {
                    return pos;
                }
                builder.Append(ch);
                pos++;
            }
        }
        // Reached when input ends before a closing quote; the position is then json.Length.
        throw new JsonParseException(wohvumdg.wwilrnpc("羏羍羅屁羳羅羭羰羰羲屋屘屘屘屙屘層属層展層層展層屙層施層層層層層展層層層層", 61252), pos);
    }
}
