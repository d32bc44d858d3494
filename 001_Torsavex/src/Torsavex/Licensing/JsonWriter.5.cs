/*
 * Serializes JSON properties, arrays, dictionaries and sequences as text into one StringBuilder,
 * which ToString returns. The public writers descend through WriteNamedValue and the private
 * helpers, and WriteValue is called for each value. Every container raises indentLevel before its
 * members and lowers it before the closing break, so the closing bracket lines up with the line
 * that opened it. Line breaks are written only when Indented is true, and each one is NewLine
 * followed by the current indentation. Output accumulates, so each call appends to the text
 * already written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Torsavex.Licensing
{
    internal sealed partial class JsonWriter
    {
        /// <summary>
        /// Nesting depth shared by all container writers; the increments and decrements must stay
        /// paired or later indentation drifts.
        /// </summary>
        private int indentLevel;
        private System.Text.StringBuilder builder;
        private string newLine;
        private bool indented;
        private int indentSize;

        public string NewLine
        {
            get { return newLine; }
            set { newLine = value; }
        }

        public bool Indented
        {
            get { return indented; }
            set { indented = value; }
        }

        public int IndentSize
        {
            get { return indentSize; }
            set { indentSize = value; }
        }

        public JsonWriter()
        {
            builder = new System.Text.StringBuilder();
            // Four spaces per level and the platform line ending by default; Indented starts
            // false, so output is compact unless it is set.
            IndentSize = 4;
            NewLine = Environment.NewLine;
        }

        public override string ToString()
        {
            return builder.ToString();
        }

        public void WriteObject(PropertyCollection properties)
        {
            if (properties.Properties.Count == 0)
                builder.Append(@"[ ]");
            else
            {
                builder.Append('{');
                indentLevel++;

                int count = 0;
                foreach (JsonProperty property in properties.Properties)
                {
                    // A comma goes before every property except the first, so the list never ends
                    // with a comma.
                    if (count != 0)
                        builder.Append(',');

                    if (Indented)
                        WriteLineBreak();

                    WriteProperty(property);
                    ++count;
                }

                // Lowered before the final break so the closing brace sits at the enclosing depth:
                // at depth 0 with IndentSize 4, properties get 4 spaces and the brace none.
                indentLevel--;

                if (Indented)
                    WriteLineBreak();

                builder.Append(@" }");
            }
        }

        public void WriteArray(JsonArray array)
        {
            WriteEnumerable(array.Items);
        }

        public void WriteProperty(JsonProperty property)
        {
            WriteNamedValue(property.Name, property.Value);
        }

        public void WriteNamedValue(string name, object value)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            WriteName(name);
            builder.Append(':');

            // With Indented on, a space follows the colon, giving "a": 1 instead of "a":1.
            if (Indented)
                builder.Append(' ');

            WriteValue(value);
        }

        private void WriteDictionary(IDictionary dictionary)
        {
            if (dictionary.Count == 0)
            {
                builder.Append(@"{ }");
            }
            else
            {
                builder.Append('{');
                indentLevel++;

                int count = 0;
                foreach (DictionaryEntry item in dictionary)
                {
                    // Entries whose key is not a string are skipped, and count rises only for
                    // written entries, so commas stay correct; a non-empty dictionary with no
                    // string keys still gets its braces but no members.
                    if (item.Key is string)
                    {
                        if (count++ != 0)
                            builder.Append(',');

                        if (Indented)
                            WriteLineBreak();

                        WriteNamedValue((string)item.Key, item.Value);
                    }
                }

                indentLevel--;

                if (Indented)
                    WriteLineBreak();

                builder.Append('}');
            }
        }

        private void WriteEnumerable(IEnumerable items)
        {
            builder.Append('[');
            indentLevel++;

            int count = 0;
            foreach (object item in items)
            {
                // The post-increment tests the old count, so only the first item skips the comma.
                if (count++ != 0)
                    builder.Append(',');

                if (Indented)
                    WriteLineBreak();

                WriteValue(item);
            }

            indentLevel--;

            // An empty sequence gets no closing break, so it stays "[]" even when indented.
            if (Indented && count != 0)
                WriteLineBreak();

            builder.Append(']');
        }

        private void WriteName(string name)
        {
            builder.Append('"');
            WriteEscapedString(name);
            builder.Append('"');
        }

        private void WriteString(string value)
        {
            builder.Append('"');
            WriteEscapedString(value);
            builder.Append('"');
        }

        private void WriteEscapedString(string value)
        {
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\r':
                        builder.Append(@"\r");
                        break;

                    case '\n':
                        builder.Append(@"\n");
                        break;

                    case '\t':
                        builder.Append(@"\t");
                        break;

                    case '\b':
                        builder.Append(@"\b");
                        break;

                    case '\f':
                        builder.Append(@"\f");
                        break;

                    case '/':
                    case '\\':
                    case '"':
                        builder.Append('\\');
                        builder.Append(c);
                        break;

                    default:
                        if (c < ' ')
                        {
                            builder.Append(@"\u");
                            builder.Append(((int)c).ToString(@"x4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            builder.Append(c);
                        }
                        break;
                }
            }
        }

        private void WriteLineBreak()
        {
            WriteNewLineText();
            WriteIndent();
        }

        private void WriteIndent()
        {
            // Spaces equal depth times IndentSize: depth 2 with the default 4 gives 8 spaces.
            builder.Append(new string(' ', indentLevel * IndentSize));
        }

        private void WriteNewLineText()
        {
            builder.Append(NewLine);
        }

        /// <summary>
        /// Formats a <see cref="DateTime"/> value as a UTC timestamp.
        /// </summary>
        /// <param name="value">The value to format.</param>
        /// <returns>
        /// The formatted <see cref="string"/>.
        /// </returns>
        public static string FormatDateTime(DateTime value)
        {
            // Converted to UTC first, then written with escaped literal separators, seven
            // fractional digits and a trailing Z, so culture date and time separators cannot alter
            // it.
            return value.ToUniversalTime().ToString(@"yyyy\-MM\-dd\THH\:mm\:ss\.fffffff\Z");
        }

        /// <summary>
        /// Formats a <see cref="TimeSpan"/> value.
        /// </summary>
        /// <param name="value">The value to format.</param>
        /// <returns>
        /// The formatted <see cref="string"/>.
        /// </returns>
        internal static string FormatTimeSpan(TimeSpan value)
        {
            // Default TimeSpan text, such as 1.02:00:00 for one day and two hours.
            return value.ToString();
        }
    }
}
