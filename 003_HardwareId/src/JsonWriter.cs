/// <summary>
/// Turns JsonObject, JsonArray and JsonProperty trees, and plain .NET values, into JSON text built
/// up in one StringBuilder, which ToString reads back. The public WriteObject, WriteArray and
/// WriteKey methods all lead into WriteValue, which picks a format by runtime type and recurses
/// into nested containers. The indent counter is shared state: every non-empty container raises it
/// before its members and lowers it before its closing bracket, so each indented line starts with
/// depth times NumberOfSpaces spaces. The builder is never cleared, so repeated writes on one
/// instance run together.
/// </summary>
internal sealed class JsonWriter {
    /// <summary>
    /// Current nesting depth, used only to size the leading spaces after each line break.
    /// </summary>
    private int indent;
    private System.Text.StringBuilder sb;

    /// <summary>
    /// Text written as the line break before each indented line; the constructor sets it to
    /// Environment.NewLine despite the name.
    /// </summary>
    private string indentString;

    /// <summary>
    /// When false, no line breaks, leading spaces or space after colons are written.
    /// </summary>
    private bool indented;

    private int numberOfSpaces;

    public string IndentString {
        get {
            return indentString;
        }
        set {
            indentString = value;
        }
    }

    public bool Indented {
        get {
            return indented;
        }
        set {
            indented = value;
        }
    }

    public int NumberOfSpaces {
        get {
            return numberOfSpaces;
        }
        set {
            numberOfSpaces = value;
        }
    }

    public JsonWriter() {
        sb = new System.Text.StringBuilder();
        IndentString = System.Environment.NewLine;
        NumberOfSpaces = 4;
    }

    public override string ToString() {
        return sb.ToString();
    }

    /// <summary>
    /// An empty object is written as "{}" with no line break even when indented. Each property
    /// after the first is preceded by a comma, so with two properties and indenting on the output
    /// is "{", newline, four spaces, "a": 1, comma, newline, four spaces, "b": 2, newline, "}".
    /// </summary>
    public void WriteObject(JsonObject dictionary) {
        if (dictionary.InternalDictionary.Count == 0) {
            sb.Append("{}");
            return;
        }

        sb.Append('{');
        indent++;
        int index = 0;
        while (index < dictionary.InternalDictionary.Count) {
            if (index > 0) {
                sb.Append(',');
            }

            JsonProperty item = dictionary.InternalDictionary[index];
            if (indented) {
                WriteIndentedNewLine();
            }

            WriteObject(item);
            index++;
        }

        // Depth is lowered before the closing line break so the brace lines up with the line that
        // opened the object.
        indent--;
        if (indented) {
            WriteIndentedNewLine();
        }

        sb.Append('}');
    }

    public void WriteArray(JsonArray array) {
        WriteArray(array.InternalList);
    }

    /// <summary>
    /// Writes only key, colon and value with no braces, so used at top level it gives a fragment
    /// rather than a full object.
    /// </summary>
    public void WriteObject(JsonProperty kvp) {
        WriteKey(kvp.Key, kvp.Value);
    }

    /// <summary>
    /// The key goes through WriteString and so is escaped and quoted like any string value.
    /// </summary>
    public void WriteKey(string key, object value) {
        if (key == null) {
            throw new System.ArgumentNullException("Key is null");
        }

        WriteString(key);
        sb.Append(':');
        if (indented) {
            sb.Append(' ');
        }

        WriteValue(value);
    }

    /// <summary>
    /// The order of tests matters: string is checked before IEnumerable, because a string is
    /// enumerable and would otherwise come out as an array of chars, and JsonObject and IDictionary
    /// are checked before IEnumerable for the same reason.
    /// </summary>
    private void WriteValue(object value) {
        if (value == null) {
            sb.Append("null");
            return;
        }

        if (value is System.ValueType) {
            if (value is bool) {
                sb.Append((bool)value ? "true" : "false");
                return;
            }

            if (value is System.DateTime) {
                WriteQuoted(WriteUtcDateTimeString((System.DateTime)value));
                return;
            }

            if (value is System.TimeSpan) {
                WriteQuoted(WriteTimeSpanString((System.TimeSpan)value));
                return;
            }

            // Enums are written by their name in quotes, not by their numeric value.
            if (value is System.Enum) {
                WriteQuoted(value.ToString());
                return;
            }

            // Other value types such as numbers use the invariant culture, so 1.5 is always
            // written as 1.5 and never with a comma.
            sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0}", value);
            return;
        }

        if (value is string) {
            WriteString((string)value);
            return;
        }

        if (value is JsonObject) {
            WriteObject((JsonObject)value);
            return;
        }

        if (value is JsonArray) {
            WriteArray((JsonArray)value);
            return;
        }

        if (value is JsonProperty) {
            WriteObject((JsonProperty)value);
            return;
        }

        if (value is System.Collections.IDictionary) {
            WriteObject((System.Collections.IDictionary)value);
            return;
        }

        if (value is System.Collections.IEnumerable) {
            WriteArray((System.Collections.IEnumerable)value);
            return;
        }

        // Any other object falls back to its ToString text, escaped and quoted.
        WriteString(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", value));
    }

    /// <summary>
    /// Entries with non-string keys are skipped, and count only counts written entries, so commas
    /// are placed only between entries that appear.
    /// </summary>
    private void WriteObject(System.Collections.IDictionary dictionary) {
        if (dictionary.Count == 0) {
            sb.Append("{}");
            return;
        }

        sb.Append('{');
        indent++;
        int count = 0;

        foreach (System.Collections.DictionaryEntry item in dictionary) {
            if (!(item.Key is string)) {
                continue;
            }
            if (count++ > 0) {
                sb.Append(',');
            }

            if (indented) {
                WriteIndentedNewLine();
            }

            WriteKey((string)item.Key, item.Value);
        }

        indent--;
        if (indented) {
            WriteIndentedNewLine();
        }

        sb.Append('}');
    }

    private void WriteArray(System.Collections.IEnumerable array) {
        sb.Append('[');
        indent++;
        int count = 0;

        foreach (object value in array) {
            if (count++ > 0) {
                sb.Append(',');
            }

            if (indented) {
                WriteIndentedNewLine();
            }

            WriteValue(value);
        }

        indent--;
        // The closing line break is skipped when nothing was written, so an empty array stays
        // "[]".
        if (indented && count > 0) {
            WriteIndentedNewLine();
        }

        sb.Append(']');
    }

    /// <summary>
    /// Appends the text as it is, with no escaping; its callers pass formatted dates, time spans or
    /// enum names.
    /// </summary>
    private void WriteQuoted(string str) {
        sb.Append('\"');
        sb.Append(str);
        sb.Append('\"');
    }

    private void WriteString(string str) {
        sb.Append('\"');
        WriteEscaped(str);
        sb.Append('\"');
    }

    private void WriteEscaped(string str) {
        foreach (char c in str) {
            switch (c) {
                case '\"':
                case '\\':
                case '/':
                    sb.Append('\\');
                    sb.Append(c);
                    break;
                case '\x08':
                    sb.Append("\\b");
                    break;
                case '\x09':
                    sb.Append("\\t");
                    break;
                case '\x0A':
                    sb.Append("\\n");
                    break;
                case '\x0C':
                    sb.Append("\\f");
                    break;
                case '\x0D':
                    sb.Append("\\r");
                    break;
                default:
                    if (c < ' ') {
                        sb.Append("\\u");
                        sb.Append(((int)c).ToString("x4", System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else {
                        sb.Append(c);
                    }
                    break;
            }
        }
    }

    private void WriteIndentedNewLine() {
        WriteCrLf();
        WriteIndent();
    }

    private void WriteIndent() {
        sb.Append(new string(' ', indent * numberOfSpaces));
    }

    private void WriteCrLf() {
        sb.Append(indentString);
    }

    /// <summary>
    /// The value is turned to UTC first, so the K specifier writes "Z" and all times share one
    /// zone.
    /// </summary>
    public static string WriteUtcDateTimeString(System.DateTime dt) {
        return dt.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ssK");
    }

    /// <summary>
    /// Uses the default TimeSpan format, so one day and two hours becomes "1.02:00:00".
    /// </summary>
    internal static string WriteTimeSpanString(System.TimeSpan ts) {
        return ts.ToString();
    }
}
