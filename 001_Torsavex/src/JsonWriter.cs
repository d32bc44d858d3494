/*
 * Turns JsonNode trees and plain .NET values into JSON text collected in one StringBuilder, which
 * ToString returns. WriteValue picks a writer by runtime type, and the container writers call
 * WriteValue again for each member, so nesting is handled by recursion. indentLevel is shared
 * across that recursion: each container raises it before its members and lowers it before its
 * closing bracket. Line breaks and spaces are emitted only when Indented is set. Nothing clears
 * the builder, so the node classes use one writer per rendering.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

internal sealed class JsonWriter
{
	/// <summary>
	/// Nesting depth; WriteIndent multiplies it by IndentSize to get leading spaces.
	/// </summary>
	private int indentLevel;
	private StringBuilder builder;
	private string newLine;
	private bool indented;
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
	public bool Indented
	{
		get
		{
			return indented;
		}
		set
		{
			indented = value;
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
	/// <summary>
	/// Indented starts false, so output is compact unless a caller sets it.
	/// </summary>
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

	public void WriteObject(JsonObject value)
	{
		// Empty objects return early, so no line break is written inside them.
		if (value.Properties.Count == 0)
		{
			builder.Append(StringTable.Get("", 57750));
			return;
		}
		builder.Append('{');
		indentLevel++;
		for (int index = 0; index < value.Properties.Count; index++)
		{
			// The comma goes before every member but the first, so none trails.
			if (index != 0)
			{
				builder.Append(',');
			}
			JsonProperty property = value.Properties[index];
			if (Indented)
			{
				WriteLineIndent();
			}
			WriteProperty(property);
		}
		// The level drops before the final break, so the closing bracket lines up with the
		// parent's indent rather than the members'.
		indentLevel--;
		if (Indented)
		{
			WriteLineIndent();
		}
		builder.Append(StringTable.Get("", 60593));
	}

	public void WriteArray(JsonArray value)
	{
		WriteEnumerable(value.Items);
	}

	public void WriteProperty(JsonProperty property)
	{
		WriteProperty(property.Name, property.Value);
	}

	/// <summary>
	/// Names get the same escaping as string values.
	/// </summary>
	public void WriteProperty(string name, object value)
	{
		if (name == null)
		{
			throw new ArgumentNullException(StringTable.Get("", 61017));
		}
		WriteString(name);
		builder.Append(':');
		if (Indented)
		{
			builder.Append(' ');
		}
		WriteValue(value);
	}

	private void WriteValue(object value)
	{
		if (value == null)
		{
			builder.Append(StringTable.Get("", 63329));
			return;
		}
		// Value types are tested before string, since string is not a value type. Numbers and
		// other structs fall through to invariant-culture formatting, so the current culture's
		// decimal separator never appears.
		if (value is ValueType)
		{
			if (value is bool)
			{
				builder.Append(((bool)value) ? StringTable.Get("", 61865) : StringTable.Get("", 63244));
				return;
			}
			if (value is DateTime)
			{
				// WriteQuoted does no escaping, so the formatted text goes in as it is.
				WriteQuoted(FormatDateTime((DateTime)value));
				return;
			}
			if (value is TimeSpan)
			{
				WriteQuoted(FormatTimeSpan((TimeSpan)value));
				return;
			}
			if (value is Enum)
			{
				WriteQuoted(((Enum)value).ToString());
				return;
			}
			builder.AppendFormat(CultureInfo.InvariantCulture, StringTable.Get("", 63144), value);
			return;
		}
		if (value is string)
		{
			WriteString((string)value);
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
		// IDictionary must come before IEnumerable, since a dictionary is also enumerable and
		// would otherwise be written as a list of entries.
		if (value is IDictionary)
		{
			WriteDictionary((IDictionary)value);
			return;
		}
		if (value is IEnumerable)
		{
			WriteEnumerable((IEnumerable)value);
			return;
		}
		WriteString(string.Format(CultureInfo.InvariantCulture, StringTable.Get("", 63144), value));
	}

	private void WriteDictionary(IDictionary dictionary)
	{
		if (dictionary.Count == 0)
		{
			builder.Append(StringTable.Get("", 60097));
			return;
		}
		builder.Append('{');
		indentLevel++;
		int count = 0;
		foreach (DictionaryEntry entry in dictionary)
		{
			// Entries with non-string keys are skipped, and count only advances for written
			// entries, so commas stay correct.
			if (entry.Key is string)
			{
				if (count++ != 0)
				{
					builder.Append(',');
				}
				if (Indented)
				{
					WriteLineIndent();
				}
				WriteProperty((string)entry.Key, entry.Value);
			}
		}
		indentLevel--;
		if (Indented)
		{
			WriteLineIndent();
		}
		builder.Append('}');
	}

	private void WriteEnumerable(IEnumerable items)
	{
		builder.Append('[');
		indentLevel++;
		int count = 0;
		foreach (object item in items)
		{
			if (count++ != 0)
			{
				builder.Append(',');
			}
			if (Indented)
			{
				WriteLineIndent();
			}
			WriteValue(item);
		}
		indentLevel--;
		// An empty sequence adds no break, so it stays on one line even when indented.
		if (Indented && count != 0)
		{
			WriteLineIndent();
		}
		builder.Append(']');
	}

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
		string text = value;
		// Quote, slash and backslash get a backslash prefix. Named control characters map to table
		// texts, and any other character below space is written as a table prefix followed by its
		// code.
		for (int index = 0; index < text.Length; index++)
		{
			char c = text[index];
			switch (c)
			{
			case '"':
			case '/':
			case '\\':
				builder.Append('\\');
				builder.Append(c);
				break;
			case '\b':
				builder.Append(StringTable.Get("", 62721));
				break;
			case '\t':
				builder.Append(StringTable.Get("", 59033));
				break;
			case '\n':
				builder.Append(StringTable.Get("", 61774));
				break;
			case '\f':
				builder.Append(StringTable.Get("", 58048));
				break;
			case '\r':
				builder.Append(StringTable.Get("", 58533));
				break;
			default:
				if (c < ' ')
				{
					builder.Append(StringTable.Get("", 62712));
					int code = c;
					builder.Append(code.ToString(StringTable.Get("", 57418), CultureInfo.InvariantCulture));
				}
				else
				{
					builder.Append(c);
				}
				break;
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
		// Example: level 2 with IndentSize 4 gives 8 spaces.
		builder.Append(new string(' ', indentLevel * IndentSize));
	}

	private void WriteNewLine()
	{
		builder.Append(NewLine);
	}

	public static string FormatDateTime(DateTime value)
	{
		// Converting to UTC first makes the same instant format identically whatever the local
		// time zone.
		return value.ToUniversalTime().ToString(StringTable.Get("", 62416));
	}

	internal static string FormatTimeSpan(TimeSpan value)
	{
		return value.ToString();
	}
}
