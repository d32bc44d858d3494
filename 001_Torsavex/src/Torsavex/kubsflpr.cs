/*
 * Scans JSON text in one pass and builds a tree of kubsflps nodes. A stack holds the open
 * containers, `target` is the node that receives the next value, and `buf` collects either bare
 * characters or decoded string contents. The `quoted` flag records which of the two `buf` holds.
 * Leaf text is typed by ParseValue, and any structural error raises JsonParseException carrying
 * the character index.
 */
using Torsavex;
using Torsavex.Licensing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
namespace Torsavex
{
    /// <summary>
    /// Exception raised when JSON presentation form cannot be parsed.
    /// </summary>
    [Obfuscation(ApplyToMembers = true, Exclude = false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class JsonParseException : System.Exception
    {
        /// <summary>
        /// Source position (character index).
        /// </summary>
        public int Position { get; }
        /// <summary>
        /// Position stays 0 with this constructor, so Message reports "At position 0".
        /// </summary>
        public JsonParseException(string text) : base(text) { }
        public JsonParseException(string text, int pos) : base(text) { Position = pos; }
        public override string Message { get { return string.Format("At position {0}:\n{1}", Position, base.Message); } }
    }
    /// <summary>
    /// A helper class to load LBDs from JSON presentation form.
    /// </summary>
    [Obfuscation(ApplyToMembers = true, Exclude = false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class JsonParser
    {
        public JsonParser()
        {
        }
        /// <summary>
        /// Only ever raised, to the deepest stack count reached, and never reset, so it keeps the
        /// maximum across all Parse calls on this instance.
        /// </summary>
        public int MaxDepth { get; set; }
        public kubsflps Parse(string data) {
            // `target` starts null, so the first '{' or '[' becomes the root.
            var quoted = false; var levels = new System.Collections.Generic.Stack<kubsflps>(); var buf = new System.Text.StringBuilder(); var i = 0; kubsflps target = null; while (i < data.Length) { var ch = data[i]; if (char.IsWhiteSpace(ch)) { } 
                else switch (ch) {
                // Each '{' is pushed and becomes the new target, and it is attached to any
                // enclosing target.
                case '{': var s1 = new JsonObject(); levels.Push(s1); if (target != null) { if (target.ylriohkn) throw new JsonParseException("Trying to add new child object to non-list", i); target.Add(s1); } buf.Length = 0; target = s1; if (levels.Count > MaxDepth) MaxDepth = levels.Count; break; 
                // A '[' with no target is accepted only while the stack is empty, so a second bare
                // root array is rejected.
                case '[': var s2 = new kubsflpu(); if (target != null) { target.Add(s2); levels.Push(s2); } else if (levels.Count == 0) levels.Push(s2); else throw new JsonParseException("Trying to add more than one array at root level", i); buf.Length = 0; target = s2; if (levels.Count > MaxDepth) MaxDepth = levels.Count; break; 
                // When a pending pair has no text, it must already hold a value. After the pop,
                // `target` becomes the closed object itself, which is what Parse returns for a
                // root object.
                case '}': if (levels.Count == 0) throw new JsonParseException("Trailing '}'", i); var s3 = target as kubsflpt; if (buf.Length > 0) { if (s3 != null) s3.tgtyekpw = ParseValue(buf, quoted); else throw new JsonParseException(string.Format("Unnamed item inside an object {0}.", buf), i); } else { if (s3 != null) { if (s3.tgtyekpw == null) throw new JsonParseException("Trailing .", i); } } target = levels.Pop() as JsonObject; if (target == null) throw new JsonParseException("Trailing '}'", i); buf.Length = 0; break; 
                // Once the stack empties, `target` keeps the popped root array so Parse can return
                // it.
                case ']': if (levels.Count == 0) throw new JsonParseException("Trailing ']'"); if (target is kubsflpu) { if (buf.Length > 0) target.Add(ParseValue(buf, quoted)); } target = levels.Pop(); if (levels.Count != 0) target = levels.Peek(); buf.Length = 0; break;
                // The key must come from a string, so `quoted` must still be true. The new pair
                // gets a null value and becomes the target, so the following value fills it.
                case ':': if (buf.Length == 0) throw new JsonParseException("Null key name", i); if (quoted == false) throw new JsonParseException(string.Format("Key name '{0}' isn't quoted", buf), i); var key = buf.ToString(); buf.Length = 0; var s4kv = new kubsflpt(key, null); var s4 = target as JsonObject; if (target is JsonObject == false) throw new JsonParseException("Trying to add a named object to non-Dictionary.", i); s4.Add(s4kv); target = s4kv; break; 
                // ReadString returns the closing quote's index, and the shared i++ then moves past
                // it.
                case '"': quoted = true; i = ReadString(buf, i, data); if (target != null) { if (target.ylriohko || target.ylriohkp) { target.Add(ParseValue(buf, quoted)); buf.Length = 0; } if (!target.ylriohko) target = levels.Peek(); } break; 
                // Unless the target reports ylriohko, the comma moves the target back to the
                // container on top of the stack.
                case ',': var u = false; if (buf.Length > 0) { if (target != null && !target.ylriohkn) { } else throw new JsonParseException("Did not expect , in dictionary.", i); target.Add(ParseValue(buf, quoted)); buf.Length = 0; } if (target.ylriohko) u = true; if (!u) { if (levels.Count == 0) throw new JsonParseException("Not expected , at this point", i); target = levels.Peek(); } break;
                // Any bare character clears `quoted`, so the text is typed by ParseValue.
                default: buf.Append(data[i]); quoted = false; break;
            } i++; } if (levels.Count != 0) throw new JsonParseException("Missing ] or }.", i); return target;
        }
        /// <summary>
        /// Tries types in a fixed order: "42" gives int 42, "3000000000" overflows int and gives
        /// long, "1.5" gives double, and "true" gives bool. Any other text stays a string.
        /// </summary>
        static object ParseValue(System.Text.StringBuilder buf, bool quoted) { var t = buf.ToString(); if (quoted) return t; if (int.TryParse(t, out int i32)) return i32; if (long.TryParse(t, out long i64)) return i64; if (double.TryParse(t, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double dbl)) return dbl; if (bool.TryParse(t, out bool tf)) return tf; if (t == "null") return null; return t; }
        static int ReadString(System.Text.StringBuilder buf, int index, string data) { var i = index + 1; while (i < data.Length) { var j = data[i]; if (j == '\\') { i = i + 1; var c = data[i]; switch (c) { case '\\': case '/': case '"': buf.Append(c); break; case 'b': buf.Append('\b'); break; case 'f': buf.Append('\f'); break; case 'n': buf.Append('\n'); break; case 'r': buf.Append('\r'); break; case 't': buf.Append('\t'); break; case 'u': var s = data.Substring(i + 1, 4); i = i + 4; buf.Append((char)int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier)); break; default: buf.Append('\\'); buf.Append(c); break; } } else if (j == '"') { return i; } else buf.Append(j); i++; } throw new JsonParseException("Invalid string.", i); }
    }
}
