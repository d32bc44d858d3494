/*
 * Turns JSON text into a tree of ktxxmqtv nodes in a single pass over the characters, with no
 * separate tokenizer. A stack holds the open containers, current points at the node that receives
 * the next value, and buffer accumulates the pending key or bare token until a delimiter decides
 * what it is. ReadString copies quoted strings into buffer with their escapes resolved, and
 * ParseValue assigns a type to bare tokens. Malformed input raises JsonParseException carrying the
 * position where the problem was noticed.
 */
using System;

internal sealed class JsonParser {

    /// <summary>
    /// Only ever raised to the largest stack size reached, so on a reused instance it holds the
    /// deepest nesting across all Parse calls.
    /// </summary>
    private int maxDepth;

    public JsonParser() {
        
    }

    public int MaxDepth { get { return maxDepth; } set { maxDepth = value; } }

    public ktxxmqtv Parse(string json) {
        ktxxmqtv current = null;
        // True when buffer was last filled by a quoted string. ':' requires it to accept a key,
        // and ParseValue uses it to keep "123" as text.
        bool isString = false;
        System.Collections.Generic.Stack<ktxxmqtv> stack = new System.Collections.Generic.Stack<ktxxmqtv>();
        System.Text.StringBuilder buffer = new System.Text.StringBuilder();
        int pos = 0;
        char c;

        while (pos < json.Length) {
            c = json[pos];
            // Whitespace is dropped before the switch, even between the characters of a bare
            // token, so 1 2 outside quotes buffers as 12.
            if (char.IsWhiteSpace(c)) {
                pos++;
                continue;
            }

            switch (c) {
                case '{':
                    JsonObject obj = new JsonObject();
                    stack.Push(obj);

                    // A nested object is attached to current before it replaces current; a
                    // top-level object has no parent and is only pushed.
                    if (current != null) {
                        if (current.vlnxmroe) {
                            throw new JsonParseException(ktxxmrfd.yrebargx("\x70\xbe\x1b\x0a\xce\xad\x14\x38\xf1\x79\xdc\x2c\x15\xf8\x28\x61\x9b\x9c\x15\x07\xbf\xb2", 59910), pos);
                        }

                        current.Add(obj);
                    }

                    buffer.Length = 0;
                    current = obj;

                    if (stack.Count > this.MaxDepth) {
                        this.MaxDepth = stack.Count;
                    }

                    break;
                case '[':
                    ktxxmqtx array = new ktxxmqtx();
                    // A nested ktxxmqtx is attached to current and pushed, and a top-level one is
                    // only pushed. A '[' that arrives while open containers exist but current is
                    // null is rejected.
                    if (current != null) {
                        current.Add(array);
                        stack.Push(array);
                    } else if (stack.Count == 0) {
                        stack.Push(array);
                    } else {
                        throw new JsonParseException(ktxxmrfd.yrebargx("\xa5\x6f\x3a\x3d\x01\x73\x0c\x08\x69\x20\x05\x28\x42\x59\x35\x0e\x34\x64\x69\x30\x2b\x0f\x33\xc9\x81\x6f\x34\x2f\x19\x0a\x27\x6c\x31\x0c\x1f\x1e\x41\x40\x1d\x25\x03\x13\xe4\xea\x47\x51", 60800), pos);
                    }

                    buffer.Length = 0;
                    current = array;

                    if (stack.Count > this.MaxDepth) {
                        this.MaxDepth = stack.Count;
                    }

                    break;
                case '}':
                    if (stack.Count == 0 ){
                        throw new JsonParseException(ktxxmrfd.yrebargx("\xb7\xd3\x8d\x99\xb8\x6d\x6f\xb7\xc5\x7d\x74\xd1\x7f\x7b\x67\xa1\xe9\x9f\x9d\xab\xa1\x08\x20\xb8", 62971), pos);
                    }

                    // A pending token here is the value of the last pair. For {"a":1}, ':' made a
                    // pair named a current and the digit sits in buffer, so this stores int 1 on
                    // it. A pair still holding null with nothing buffered means a key was given no
                    // value.
                    ktxxmqtw pair = current as ktxxmqtw;
                    if (buffer.Length > 0) {
                        if (pair != null) {
                            pair.wvsgipnt = ParseValue(buffer, isString);
                        } else {
                            throw new JsonParseException(string.Format(ktxxmrfd.yrebargx("\xe1\x8d\xf6\xe5\x89\x8d\xfa\xfb\xd3\x9c\xe6\xe2\xfa\x8c\x8b\x85\xec\x8c\x80\xe9\xf1\xc4\x88\xaf\xdd\x94\xc6\xe0\x91\x80\xe9\xc3\xc2\xf3\xdf\x8e\xeb\x94\x8d\xda\x9c\xe8\xcf\x97\xfc\xc1\xc0\x95\xdc\xfa\xc2\x92\x84\xef\xcc\x8d\xf4\xcf", 63135), buffer), pos);
                        }
                    } else {
                        if (pair != null) {
                            if (pair.wvsgipnt == null) {
                                throw new JsonParseException(ktxxmrfd.yrebargx("\x7a\xbe\xdf\xb5\xd3\xdf\x87\x4c\x1f\x21\x31\xa1\xfc\xc1\xf1\x88\x1e\x53\x35\x48\x49\x33\xad\x01\x33\x26\x34\xac", 61510), pos);
                            }
                        }
                    }

                    buffer.Length = 0;
                    // The popped container must be a JsonObject, so a '}' that closes a ktxxmqtx
                    // fails. Current becomes the object just closed.
                    current = stack.Pop() as JsonObject;

                    if (current == null) {
                        throw new JsonParseException(ktxxmrfd.yrebargx("\x70\xbe\x1b\x0a\xce\xad\x14\x38\xf1\x79\xdc\x2c\x15\xf8\x28\x61\x9b\x9c\x15\x07\xbf\xb2", 59910), pos);
                    }

                    break;
                case ']':
                    if (stack.Count == 0) {
                        throw new JsonParseException(ktxxmrfd.yrebargx("\xb7\xd3\x8d\x99\xb8\x6d\x6f\xb7\xc5\x7d\x74\xd1\x7f\x7b\x67\xa1\xe9\x9f\x9d\xab\xa1\x08\x20\xb8", 62971));
                    }

                    // The last element has no trailing comma, so any pending token is added to the
                    // ktxxmqtx here.
                    if (current is ktxxmqtx) {
                        if (buffer.Length > 0) {
                            current.Add(ParseValue(buffer, isString));
                        }
                    }

                    // After the pop, current moves to the enclosing container if one is still
                    // open. Otherwise it stays on the popped node, which Parse then returns.
                    current = stack.Pop();
                    if (stack.Count != 0) {
                        current = stack.Peek();
                    }
                    buffer.Length = 0;
                    break;
                case ':':
                    // A key must be a non-empty quoted string. Any bare character after the string
                    // clears isString, so "a"x: is rejected.
                    if (buffer.Length == 0) {
                        throw new JsonParseException(ktxxmrfd.yrebargx("\xa5\x6f\x3a\x3d\x01\x73\x0c\x08\x69\x20\x05\x28\x42\x59\x35\x0e\x34\x64\x69\x30\x2b\x0f\x33\xc9\x81\x6f\x34\x2f\x19\x0a\x27\x6c\x31\x0c\x1f\x1e\x41\x40\x1d\x25\x03\x13\xe4\xea\x47\x51", 60800), pos);
                    }

                    if (!isString) {
                        throw new JsonParseException(string.Format(ktxxmrfd.yrebargx("\x9b\xd7\x0d\x16\xe5\xc6\x75\x53\x7d\x57\x41\xa5\xfb\xc1\x79\x06\xa5\xcc\x70\x5b\x6c\x51\x5b\xd6\xca\x18\x47\x0c\x0d\x18\x5d\x2f\x56\x41\x19\x41\x3b\x68\x35\x37", 58728), buffer), pos);
                    }

                    string propName = buffer.ToString();
                    buffer.Length = 0;
                    // The new pair starts with a null value and becomes current, so the value that
                    // follows lands in it.
                    ktxxmqtw newProp = new ktxxmqtw(propName, null);

                    if (current as JsonObject == null) {
                        throw new JsonParseException(ktxxmrfd.yrebargx("\x9b\xc6\x09\x4b\xf4\xd5\x5b\x07\x03\x7d\x0b\xd8\xd1\x10\x7a\x0c\x02\x59\x1c\x2f\x68\x55\x58\xdf\x9d\x19\x38\x16\x30", 62298), pos);
                    }

                    ((JsonObject)current).Add(newProp);
                    current = newProp;
                    break;
                case '"':
                    isString = true;
                    // ReadString returns the index of the closing quote, and the pos++ at the end
                    // of the loop steps past it.
                    pos = ReadString(buffer, pos, json);
                    if (current != null) {
                        // If current's flags say it takes a value now, the string is stored at
                        // once and buffer is cleared. Otherwise it stays buffered as a possible
                        // key for ':'.
                        if ((current.rngdwqez) || (current.wvsgipnu)) {
                            current.Add(ParseValue(buffer, isString));
                            buffer.Length = 0;
                        }

                        if (!current.rngdwqez) {
                            current = stack.Peek();
                        }
                    }

                    break;
                case ',':
                    bool peekParent = false;
                    // A pending token is flushed into current first. Afterwards, unless current
                    // reports rngdwqez, control returns to the container on top of the stack.
                    if (buffer.Length > 0) {
                        if (current == null || current.vlnxmroe) {
                            throw new JsonParseException(ktxxmrfd.yrebargx("\x9b\xa1\xb1\xa0\x95\xaf\xa9\x90\x55\xaf\x9c\xa8\xa9\xc0\x86\xb7\x9b\xa2\xe0\x8a\x97\xd1\x9f\x95\xb3\xd4\xff\xc0\xbf\x85\xba\x84\x81\xca\xc0\x81\x9d\x82\xb3\xd3\xb3", 60075), pos);
                        }

                        current.Add(ParseValue(buffer, isString));
                        buffer.Length = 0;
                    }

                    if (!current.rngdwqez) {
                        peekParent = true;
                    }

                    if (peekParent) {
                        if (stack.Count == 0) {
                            throw new JsonParseException(ktxxmrfd.yrebargx("\x4e\x98\x0e\x13\x3b\x3b\x15\x37\x13\x21\x54\xda\xe3\x9f\x46\x08\xf7\xcc\x48\x3d\x35\x47\x17\xaf\x01\x42\x4c\xcb\x11\xcf\xc9\xc8\xbe\xe7\xbe\x97\xd4\xd3\xef", 59221), pos);
                        }

                        current = stack.Peek();
                    }

                    break;
                default:
                    // Characters of bare tokens such as 12, -3.5 or true collect here until a
                    // delimiter arrives.
                    buffer.Append(json[pos]);
                    isString = false;
                    break;
            }

            pos++;
        }

        // Containers still open at the end of input raise an error positioned at the text's
        // length.
        if (stack.Count != 0) {
            throw new JsonParseException(ktxxmrfd.yrebargx("\xe4\x8e\xa7\xd8\xf9\x8d\x8b\x85\xaf\xe9\xa4\xe6\xf5\xaa\x9d\xe7\xfa\x9b\x9f\xd5\xb4\xb5\x96\xef\xe6\xe6\xc9\x99", 58180), pos);
        }

        // Empty or whitespace-only input leaves current null.
        return current;
    }

    /// <summary>
    /// Tries int, then long, then invariant-culture double, then bool, then the literal null, and
    /// otherwise returns the raw text. For example, 42 becomes an int, 3000000000 overflows int and
    /// becomes a long, and 1,000 fails both integer parses but becomes double 1000 through
    /// AllowThousands.
    /// </summary>
    private static object ParseValue(System.Text.StringBuilder buffer, bool isString) {
        string str = buffer.ToString();

        if (isString) {
            return str;
        }

        int intValue;
        bool intResult = int.TryParse(str, out intValue);
        if (intResult) {
            return intValue;
        }

        long longValue;
        if (long.TryParse(str, out longValue)) {
            return longValue;
        }

        double doubleValue;
        if (double.TryParse(str, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out doubleValue)) {
            return doubleValue;
        }

        bool boolValue;

        if (bool.TryParse(str, out boolValue)) {
            return boolValue;
        }

        if (str == "null") {
            return null;
        }

        return str;
    }

    private static int ReadString(System.Text.StringBuilder buffer, int start, string json) {
        // Starts one past the opening quote and appends characters until an unescaped quote,
        // leaving p pointing at that quote.
        int p = start + 1;

        char c;

        for (; p < json.Length; p++) {
            c = json[p];

            if (c == '\\') {

                c = json[++p];
                switch (c) {
                    case '\\':
                        buffer.Append('\\');
                        break;

                    case '/':
                        buffer.Append('/');
                        break;

                    case '"':
                        buffer.Append('"');
                        break;

                    case 'b':
                        buffer.Append('\b');
                        break;

                    case 't':
                        buffer.Append('\t');
                        break;

                    case 'n':
                        buffer.Append('\n');
                        break;

                    case 'f':
                        buffer.Append('\f');
                        break;

                    case 'r':
                        buffer.Append('\r');
                        break;

                    // Both \s and any unrecognized escape are kept as the backslash followed by
                    // the character.
                    case 's':
                        buffer.Append('\\');
                        buffer.Append(c);
                        break;

                    case 'u':
                        // Reads the next four characters as hex, appends them as one UTF-16 code
                        // unit, and then skips them.
                        string code = json.Substring(p + 1, 4);
                        buffer.Append((char)int.Parse(code, System.Globalization.NumberStyles.AllowHexSpecifier));
                        p += 4;
                        break;

                    default:
                        buffer.Append('\\');
                        buffer.Append(c);
                        break;
                }
            } else if (c == '"') {
                break;
            } else {
                buffer.Append(c);
            }
        }

        // The loop ran out of input without finding a closing quote.
        if (p >= json.Length) {
            throw new JsonParseException(ktxxmrfd.yrebargx("\x7c\x20\x2d\x63\x5a\x29\x2f\x3e\x43\x6d\x1a\x7b\x08\x2d\x16\x79\x10\x24\x4d\x54\x5d\x2a\x63\x0c\x36", 63400), p);
        }

        return p;
    }
}
