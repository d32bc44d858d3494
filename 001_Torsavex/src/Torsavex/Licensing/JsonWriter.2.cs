/*
 * Turns a tree of JSON nodes into text that builds up in one StringBuilder. SerializeObject,
 * SerializeArray and WriteObjectProperty are the entry points, and WriteValue picks a branch by
 * runtime type, recursing into objects, arrays, properties, dictionaries and other sequences. All
 * containers share indentLevel: each raises it before its members and lowers it before its closing
 * bracket, and AppendIndentation turns it into a newline and spaces when pretty printing is on.
 * Text is only ever appended, so ToString returns all that was written so far.
 */
using wohvumdg=wohvumdh.wohvumdi;
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace Torsavex.Licensing
{
    sealed class JsonWriter
    {
        /// <summary>
        /// Nesting depth of the container being written, which AppendIndentation multiplies by the
        /// indent size.
        /// </summary>
        int indentLevel;
        private StringBuilder builder;
        private string newLine;
        private bool prettyPrint;
        private int indentSize;
        public string Pretty_Text_NewLine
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
        public bool Pretty_Text_PrettyPrint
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
        public int Pretty_Text_IndentSize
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
        /// <summary>
        /// Defaults are the platform newline and four spaces per level, and pretty printing starts
        /// off because a bool field starts false.
        /// </summary>
        public JsonWriter()
        {
            builder = new StringBuilder();
            {
                Pretty_Text_NewLine =
                Environment.NewLine; Pretty_Text_IndentSize = 4;
                return;
            }
        }
        public override string ToString()
        {
            return builder.ToString();
        }
        public void SerializeObject(wohvulsk value)
        {
            // value.sodvlwpt is read as an indexed list of JsonProperty; with no entries one fixed
            // string is appended in place of brackets, and no newline is written.
            if (value.sodvlwpt.Count == 0)
            {
                builder.Append(wohvumdg.wwilrnpc("", 57352)); return;
            }
            builder.Append('{');
            indentLevel++;
            for (int index = 0; index < value.sodvlwpt.Count; index++)
            {
                // The comma goes before each entry but the first, so no comma trails the last one.
                if (index > 0)
                {
                    builder.Append(',');
                }
                JsonProperty property =
                value.sodvlwpt[index];
                if (Pretty_Text_PrettyPrint)
                {
                    AppendIndentation();
                }
                WriteObjectProperty(property);
            }
            // Lowering the level before the closing indentation lines the brace up with its
            // opening line: with size 4, members of a top-level object get 4 spaces and the brace
            // gets none.
            indentLevel--;
            if (Pretty_Text_PrettyPrint)
            {
                AppendIndentation();
            }
            builder.Append(wohvumdg.wwilrnpc("", 62373));
        }
        public void SerializeArray(JsonArray value)
        {
            WriteArray(value.Items);
        }
        public void WriteObjectProperty(JsonProperty property)
        {
            WritePropertyName(property.Name,
            property.Value);
        }
        /// <summary>
        /// Writes the escaped name, a colon, a space only when pretty printing, and then the value;
        /// no braces are added, so callers supply the enclosing object.
        /// </summary>
        public void WritePropertyName(string name, object value)
        {
            if (name == null)
            {
                throw new
                ArgumentNullException(wohvumdg.wwilrnpc("", 58153));
            }
            WriteString(name);
            builder.Append(':');
            if (Pretty_Text_PrettyPrint) { builder.Append(' '); }
            WriteValue(value);
        }
        /// <summary>
        /// Order matters: bool, DateTime, TimeSpan and Enum are caught before the general
        /// formatting of other value types, and string, JsonArray and IDictionary come before
        /// IEnumerable, since each is also enumerable and would otherwise be written as an array, a
        /// string as its chars.
        /// </summary>
        private void WriteValue(object value)
        {
            if (value == null)
            {
                builder.Append(wohvumdg.wwilrnpc("", 60809));
                return;
            }
            if (value is ValueType)
            {
                if (value is bool)
                {
                    builder.Append(((bool)value) ? wohvumdg.wwilrnpc("", 61800) : wohvumdg.wwilrnpc("", 62410));
                    return;
                }
                if (value is DateTime)
                {
                    // Dates and time spans go through ToRoundtripString and are put in quotes
                    // without escaping.
                    WriteQuoted(ToRoundtripString((DateTime)value));
                    return;
                }
                if (value is TimeSpan)
                {
                    WriteQuoted(ToRoundtripString((TimeSpan)value));
                    return;
                }
                if (value is Enum)
                {
                    WriteQuoted(((Enum)value).ToString());
                    return;
                }
                // Other value types, such as numbers, are formatted with the invariant culture, so
                // the current culture's decimal separator has no effect.
                builder.AppendFormat(CultureInfo.InvariantCulture, wohvumdg.wwilrnpc("", 63322), value);
                return;
            }
            if (value is string)
            {
                WriteString((string)value); return;
            }
            if (value is wohvulsk)
            {
                SerializeObject((wohvulsk)value);
                return;
            }
            if (value is JsonArray)
            {
                SerializeArray((JsonArray)value);
                return;
            }
            if (value is JsonProperty)
            {
                WriteObjectProperty((JsonProperty)value);
                return;
            }
            if (value is IDictionary)
            {
                WriteDictionary((IDictionary)value); return;
            }

            // Any type not matched above is formatted with the same invariant format and written
            // as an escaped string.
            if (value is IEnumerable) { WriteArray((IEnumerable)value); return; } WriteString(string.Format(CultureInfo.InvariantCulture, wohvumdg.wwilrnpc("", 63322), value));
        }
        private void WriteDictionary(IDictionary dictionary)
        {
            // The empty check uses Count, but only string keys are written and count rises only
            // for written entries, so a dictionary with only non-string keys writes braces with
            // nothing inside and no stray comma.
            if (dictionary.Count == 0) { builder.Append(wohvumdg.wwilrnpc("", 58456)); return; } builder.Append('{'); indentLevel++; int
            count = 0; IDictionaryEnumerator enumerator = dictionary.GetEnumerator();
            // The enumerator is disposed in finally when it implements IDisposable, so it is
            // released even if writing a value throws.
            try
            {
                while (enumerator.MoveNext())
                {
                    DictionaryEntry entry =
                    (DictionaryEntry)enumerator.Current; if (!(entry.Key is string)) { continue; }
                    if (count++ > 0) { builder.Append(','); }
                    if (Pretty_Text_PrettyPrint) { AppendIndentation(); }
                    WritePropertyName((string)entry.Key, entry.Value);
                }
            }
            finally { IDisposable disposable = enumerator as IDisposable; if (disposable != null) { disposable.Dispose(); } }
            indentLevel--; if (Pretty_Text_PrettyPrint) { AppendIndentation(); }
            builder.Append('}');
        }
        /// <summary>
        /// Unlike objects, an empty sequence still writes both brackets; count stays 0, so the
        /// closing indentation is skipped and the result is [].
        /// </summary>
        private void WriteArray(IEnumerable items)
        {
            int count =
            0; builder.Append('['); indentLevel++;
            IEnumerator enumerator = items.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    object item =
                    enumerator.Current; if (count++ > 0) { builder.Append(','); }
                    if (Pretty_Text_PrettyPrint) { AppendIndentation(); } WriteValue(item);
                }
            }
            finally { IDisposable disposable = enumerator as IDisposable; if (disposable != null) { disposable.Dispose(); } }
            indentLevel--; if (Pretty_Text_PrettyPrint) { if (count > 0) { AppendIndentation(); } }
            builder.Append(']');
        }
        /// <summary>
        /// Writes the text between quotes exactly as given, with no escaping.
        /// </summary>
        private void WriteQuoted(string value)
        {
            builder.Append('"');
            builder.Append(value);
            builder.Append('"');
        }
        private void WriteString(string value)
        {
            builder.Append('"');
            WriteEscaped(value);
            builder.Append('"');
        }
        private void WriteEscaped(string value)
        {
            int index; int length; int ch; for (index = 0,
            length =
            value.Length; index < length;
            index++)
            {
                ch = (int)value[index];
                switch
                (ch)
                {
                    // A double quote, slash or backslash becomes a backslash followed by the char
                    // itself.
                    case 34:
                    case 47:
                    case 92:
                        {
                            builder.Append('\\'); builder.Append(value[index]);
                            break;
                        }
                    // Backspace, tab, line feed, form feed and carriage return each map to their
                    // own fixed replacement string.
                    case 8:
                        {
                            builder.Append(wohvumdg.wwilrnpc("", 62207));
                            break;
                        }
                    case 9:
                        {
                            builder.Append(wohvumdg.wwilrnpc("", 59564));
                            break;
                        }
                    case 10:
                        {
                            builder.Append(wohvumdg.wwilrnpc("", 63156));
                            break;
                        }
                    case 12:
                        {
                            builder.Append(wohvumdg.wwilrnpc("", 60989));
                            break;
                        }
                    case 13:
                        {
                            builder.Append(wohvumdg.wwilrnpc("", 62289));
                            break;
                        }
                    default:
                        {
                            // Any other char below 32 is written as a fixed prefix and its code in
                            // a fixed format; chars from 32 up, non-ASCII included, pass through
                            // unchanged.
                            if (value[index] <
                            32) { builder.Append(wohvumdg.wwilrnpc("", 60971)); builder.Append(ch.ToString(wohvumdg.wwilrnpc("", 62896), CultureInfo.InvariantCulture)); }
                            else
                            {
                                builder.Append(value[index]);
                            }
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Starts a new line and indents by indentLevel times the indent size, so level 2 with size
        /// 4 gives 8 spaces.
        /// </summary>
        private void AppendIndentation()
        {
            AppendNewLine();
            builder.Append(new string(' ', indentLevel *
            Pretty_Text_IndentSize));
        }
        private void AppendNewLine()
        {
            builder.Append(Pretty_Text_NewLine);
        }
        public static string ToRoundtripString(DateTime value)
        {
            // Converting to UTC first makes one instant give the same text whether the value is
            // local or UTC, and ToUniversalTime treats a value of unspecified kind as local.
            return value.ToUniversalTime().ToString(wohvumdg.wwilrnpc("", 62611));
        }
        internal static
        string ToRoundtripString(TimeSpan value)
        {
            // The parameterless TimeSpan.ToString uses the constant format, which does not vary by
            // culture.
            return value.ToString();
        }
    }
}
