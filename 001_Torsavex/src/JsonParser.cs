/*
 * Parses a string into yujlvfux nodes in a single left-to-right pass. It tracks three pieces of
 * state: value, the node currently being filled; objStack, the open containers; and buffer, the
 * pending characters. Braces and brackets push and pop containers. ':' turns a quoted buffer into
 * a new yujlvfuy added to the current JsonObject, and closers and ',' flush the buffer through
 * ParseValue. Quoted text is read by ReadString, and whitespace outside quotes is dropped, so
 * unquoted "tr ue" reaches ParseValue as "true".
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Text;

internal sealed class JsonParser
{
    #region Private variables
    /// <summary>
    /// A high-water mark of stack depth. Parse only ever raises it and never resets or enforces it,
    /// so it accumulates across calls unless the setter clears it. For example, "[[1]]" gives 2.
    /// </summary>
    int maxDepth;

    #endregion

    #region Constructor
    public JsonParser()
    {
    }
    #endregion

    #region Properties
    public int MaxDepth
    {
        get { return maxDepth; }
        set { maxDepth = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns value as it stands at the end. After a balanced top-level '{' or '[', that is the
    /// root popped by its closer. Input with no brackets at all, such as "123", returns null.
    /// </summary>
    public yujlvfux Parse(string input)
    {
        bool isQuote = false;
        Stack<yujlvfux> objStack = new Stack<yujlvfux>();
        yujlvfux value = null;
        int pos = 0;
        StringBuilder buffer = new StringBuilder();

        while (pos < input.Length)
        {
            char token = input[pos];

            if (char.IsWhiteSpace(token))
            {
                pos++;
                continue;
            }

            switch (token)
            {
                case '{':
                    // The new object is pushed before the wlwsxmrz check, so a throw leaves it on
                    // the stack. Otherwise it is attached to the current value, or becomes the
                    // root when value is null.
                    JsonObject objIn = new JsonObject();

                    // check for root object adding.
                    objStack.Push(objIn);

                    if (value != null)
                    {
                        if (value.wlwsxmrz)
                            throw new JsonParseException("rgdhvhylch", pos);
                        value.Add(objIn);
                    }

                    buffer.Length = 0;
                    value = objIn;

                    if (objStack.Count > maxDepth)
                        maxDepth = objStack.Count;

                    break;

                // Flushes any pending scalar into the open property's xdfmncnu. With an empty
                // buffer, an open property whose xdfmncnu is still null raises an exception, as in
                // {"a":}.
                case '}':
                    if (objStack.Count == 0)
                        throw new JsonParseException("iovcuzvnok", pos);

                    yujlvfuy propertyValue = value as yujlvfuy;
                    if (buffer.Length > 0)
                    {
                        if (propertyValue != null)
                            propertyValue.xdfmncnu = ParseValue(buffer, isQuote);
                        else
                            throw new JsonParseException(string.Format(WxCWKUwsRY.GYrdEPqx("fXESCIbTphwr9l5+4xItdhX+RM30KEtxX0rhPcRBklU4j1+bS143qla3Am9ej7h3", "tg1Hmlz21X8="), buffer), pos);
                    }
                    else
                    {
                        if (propertyValue != null)
                        {
                            if (propertyValue.xdfmncnu == null)
                                throw new JsonParseException(WxCWKUwsRY.GYrdEPqx("ORKEVccKk6WUvLieXU4c53lxFAChqaaIYSwEX8mX00c=", "Z3z7FaSR4RU="), pos);
                        }
                    }
                    // Sets value to the popped object itself, not to the new stack top as ']'
                    // does.
                    value = objStack.Pop() as JsonObject;
                    if (value == null)
                        throw new JsonParseException("rgdhvhylch", pos);
                    buffer.Length = 0;
                    break;

                // An array is pushed only when it can be attached to the current value or becomes
                // the root on an empty stack. Otherwise the parse fails.
                case '[':
                    yujlvfuz objArr = new yujlvfuz();

                    if (value != null)
                    {
                        value.Add(objArr);
                        objStack.Push(objArr);
                    }
                    else if (objStack.Count == 0)
                    {
                        objStack.Push(objArr);
                    }
                    else
                        throw new JsonParseException(WxCWKUwsRY.GYrdEPqx("C5lrtQg1ltaIa8ZIuSpTbDQQSmsuuOKeQqjrwzQR+jv8g9EsMi7ikhQLxa4ZK45Y", "rQi3wEBLN3Q="), pos);

                    buffer.Length = 0;
                    value = objArr;

                    if (objStack.Count > maxDepth)
                        maxDepth = objStack.Count;

                    break;

                // This exception carries no position, so Position reads 0.
                case ']':
                    if (objStack.Count == 0)
                        throw new JsonParseException("iovcuzvnok");

                    if (value is yujlvfuz)
                    {
                        if (buffer.Length > 0)
                            value.Add(ParseValue(buffer, isQuote));
                    }

                    // Moves back to the enclosing container when one is still open. Otherwise the
                    // popped root stays as value.
                    value = objStack.Pop();
                    if (objStack.Count != 0)
                        value = objStack.Peek();

                    buffer.Length = 0;
                    break;

                // Keys must come straight from ReadString: isQuote is true only while no other
                // character has followed the closing quote. For example, {a:1} fails here because
                // buffer holds "a" with isQuote false.
                case ':':
                    if (buffer.Length == 0)
                        throw new JsonParseException(WxCWKUwsRY.GYrdEPqx("C5lrtQg1ltaIa8ZIuSpTbDQQSmsuuOKeQqjrwzQR+jv8g9EsMi7ikhQLxa4ZK45Y", "rQi3wEBLN3Q="), pos);
                    else if (!isQuote)
                        throw new JsonParseException(string.Format(WxCWKUwsRY.GYrdEPqx("4nnYBg/ZbbFMP3+dQ2X8sanSNe8sWE03erwYsoZbl4doBf5ijuaMAr2s1J5GPTwa", "SL7Deek1yQI="), buffer), pos);

                    string key = buffer.ToString();
                    buffer.Length = 0;
                    yujlvfuy objProperty = new yujlvfuy(key, null);
                    JsonObject objObject = value as JsonObject;
                    if (!(value is JsonObject))
                        throw new JsonParseException("rgdhvhylbe", pos);
                    objObject.Add(objProperty);
                    value = objProperty;
                    break;

                // ReadString returns the index of the closing quote, and the pos++ at the end of
                // the loop then steps past it. Whether the string is added at once or left in
                // buffer as a key depends on the current value's jbjbvjgn and xdfmncnv flags.
                case '\"':
                    isQuote = true;
                    pos = ReadString(buffer, pos, input);
                    if (value != null)
                    {
                        if (!value.jbjbvjgn || value.xdfmncnv)
                        {
                            value.Add(ParseValue(buffer, isQuote));
                            buffer.Length = 0;
                        }

                        if (value.jbjbvjgn)
                            value = (yujlvfux)objStack.Peek();
                    }
                    break;

                // Any buffered scalar is added to the current value. When that value's jbjbvjgn is
                // set, parsing moves back up to the container on top of the stack.
                case ',':
                    bool returnToParent = false;
                    if (buffer.Length > 0)
                    {
                        if (value == null || value.wlwsxmrz)
                            throw new JsonParseException(WxCWKUwsRY.GYrdEPqx("qIJegkTi/XhTwJVd8nMOI2lpaHaY+C8WleFbdqpf/35mPu26G/AjfMKnmKOePG1k", "k+Bb+N9EnFQ="), pos);

                        value.Add(ParseValue(buffer, isQuote));
                        buffer.Length = 0;
                    }

                    if (value.jbjbvjgn)
                        returnToParent = true;

                    if (returnToParent)
                    {
                        if (objStack.Count == 0)
                            throw new JsonParseException(WxCWKUwsRY.GYrdEPqx("qIJegkTi/XhTwJVd8nMOI2lpaHaY+C8WleFbdqpf/35mPu26G/AjfMKnmKOePG1k", "k+Bb+N9EnFQ="), pos);

                        value = (yujlvfux)objStack.Peek();
                    }

                    break;

                default:
                    buffer.Append(token);
                    // Any unquoted character clears isQuote, so the buffer is then treated as an
                    // unquoted scalar.
                    isQuote = false;
                    break;
            }

            pos++;
        }

        // An unclosed container raises an exception whose position equals input.Length.
        if (objStack.Count != 0)
            throw new JsonParseException("uhcgnjqebj", pos);

        return value;
    }


    /// <summary>
    /// Quoted text is always returned as a string, so "1" in quotes stays a string. Unquoted text
    /// is tried in a fixed order: int, long, invariant-culture double, bool, the exact word null,
    /// and finally the raw string. For example, 42 gives int, 3000000000 gives long, 1.5e3 gives
    /// 1500.0, True gives true through case-insensitive bool parsing, and abc gives "abc".
    /// </summary>
    private static object ParseValue(StringBuilder buffer, bool isQuote)
    {
        string s = buffer.ToString();
        if (isQuote)
            return s;
        else
        {
            int n;
            if (int.TryParse(s, out n))
                return n;

            long l;
            if (long.TryParse(s, out l))
                return l;

            double d;
            if (double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d))
                return d;

            bool bools;
            if (bool.TryParse(s, out bools))
                return bools;

            if (s == "null")
                return null;

            return s;
        }
    }

    /// <summary>
    /// Starts just after the opening quote and appends to buffer without clearing it first.
    /// </summary>
    private static int ReadString(StringBuilder buffer, int pos, string input)
    {
        pos = pos + 1;

        while (pos < input.Length)
        {
            char token = input[pos];

            // Handle Escaped Characters.
            if (token == '\\')
            {
                // A backslash as the last character of the input makes this index fall past the
                // end, and the indexer throws.
                token = input[++pos];
                switch (token)
                {
                    case '"':
                    case '/':
                    case '\\':
                        buffer.Append(token);
                        break;

                    case 'b':
                        buffer.Append('\b');
                        break;

                    case 'f':
                        buffer.Append('\f');
                        break;

                    case 'n':
                        buffer.Append('\n');
                        break;

                    case 'r':
                        buffer.Append('\r');
                        break;

                    case 't':
                        buffer.Append('\t');
                        break;

                    case 'u':
                        string hex = input.Substring(pos + 1, 4);
                        buffer.Append((char)int.Parse(hex, NumberStyles.AllowHexSpecifier));
                        pos += 4;
                        break;

                    default:
                        // An unknown escape keeps both characters, so \q stays as \q.
                        buffer.Append('\\');
                        buffer.Append(token);
                        break;
                }
                pos++;
                continue;
            }

            // The quote has ended due to a non-escaped quote char.
            if (token == '\"')
            {
                return pos;
            }

            buffer.Append(token);
            pos++;
        }

        // Reached when no closing quote is found; pos then equals input.Length.
        throw new JsonParseException("uywwohgisx", pos);
    }

    #endregion
}
