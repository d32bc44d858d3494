/*
 * Turns JSON text into a tree of JsonObject, JsonArray and JsonProperty nodes in one left-to-right
 * pass over the characters. Parse keeps a stack of open containers and a current node that
 * receives the next value. A shared buffer holds either a quoted string filled by ReadString or
 * the characters of an unquoted literal. ConvertValue turns that buffer into a string, number,
 * bool or null when a delimiter closes it. Failures are raised as JsonParseException.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace HardwareId
{
    internal sealed class JsonParser
    {
        /// <summary>
        /// Parse only ever raises this value. Across several calls it keeps the largest depth seen
        /// unless a caller resets it through the setter.
        /// </summary>
        private int maxDepth;

        public int MaxDepth
        {
            get
            {
                return this.maxDepth;
            }
            set
            {
                this.maxDepth = value;
            }
        }

        /// <summary>
        /// Returns the root node, or null for empty or whitespace-only text. For {"a":1}, '{'
        /// pushes an object and the quoted name waits in the buffer. ':' then adds property a and
        /// makes it current, '1' is buffered, and '}' stores int 1 as the property's Value. Finally
        /// it pops the object, which becomes the result.
        /// </summary>
        public JsonNode Parse(string text)
        {
            // True while the buffer holds a string read by ReadString. Any unquoted character
            // resets it, but whitespace does not, so ConvertValue can tell text from literals.
            bool quoted = false;
            Stack<JsonNode> stack = new Stack<JsonNode>();
            StringBuilder buffer = new StringBuilder();
            int position = 0;
            // The node that receives the next value: an array, a property waiting for its value,
            // or an object waiting for a name.
            JsonNode current = null;

            while (position < text.Length)
            {
                char c = text[position];
                // Whitespace is skipped everywhere outside quoted strings. This includes
                // whitespace between characters of an unquoted literal, so those characters end up
                // joined in the buffer.
                if (char.IsWhiteSpace(c))
                {
                    position++;
                    continue;
                }

                switch (c)
                {
                    case '{':
                        {
                            JsonObject jsonObject = new JsonObject();
                            stack.Push(jsonObject);
                            // An object cannot sit directly inside another object without a
                            // property name, so the current node has to be an array or a property.
                            if (current != null)
                            {
                                if (current.IsObject)
                                {
                                    throw new JsonParseException(EncodedStrings.Get("", 58304), position);
                                }
                                current.Add(jsonObject);
                            }
                            buffer.Length = 0;
                            current = jsonObject;
                            // Depth is the stack size right after the push; for {"a":[1]} it
                            // reaches 2.
                            if (stack.Count > this.MaxDepth)
                            {
                                this.MaxDepth = stack.Count;
                            }
                            break;
                        }
                    case '[':
                        {
                            JsonArray jsonArray = new JsonArray();
                            // A root array is pushed with no parent. Otherwise an array may only
                            // open while some node is current.
                            if (current != null)
                            {
                                current.Add(jsonArray);
                                stack.Push(jsonArray);
                            }
                            else if (stack.Count == 0)
                            {
                                stack.Push(jsonArray);
                            }
                            else
                            {
                                throw new JsonParseException(EncodedStrings.Get("", 61761), position);
                            }
                            buffer.Length = 0;
                            current = jsonArray;
                            if (stack.Count > this.MaxDepth)
                            {
                                this.MaxDepth = stack.Count;
                            }
                            break;
                        }
                    case '}':
                        {
                            if (stack.Count == 0)
                            {
                                throw new JsonParseException(EncodedStrings.Get("", 61463), position);
                            }
                            JsonProperty property = current as JsonProperty;
                            // A pending unquoted literal becomes the last property's value, as
                            // with the 1 in {"a":1}. A quoted value was already stored when its
                            // string closed, which leaves the buffer empty.
                            if (buffer.Length > 0)
                            {
                                if (property != null)
                                {
                                    property.Value = ConvertValue(buffer, quoted);
                                }
                                else
                                {
                                    throw new JsonParseException(string.Format(EncodedStrings.Get("", 58515), buffer), position);
                                }
                            }
                            else if (property != null && property.Value == null)
                            {
                                throw new JsonParseException(EncodedStrings.Get("", 60448), position);
                            }
                            // The popped object itself becomes current, not its parent. A
                            // following ',' moves current back to the stack top.
                            current = stack.Pop() as JsonObject;
                            if (current == null)
                            {
                                throw new JsonParseException(EncodedStrings.Get("", 58304), position);
                            }
                            buffer.Length = 0;
                            break;
                        }
                    case ']':
                        if (stack.Count == 0)
                        {
                            throw new JsonParseException(EncodedStrings.Get("", 61463));
                        }
                        // Only an array takes a pending literal here, as with the 2 in [1,2].
                        if (current is JsonArray)
                        {
                            if (buffer.Length > 0)
                            {
                                current.Add(ConvertValue(buffer, quoted));
                            }
                        }
                        // After popping, current returns to the enclosing container. If the popped
                        // array was the root, it stays current so that it is returned.
                        current = stack.Pop();
                        if (stack.Count != 0)
                        {
                            current = stack.Peek();
                        }
                        buffer.Length = 0;
                        break;
                    case ':':
                        {
                            // A name needs both a non-empty buffer and a quoted token, so {a:1}
                            // fails at the second check.
                            if (buffer.Length == 0)
                            {
                                throw new JsonParseException(EncodedStrings.Get("", 61761), position);
                            }
                            if (!quoted)
                            {
                                throw new JsonParseException(string.Format(EncodedStrings.Get("", 62623), buffer), position);
                            }
                            string name = buffer.ToString();
                            buffer.Length = 0;
                            JsonProperty property = new JsonProperty(name, null);
                            // Names are only valid directly inside an object. Current is normally
                            // that object here, because reading a quoted name moves current back
                            // to the stack top.
                            JsonObject owner = current as JsonObject;
                            if (owner == null)
                            {
                                throw new JsonParseException(EncodedStrings.Get("", 62717), position);
                            }
                            owner.Add(property);
                            current = property;
                            break;
                        }
                    case '"':
                        quoted = true;
                        // ReadString returns the index of the closing quote, and the position++ at
                        // the end of the loop steps past it.
                        position = ReadString(buffer, position, text);
                        if (current != null)
                        {
                            // Inside an array or a property, the string is a value and is added at
                            // once. Otherwise it is a property name and stays in the buffer until
                            // ':'.
                            if (current.IsArray || current.IsProperty)
                            {
                                current.Add(ConvertValue(buffer, quoted));
                                buffer.Length = 0;
                            }
                            // After a property's value or a name, current goes back to the
                            // container on top of the stack. An array stays current for its next
                            // element.
                            if (!current.IsArray)
                            {
                                current = stack.Peek();
                            }
                        }
                        break;
                    case ',':
                        // A pending unquoted literal is added to the current property or array.
                        // Directly inside an object it has no name to attach to, so it is
                        // rejected.
                        if (buffer.Length > 0)
                        {
                            if (current == null || current.IsObject)
                            {
                                throw new JsonParseException(EncodedStrings.Get("", 62515), position);
                            }
                            current.Add(ConvertValue(buffer, quoted));
                            buffer.Length = 0;
                        }
                        // After a property's value or a closed nested object, current returns to
                        // the stack top, so the next name or element lands there.
                        if (!current.IsArray)
                        {
                            if (stack.Count == 0)
                            {
                                throw new JsonParseException(EncodedStrings.Get("", 62515), position);
                            }
                            current = stack.Peek();
                        }
                        break;
                    default:
                        buffer.Append(text[position]);
                        // Any unquoted character marks the buffer as a literal, so a later ':'
                        // rejects it as a name.
                        quoted = false;
                        break;
                }
                position++;
            }

            // A container still open at the end means a closing bracket is missing.
            if (stack.Count != 0)
            {
                throw new JsonParseException(EncodedStrings.Get("", 62971), position);
            }
            return current;
        }

        /// <summary>
        /// Tries the literal forms in a fixed order: int, then long, then double in invariant
        /// culture, then bool, then the word null, and finally keeps the raw text. So "42" becomes
        /// an int, "3000000000" overflows int and becomes a long, "1.5" becomes a double, and "abc"
        /// stays a string. The int and long attempts use the current culture.
        /// </summary>
        private static object ConvertValue(StringBuilder buffer, bool quoted)
        {
            string text = buffer.ToString();
            if (quoted)
            {
                return text;
            }
            int result;
            if (int.TryParse(text, out result))
            {
                return result;
            }
            long result2;
            if (long.TryParse(text, out result2))
            {
                return result2;
            }
            double result3;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result3))
            {
                return result3;
            }
            bool result4;
            // bool.TryParse ignores case, so True and FALSE are accepted as well.
            if (bool.TryParse(text, out result4))
            {
                return result4;
            }
            if (text == "null")
            {
                return null;
            }
            return text;
        }

        /// <summary>
        /// Appends the string content that follows the opening quote at start, decoding escapes,
        /// and returns the index of the closing quote. For "a\"b" it appends a"b. Existing buffer
        /// contents are kept, not cleared.
        /// </summary>
        private static int ReadString(StringBuilder buffer, int start, string text)
        {
            int num = start + 1;
            while (num < text.Length)
            {
                char c = text[num];
                if (c == '\\')
                {
                    c = text[++num];
                    switch (c)
                    {
                        case '/':
                        case '\\':
                        case '"':
                            buffer.Append(c);
                            break;
                        case 'b':
                            buffer.Append('\b');
                            break;
                        case 'r':
                            buffer.Append('\r');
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
                        case 'u':
                            string s = text.Substring(num + 1, 4);
                            buffer.Append((char)int.Parse(s, NumberStyles.AllowHexSpecifier));
                            num += 4;
                            break;
                        // An unknown escape keeps both the backslash and the character after it.
                        default:
                            buffer.Append('\\');
                            buffer.Append(c);
                            break;
                    }
                }
                else
                {
                    if (c == '"')
                    {
                        return num;
                    }
                    buffer.Append(c);
                }
                num++;
            }
            // Reaching the end with no closing quote reports the text length as the position.
            throw new JsonParseException(EncodedStrings.Get("", 60175), num);
        }
    }
}
