/*
 * Builds JSON text into one StringBuilder by recursive descent: WriteValue picks a writer by the
 * value's runtime type and calls back into the object, dictionary and enumerable writers for
 * nested data. The indentation depth is a single counter shared by all these calls. Each container
 * raises it before its items and lowers it afterwards, so nesting stays balanced. Output
 * accumulates across calls and ToString returns all of it, so writing two values with one writer
 * joins them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

internal sealed class JsonWriter
{
    /// <summary>
    /// Current nesting depth, multiplied by IndentSize to get the leading spaces after each
    /// pretty-printed line break.
    /// </summary>
    private int indentLevel;
    private readonly StringBuilder builder;
    private string newLine;
    private bool prettyPrint;
    private int indentSize;

    public string NewLine
    {
        get { return newLine; }
        set { newLine = value; }
    }

    public bool PrettyPrint
    {
        get { return prettyPrint; }
        set { prettyPrint = value; }
    }

    public int IndentSize
    {
        get { return indentSize; }
        set { indentSize = value; }
    }

    public JsonWriter()
    {
        builder = new StringBuilder();
        // Defaults are four spaces per level and the platform line ending; both matter only when
        // PrettyPrint is set.
        IndentSize = 4;
        NewLine = Environment.NewLine;
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    public override string ToString()
    {
        return builder.ToString();
    }

    /// <summary>
    /// Empty objects short-circuit to {} so no line break appears inside them. With PrettyPrint and
    /// indent 4, an object holding a=1 becomes {, a newline, four spaces, "a": 1, a newline, then
    /// }.
    /// </summary>
    public void WriteObject(JsonObject obj)
    {
        if (obj.Properties.Count == 0)
        {
            builder.Append("{}");
            return;
        }

        builder.Append('{');

        indentLevel++;

        for (int index = 0; index < obj.Properties.Count; index++)
        {
            if (index > 0)
                builder.Append(',');

            JsonProperty property = obj.Properties[index];
            if (PrettyPrint)
                WriteLineBreak();

            WriteProperty(property);
        }

        // Depth drops before the closing line break so the brace lines up with the level that
        // opened it.
        indentLevel--;

        if (PrettyPrint)
            WriteLineBreak();

        builder.Append('}');
    }

    public void WriteArray(JsonArray array)
    {
        WriteEnumerable(array.Items);
    }

    public void WriteProperty(JsonProperty property)
    {
        WriteProperty(property.Name, property.Value);
    }

    /// <summary>
    /// The name goes through WriteString so quotes and control characters in it are escaped.
    /// </summary>
    public void WriteProperty(string name, object value)
    {
        if (name == null)
            throw new ArgumentNullException("property");

        WriteString(name);
        builder.Append(':');
        if (PrettyPrint)
            builder.Append(' ');

        WriteValue(value);
    }

    /// <summary>
    /// The order of the type tests matters. String, JsonObject, JsonArray and IDictionary all
    /// implement IEnumerable, so each must be caught before the generic enumerable case; otherwise
    /// a string would come out as an array of characters and an object as a bracketed list of
    /// name/value pairs.
    /// </summary>
    private void WriteValue(object value)
    {
        if (value == null)
        {
            builder.Append("null");
            return;
        }

        // Value types other than bool, DateTime, TimeSpan and Enum fall through to the
        // invariant-culture format. A double 1.5 is therefore written as 1.5, unquoted, even where
        // the thread culture uses a comma.
        if (value is ValueType)
        {
            if (value is bool)
            {
                builder.Append((bool)value == true ? "true" : "false");
                return;
            }

            if (value is DateTime)
            {
                WriteRawString(FormatDate((DateTime)value));
                return;
            }

            if (value is TimeSpan)
            {
                WriteRawString(FormatTimeSpan((TimeSpan)value));
                return;
            }

            // Enums are written by name in quotes, not by their numeric value.
            if (value is Enum)
            {
                WriteRawString(((Enum)value).ToString());
                return;
            }

            // number
            builder.AppendFormat(CultureInfo.InvariantCulture, "{0}", value);
            return;
        }

        if (value is String)
        {
            WriteString((String)value);
            return;
        }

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

        if (value is JsonProperty)
        {
            WriteProperty((JsonProperty)value);
            return;
        }

        // list
        if (value is IDictionary)
        {
            WriteDictionary((IDictionary)value);
            return;
        }

        // Anything not matched by this point is written as its invariant-culture ToString text,
        // quoted and escaped.
        if (value is IEnumerable)
        {
            WriteEnumerable((IEnumerable)value);
            return;
        }

        // object
        WriteString(String.Format(CultureInfo.InvariantCulture, "{0}", value));
        return;
    }

    /// <summary>
    /// Writes the same shape as WriteObject and skips entries whose key is not a string.
    /// </summary>
    private void WriteDictionary(IDictionary dictionary)
    {
        if (dictionary.Count == 0)
        {
            builder.Append("{}");
            return;
        }

        builder.Append('{');

        int count = 0;

        indentLevel++;

        foreach (DictionaryEntry entry in dictionary)
        {
            if (!(entry.Key is String))
                continue;

            // The counter only advances for written entries, so a skipped first key leaves no
            // leading comma. If every key is skipped, the output is an empty pair of braces, with
            // a line break between them under PrettyPrint.
            if (count++ > 0)
                builder.Append(',');

            if (PrettyPrint)
                WriteLineBreak();

            WriteProperty((string)entry.Key, entry.Value);
        }

        indentLevel--;

        if (PrettyPrint)
            WriteLineBreak();

        builder.Append('}');
    }

    /// <summary>
    /// Writes each item through WriteValue, so arrays can nest any type that WriteValue handles.
    /// </summary>
    private void WriteEnumerable(IEnumerable items)
    {
        builder.Append('[');

        int count = 0;

        indentLevel++;

        foreach (object item in items)
        {
            if (count++ > 0)
                builder.Append(',');

            if (PrettyPrint)
                WriteLineBreak();

            WriteValue(item);
        }

        indentLevel--;

        // There is no empty shortcut here; an empty sequence still yields [] because the closing
        // line break is written only when count is above zero.
        if (PrettyPrint)
        {
            if (count > 0)
                WriteLineBreak();
        }

        builder.Append(']');
    }

    /// <summary>
    /// Adds quotes without escaping. It is reached only for date, time span and enum text produced
    /// in WriteValue.
    /// </summary>
    private void WriteRawString(string text)
    {
        builder.Append('\"');
        builder.Append(text);
        builder.Append('\"');
    }

    private void WriteString(string text)
    {
        builder.Append('\"');
        WriteEscaped(text);
        builder.Append('\"');
    }

    private void WriteEscaped(string text)
    {
        int index = 0;

        while (index < text.Length)
        {
            switch (text[index])
            {
                case '\\':
                    builder.Append('\\');
                    builder.Append(text[index]);
                    break;

                case '"':
                    builder.Append('\\');
                    builder.Append(text[index]);
                    break;

                case '/':
                    builder.Append('\\');
                    builder.Append(text[index]);
                    break;

                case '\b':
                    builder.Append("\\b");
                    break;

                case '\t':
                    builder.Append("\\t");
                    break;

                case '\n':
                    builder.Append("\\n");
                    break;

                case '\f':
                    builder.Append("\\f");
                    break;

                case '\r':
                    builder.Append("\\r");
                    break;

                default:
                    if (text[index] < ' ')
                    {
                        builder.Append("\\u");
                        builder.Append(((Int32)text[index]).ToString("x04", CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        builder.Append(text[index]);
                    }
                    break;
            }
            index++;
        }
    }

    private void WriteLineBreak()
    {
        WriteNewLine();
        WriteIndent();
    }

    /// <summary>
    /// At depth 2 with IndentSize 4 this adds eight spaces.
    /// </summary>
    private void WriteIndent()
    {
        builder.Append(new string(' ', indentLevel * IndentSize));
    }

    private void WriteNewLine()
    {
        builder.Append(NewLine);
    }

   /// <summary>
   /// Converts to UTC before formatting, so one instant gives the same text regardless of the
   /// machine's time zone. The pattern separates seconds from the fraction with a colon and keeps
   /// six fractional digits.
   /// </summary>
   public static String FormatDate(DateTime date)
    {
        return date
            .ToUniversalTime()
            .ToString("yyyy-MM-dd HH:mm:ss:ffffff");
    }

    /// <summary>
    /// Uses the default TimeSpan text, such as 01:30:00 for ninety minutes.
    /// </summary>
    internal static String FormatTimeSpan(System.TimeSpan span)
    {
        return span.ToString();
    }
}
