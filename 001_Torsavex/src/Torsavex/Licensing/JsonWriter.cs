/*
 * Serializes JsonObject, JsonArray and JsonProperty trees, dictionaries, enumerables and scalar
 * values into JSON text, all accumulated in one StringBuilder that ToString returns. WriteValue
 * dispatches on runtime type and recurses into the container writers. These share indentLevel:
 * each container raises it before its children and lowers it before its closing bracket, so nested
 * lines align. When Indent is set, each element starts on a new line indented indentLevel times
 * IndentSize spaces, and colons gain a trailing space. A writer only appends, so one instance
 * serves one document.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace Torsavex.Licensing;

internal sealed class JsonWriter
{
	private int indentLevel;

	private StringBuilder builder;

	private string newLine;

	private bool indent;

	/// <summary>
	/// This is the number of spaces per nesting level. The constructor sets 4, so at depth 2 each
	/// line starts with 8 spaces.
	/// </summary>
	private int indentSize;

	public string NewLine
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

	public bool Indent
	{
		get
		{
			return indent;
		}
		set
		{
			indent = value;
		}
	}

	public int IndentSize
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

	public JsonWriter()
	{
		builder = new StringBuilder();
		NewLine = Environment.NewLine;
		IndentSize = 4;
	}

	public override string ToString()
	{
		return builder.ToString();
	}

	/// <summary>
	/// A comma precedes every property except the first. The newline before the closing brace is
	/// written after indentLevel is lowered, so the brace lines up with the line that opened the
	/// object.
	/// </summary>
	public void WriteObject(JsonObject obj)
	{
		if (obj.Items.Count == 0)
		{
			builder.Append(value: "[]");
			return;
		}
		builder.Append('{');
		indentLevel++;
		int num = 0;
		while (true)
		{
			if (num >= obj.Items.Count)
			{
				indentLevel--;
				if (Indent)
				{
					WriteNewLineAndIndent();
				}
				builder.Append("}");
				break;
			}
			if (num != 0)
			{
				builder.Append(',');
			}
			JsonProperty property = obj.Items[num];
			if (Indent)
			{
				WriteNewLineAndIndent();
			}
			WriteProperty(property);
			num++;
		}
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
	/// The name is always escaped, while the value goes through WriteValue and so may itself be a
	/// nested container.
	/// </summary>
	public void WriteProperty(string name, object value)
	{
		if (name == null)
		{
			throw new ArgumentNullException("Name is required.");
		}
		WriteString(name);
		builder.Append(':');
		if (Indent)
		{
			builder.Append(' ');
		}
		WriteValue(value);
	}

	private void WriteValue(object value)
	{
		if (value == null)
		{
			builder.Append(value: "null");
			return;
		}
		// Value types are checked before strings and containers. Any struct other than bool,
		// DateTime, TimeSpan or Enum is written bare with invariant culture, so a double 1.5 stays
		// 1.5 rather than 1,5.
		if (value is ValueType)
		{
			if (value is bool)
			{
				builder.Append(((bool)value) ? "true" : "false");
				return;
			}
			if (value is DateTime)
			{
				WriteUnescapedString(FormatDateTime((DateTime)value));
				return;
			}
			if (value is TimeSpan)
			{
				WriteUnescapedString(FormatTimeSpan((TimeSpan)value));
				return;
			}
			// An enum is written as its name in quotes, without escaping.
			if (value is Enum)
			{
				WriteUnescapedString(((Enum)value).ToString());
				return;
			}
			builder.AppendFormat(CultureInfo.InvariantCulture, "{0}", value);
		}
		else if (value is string)
		{
			WriteString((string)value);
		}
		else if (value is JsonObject)
		{
			WriteObject((JsonObject)value);
		}
		else if (value is JsonArray)
		{
			WriteArray((JsonArray)value);
		}
		else if (value is JsonProperty)
		{
			WriteProperty((JsonProperty)value);
		}
		else if (value is IDictionary)
		{
			WriteDictionary((IDictionary)value);
		}
		else if (value is IEnumerable)
		{
			WriteEnumerable((IEnumerable)value);
		}
		else
		{
			// Anything else falls back to its invariant-culture string, quoted and escaped.
			WriteString(string.Format(CultureInfo.InvariantCulture, "{0}", value));
		}
	}

	private void WriteDictionary(IDictionary dictionary)
	{
		if (dictionary.Count == 0)
		{
			builder.Append(value: "{}");
			return;
		}
		builder.Append('{');
		indentLevel++;
		int num = 0;
		IDictionaryEnumerator enumerator = dictionary.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
				// An entry with a non-string key is skipped before the counter moves, so it adds
				// neither a comma nor any output.
				if (!(dictionaryEntry.Key is string))
				{
					continue;
				}
				if (num++ != 0)
				{
					builder.Append(',');
				}
				if (Indent)
				{
					WriteNewLineAndIndent();
				}
				WriteProperty((string)dictionaryEntry.Key, dictionaryEntry.Value);
			}
		}
		finally
		{
			if (enumerator is IDisposable disposable)
			{
				disposable.Dispose();
			}
		}
		indentLevel--;
		if (Indent)
		{
			WriteNewLineAndIndent();
		}
		builder.Append('}');
	}

	private void WriteEnumerable(IEnumerable items)
	{
		int num = 0;
		builder.Append('[');
		indentLevel++;
		IEnumerator enumerator = items.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (num++ != 0)
				{
					builder.Append(',');
				}
				if (Indent)
				{
					WriteNewLineAndIndent();
				}
				WriteValue(current);
			}
		}
		finally
		{
			if (enumerator is IDisposable disposable)
			{
				disposable.Dispose();
			}
		}
		indentLevel--;
		// The closing newline is written only if at least one item was written, so an empty
		// sequence renders as [] even with Indent on.
		if (Indent && num > 0)
		{
			WriteNewLineAndIndent();
		}
		builder.Append(']');
	}

	private void WriteUnescapedString(string text)
	{
		builder.Append('"');
		builder.Append(text);
		builder.Append('"');
	}

	private void WriteString(string text)
	{
		builder.Append('"');
		WriteEscaped(text);
		builder.Append('"');
	}

	private void WriteEscaped(string text)
	{
		int num = 0;
		while (true)
		{
			if (num >= text.Length)
			{
				return;
			}
			char c = text[num];
			switch (c)
			{
			case '"':
				builder.Append(value: "\\\"");
				break;
			case '\\':
				builder.Append(value: "\\\\");
				break;
			case '\b':
				builder.Append(value: "\\b");
				break;
			case '\f':
				builder.Append(value: "\\f");
				break;
			case '\n':
				builder.Append(value: "\\n");
				break;
			case '\r':
				builder.Append(value: "\\r");
				break;
			case '\t':
				builder.Append(value: "\\t");
				break;
			// The forward slash is escaped too, which JSON allows but does not require.
			case '/':
				builder.Append(value: "\\/");
				break;
			default:
				if (c < ' ')
				{
					builder.Append(value: "\\u");
					builder.Append(((int)c).ToString("X4", CultureInfo.InvariantCulture));
				}
				else
				{
					builder.Append(c);
				}
				break;
			}
			num++;
		}
	}

	private void WriteNewLineAndIndent()
	{
		WriteNewLine();
		WriteIndent();
	}

	private void WriteIndent()
	{
		builder.Append(new string(' ', indentLevel * IndentSize));
	}

	private void WriteNewLine()
	{
		builder.Append(NewLine);
	}

	/// <summary>
	/// The value is converted to UTC first, so K writes Z, and seven fractional-second digits are
	/// always written.
	/// </summary>
	public static string FormatDateTime(DateTime dateTime)
	{
		return dateTime.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.fffffffK");
	}

	/// <summary>
	/// This uses TimeSpan's default format; for example, 1 hour 30 minutes gives 01:30:00.
	/// </summary>
	internal static string FormatTimeSpan(TimeSpan timeSpan)
	{
		return timeSpan.ToString();
	}
}
