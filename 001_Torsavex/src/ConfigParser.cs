/*
 * Turns a JSON-like text into a tree of JsonNode objects in a single pass over its characters,
 * with no separate tokenizer. Parse keeps a stack of open containers and a `current` node that
 * receives the next value. Unquoted characters build up in a shared buffer until a delimiter hands
 * them to ConvertValue. Quoted strings are read whole by ReadQuotedString, and every syntax error
 * throws ErrorCodeException carrying the character position.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

sealed class ConfigParser
{
    /// <summary>
    /// Holds the largest stack depth any Parse call has reached; Parse only ever raises it and
    /// never resets it, so the value carries over between calls.
    /// </summary>
    int nestingDepth;

    public ConfigParser()
    {
    }

    public int NestingDepth
    {
        get { return nestingDepth; }
        set { nestingDepth = value; }
    }

    /// <summary>
    /// For {"a":"b"} the node goes from the collection to the "a" property, then back to the
    /// collection once "b" is stored, and Parse returns that collection. Whitespace is skipped
    /// before any character is looked at, so unquoted "a b" is read as "ab".
    /// </summary>
    public JsonNode Parse(string text)
    {
        JsonNode current = null;
        Stack<JsonNode> stack = new Stack<JsonNode>();
        StringBuilder buffer = new StringBuilder();
        bool quoted = false;
        int i = 0;
        while (i < text.Length)
        {
            char c = text[i];
            if (char.IsWhiteSpace(c))
            {
                i++;
                continue;
            }

            switch (c)
            {
                case '{':
                    // A new object is pushed before it is linked to its parent, so the matching
                    // '}' finds it on top of the stack.
                    PropertyCollection collection = new PropertyCollection();
                    stack.Push(collection);
                    if (current != null)
                    {
                        if (current.IsObject)
                            throw new ErrorCodeException(@"If an array container was
specified, property name cannot be specified on restriction.", i);

                        current.Add(collection);
                    }
                    // Drops any unquoted text typed before the brace.
                    buffer.Length = 0;
                    current = collection;
                    // The stack count right after a push is the current nesting; for "[{" it
                    // reaches 2.
                    if (stack.Count > NestingDepth)
                        NestingDepth = stack.Count;
                    break;
                case '[':
                    JsonArray array = new JsonArray();
                    if (current != null)
                    {
                        current.Add(array);
                        // As with '{', the new array is pushed, so a ',' after a member object
                        // returns to the array; the matching ']' leaves the enclosing container current.
                        stack.Push(array);
                    }
                    else
                    {
                        // An array can stand with no current node only as the very first
                        // container.
                        if (stack.Count == 0)
                            stack.Push(array);
                        else
                            throw new ErrorCodeException(@"The top container has been
specified. There can be only one top container in the usage restriction
expression.", i);
                    }

                    buffer.Length = 0;
                    current = array;
                    if (stack.Count > NestingDepth)
                        NestingDepth = stack.Count;
                    break;
                case '}':
                    if (stack.Count == 0)
                        throw new ErrorCodeException(@"Left bracket mismatch.", i);

                    // When the closing brace ends a property such as "x":5, the pending unquoted
                    // text 5 becomes that property's value. A property that has neither pending
                    // text nor a value is rejected.
                    JsonProperty valueProperty = current
                        as JsonProperty;

                    if (buffer.Length > 0)
                        if (valueProperty != null)
                            valueProperty.Value = ConvertValue(buffer, quoted);
                        else
                            throw new ErrorCodeException(string.Format(
@"Index value {0} specified outside of an array.", buffer), i);
                    else
                        if (valueProperty != null)
                            if (valueProperty.Value == null)
                                throw new ErrorCodeException(@"No index value was specified within array brackets.", i);

                    // The popped node must be an object; `current` then becomes that just-closed
                    // object itself.
                    current = stack.Pop() as PropertyCollection;
                    if (current == null)
                        throw new ErrorCodeException(@"Left bracket mismatch.", i);

                    buffer.Length = 0;
                    break;
                case ']':
                    if (stack.Count == 0)
                        throw new ErrorCodeException(@"Left brace mismatch.");

                    // The last unquoted member has no ',' after it, so the closing ']' is the only
                    // place it gets stored.
                    if ((current is JsonArray) && (buffer.Length > 0))
                        current.Add(ConvertValue(buffer, quoted));

                    // Once the stack is empty, `current` stays on the array that was just popped,
                    // which is the top container that Parse returns.
                    current = stack.Pop();
                    if (stack.Count != 0)
                        current = stack.Peek();
                    buffer.Length = 0;
                    break;
                case ':':
                    if (buffer.Length == 0)
                        throw new ErrorCodeException(@"No property name was specified.", i);

                    // A property name must be quoted; bare text ahead of a colon is rejected.
                    if (!quoted)
                        throw new ErrorCodeException(string.Format(
@"'{0}' cannot precede colon in strict mode", buffer), i);

                    // The name is taken only after the quoted check, so property names are always
                    // strings and never converted values.
                    string propertyName = buffer.ToString();
                    buffer.Length = 0;
                    JsonProperty property = new JsonProperty(propertyName, null);
                    if (!(current is PropertyCollection))
                        throw new ErrorCodeException(@"Colon is allowed only after
a container specified as either a top container, property container, or
array.", i);
                    else
                        ((PropertyCollection)current).Add(property);

                    // The property becomes current, so the value that follows is added to it and
                    // not to the object.
                    current = property;
                    break;
                case '"':
                    quoted = true;
                    // The returned index points at the closing quote, and the i++ at the end of
                    // the loop steps past it.
                    i = ReadQuotedString(buffer, i, text);
                    if (current != null)
                    {
                        // Inside an array or after a colon the string is stored as a value at
                        // once. Ahead of a colon it stays in the buffer as the property name.
                        if (current.IsArray || current.IsProperty)
                        {
                            current.Add(ConvertValue(buffer, quoted));
                            buffer.Length = 0;
                        }

                        // After a property value, or after a name, this steps back to the
                        // innermost open container.
                        if (!current.IsArray)
                            current = stack.Peek();
                    }

                    break;
                case ',':
                    bool returnToContainer = false;
                    if (buffer.Length > 0)
                    {
                        if ((current == null) || current.IsObject)
                            throw new ErrorCodeException(@"If an array container has
been specified, comma is only allowed as a delimiter between array members.", i);

                        current.Add(ConvertValue(buffer, quoted));
                        buffer.Length = 0;
                    }

                    // After a property's value the comma returns to the enclosing object, so the
                    // next name is added there; inside an array `current` stays on the array.
                    if (!current.IsArray)
                        returnToContainer = true;

                    if (returnToContainer)
                        if (stack.Count == 0)
                            throw new ErrorCodeException(@"Right brace cannot immediately
follow a comma.", i);
                        else
                            current = stack.Peek();

                    break;
                default:
                    // The quoted flag is cleared here, so text that follows a string makes the
                    // whole token unquoted.
                    buffer.Append(text[i]);
                    quoted = false;
                    break;
            }

            i++;
        }

        // Any container still open means a closing bracket or brace is missing.
        if (stack.Count > 0)
            throw new ErrorCodeException(@"Right brace mismatch.", i);

        return current;
    }

    /// <summary>
    /// Unquoted text is tried as the narrowest type first: "42" gives an int, "5000000000" a long,
    /// "1.5" a double, "true" a bool, "null" null, and anything else stays a string.
    /// </summary>
    private static object ConvertValue(StringBuilder buffer, bool quoted)
    {
        string value = buffer.ToString();
        if (quoted)
            return value;

        int intValue;
        if (int.TryParse(value, out intValue))
            return intValue;

        long longValue;
        if (long.TryParse(value, out longValue))
            return longValue;

        double doubleValue;
        // The invariant culture fixes '.' as the decimal point; bool.TryParse then accepts any
        // casing, such as "TRUE", while "null" must be lowercase.
        if (double.TryParse(value,
            System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands,
            System.Globalization.CultureInfo.InvariantCulture, out doubleValue))
            return doubleValue;

        bool boolValue;
        if (bool.TryParse(value, out boolValue))
            return boolValue;

        if (value == "null")
            return null;

        return value;
    }

    /// <summary>
    /// Starts just after the opening quote at `start` and appends the decoded characters to
    /// whatever the buffer already holds.
    /// </summary>
    private static int ReadQuotedString(StringBuilder buffer, int start, string text)
    {
        int i;
        for (i = start + 1; i < text.Length; i++)
        {
            char c = text[i];
            switch (c)
            {
                case '"':
                    return i;
                case '\\':
                    ++i;
                    string hex;
                    switch (text[i])
                    {
                        case 'b':
                            buffer.Append('\b');
                            break;
                        case 'f':
                            buffer.Append('\f');
                            break;
                        case 'n':
                            buffer.Append('\n');
                            break;
                        case 't':
                            buffer.Append('\t');
                            break;
                        case 'r':
                            buffer.Append('\r');
                            break;
                        case 'u':
                            hex = text.Substring(i + 1, 4);
                            i += 4;
                            buffer.Append((char)int.Parse(hex,
                                System.Globalization.NumberStyles.AllowHexSpecifier));
                            break;

                        case '"':
                        case '/':
                        case '\\':
                            buffer.Append(text[i]);
                            break;
                        // An escape not listed here is kept as written, backslash included, so
                        // "\q" stays two characters.
                        default:
                            buffer.Append('\\');
                            buffer.Append(text[i]);
                            break;
                    }

                    break;
                default:
                    buffer.Append(c);
                    break;
            }
        }

        // Reaching the end of the text without a closing quote throws, with the position set at
        // the end of the text.
        throw new ErrorCodeException(@"Closing quote in string is missing.", i);
    }
}
