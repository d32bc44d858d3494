internal sealed partial class JsonWriter
{
    /// <summary>
    /// Current nesting depth. Each container writer raises it before its members and lowers it
    /// before the closing bracket, so WriteIndent places members one level deeper than the bracket.
    /// </summary>
    private int _level;
    private System.Text.StringBuilder _builder;
    private string _newLine;
    private bool _indented;
    private int _indentSize;

    public string NewLine
    {
        get
        {
            return _newLine;
        }
        set
        {
            _newLine = value;
        }
    }

    public bool Indented
    {
        get
        {
            return _indented;
        }
        set
        {
            _indented = value;
        }
    }

    public int IndentSize
    {
        get
        {
            return _indentSize;
        }
        set
        {
            _indentSize = value;
        }
    }

    public JsonWriter()
    {
        _builder = new System.Text.StringBuilder();
        IndentSize = 4;
        // Line breaks follow the platform convention unless NewLine is set, so indented output
        // differs between operating systems.
        NewLine = System.Environment.NewLine;
    }

    public override string ToString()
    {
        return _builder.ToString();
    }

    /// <summary>
    /// An empty object is written as {} with no line break. Otherwise every property after the
    /// first is preceded by a comma and, when indented, by a new line at the deeper level, so
    /// properties a and b at depth 0 each sit on their own line four spaces in.
    /// </summary>
    public void WriteObject(JsonObject value)
    {
        if (value.Properties.Count == 0)
        {
            _builder.Append("{}");
            return;
        }
        _builder.Append('{');
        _level++;
        for (var index = 0; index < value.Properties.Count; index++)
        {
            if (index > 0)
            {
                _builder.Append(',');
            }
            if (Indented)
            {
                WriteLineIndent();
            }
            WriteProperty(value.Properties[index]);
        }
        // Depth is lowered before the final line break so the closing brace lines up with the line
        // that opened the object.
        _level--;
        if (Indented)
        {
            WriteLineIndent();
        }
        _builder.Append("}");
    }

    public void WriteProperty(JsonProperty property)
    {
        WriteProperty(property.Name, property.Value);
    }

    /// <summary>
    /// Writes the escaped, quoted name, a colon, a space only in indented mode, then the value, for
    /// example "id": 5 when indented or "id":5 when compact.
    /// </summary>
    public void WriteProperty(string name, object value)
    {
        if (name == null)
        {
            throw new System.ArgumentNullException("name");
        }
        WriteName(name);
        _builder.Append(':');
        if (Indented)
        {
            _builder.Append(' ');
        }
        WriteValue(value);
    }

    public void WriteArray(JsonArray array)
    {
        WriteEnumerable(array.Items);
    }

    private void WriteName(string name)
    {
        _builder.Append('"');
        WriteEscaped(name);
        _builder.Append('"');
    }

    private void WriteDictionary(System.Collections.IDictionary dictionary)
    {
        if (dictionary.Count == 0)
        {
            _builder.Append(@"{}");
            return;
        }
        _builder.Append('{');
        _level++;
        var count = 0;
        foreach (System.Collections.DictionaryEntry entry in dictionary)
        {
            // Entries whose keys are not strings are skipped. Because count grows only for written
            // entries, the comma logic still treats the first written entry as the first.
            if (!(entry.Key is string))
            {
                continue;
            }
            if (count++ > 0)
            {
                _builder.Append(',');
            }
            if (Indented)
            {
                WriteLineIndent();
            }
            WriteProperty((string)entry.Key, entry.Value);
        }
        _level--;
        if (Indented)
        {
            WriteLineIndent();
        }
        _builder.Append('}');
    }

    private void WriteEnumerable(System.Collections.IEnumerable items)
    {
        _builder.Append('[');
        _level++;
        var count = 0;
        foreach (var item in items)
        {
            if (count++ > 0)
            {
                _builder.Append(',');
            }
            if (Indented)
            {
                WriteLineIndent();
            }
            WriteValue(item);
        }
        _level--;
        // No line break is written before ] when there are no items, so an empty sequence comes
        // out as [] in both modes.
        if (Indented && count > 0)
        {
            WriteLineIndent();
        }
        _builder.Append(']');
    }

    private void WriteString(string value)
    {
        _builder.Append('"');
        WriteEscaped(value);
        _builder.Append('"');
    }

    /// <summary>
    /// Quotes and backslashes get a backslash prefix, and so does the forward slash, which JSON
    /// allows to be escaped. The named control characters use their short escapes.
    /// </summary>
    private void WriteEscaped(string value)
    {
        for (var index = 0; index < value.Length; index++)
        {
            var c = value[index];

            if (c == '\\' || c == '"')
            {
                _builder.Append('\\');
                _builder.Append(c);
            } else if (c == '/')
            {
                _builder.Append('\\');
                _builder.Append(c);
            } else if (c == '\b')
            {
                _builder.Append("\\b");
            } else if (c == '\t')
            {
                _builder.Append("\\t");
            } else if (c == '\n')
            {
                _builder.Append("\\n");
            } else if (c == '\f')
            {
                _builder.Append("\\f");
            } else if (c == '\r')
            {
                _builder.Append("\\r");
            } else if (c < ' ')
            {
                _builder.Append("\\u");
                _builder.Append(((int)c).ToString("x04", System.Globalization.CultureInfo.InvariantCulture));
            } else
            {
                _builder.Append(c);
            }
        }
    }

    private void WriteLineIndent()
    {
        WriteNewLine();
        WriteIndent();
    }

    private void WriteIndent()
    {
        // The indent width is depth times IndentSize, so depth 2 with the default of 4 gives 8
        // spaces.
        _builder.Append(new string(' ', _level * IndentSize));
    }

    private void WriteNewLine()
    {
        _builder.Append(NewLine);
    }

    public static string FormatDate(System.DateTime value)
    {
        // Converts to UTC first and then uses the round-trip pattern. ToUniversalTime treats a
        // value of unspecified kind as local time.
        return value.ToUniversalTime().ToString("o");
    }

    internal static string FormatTimeSpan(System.TimeSpan value)
    {
        // Uses TimeSpan's culture-invariant default format, for example 1.02:03:04 for one day,
        // two hours, three minutes and four seconds.
        return value.ToString();
    }
}
