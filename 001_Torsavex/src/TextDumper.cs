/*
 * Builds indented text in a StringBuilder from items, groups, entries and named properties, with
 * values written as dictionaries, lists or strings. The instance keeps the indent level, the line
 * separator, a compact flag and the indent width. WriteIndent and WriteNewLine append to the
 * builder directly, while the other writers and ToString go through vyxtnhgc.jomalnti with the
 * instance. FormatDate and FormatTimeSpan are static and use no instance state.
 */
using System;
using System.Text;
internal sealed class TextDumper
{
	/// <summary>
	/// Starts at 0, so WriteIndent appends an empty string until the level is raised.
	/// </summary>
	private int indentLevel = 0;
	private StringBuilder builder;
	private string newLine;
	private bool compact;
	private int indentSize;
	public string NewLine
	{
		get
		{
			return this.newLine;
		}
		set
		{
			this.newLine = value;
		}
	}
	public bool Compact
	{
		get
		{
			return this.compact;
		}
		set
		{
			this.compact = value;
		}
	}
	public int IndentSize
	{
		get
		{
			return this.indentSize;
		}
		set
		{
			this.indentSize = value;
		}
	}
	/// <summary>
	/// NewLine defaults to the platform separator and IndentSize to vyxtnhfs.jomalnso(7); callers
	/// can change both before writing.
	/// </summary>
	public TextDumper()
	{
		this.newLine = Environment.NewLine;
		this.builder = new StringBuilder();
		this.indentSize = vyxtnhfs.jomalnso(7);
	}
	public override string ToString()
	{
		return (string)vyxtnhgc.jomalnti(5707476, null, this, null);
	}
	public void WriteItem(vyxtngtx item)
	{
		object[] array = new object[]
		{
			item
		};
		// The MethodBase comes from this.GetType(), which for this sealed class is always
		// TextDumper.
		vyxtnhgc.jomalnti(5707842, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, array);
	}
	public void WriteGroup(vyxtngtw group)
	{
		object[] array = new object[]
		{
			group
		};
		vyxtnhgc.jomalnti(5709628, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, array);
	}
	public void WriteEntry(vyxtngtv entry)
	{
		object[] array = new object[]
		{
			entry
		};
		vyxtnhgc.jomalnti(5709345, null, this, array);
	}
	public void WriteProperty(string name, object value)
	{
		object[] array = new object[]
		{
			name,
			value
		};
		vyxtnhgc.jomalnti(5709005, null, this, array);
	}
	private void WriteValue(object value)
	{
		object[] array = new object[]
		{
			value
		};
		vyxtnhgc.jomalnti(5701842, null, this, array);
	}
	private void WriteDictionary(System.Collections.IDictionary dictionary)
	{
		object[] array = new object[]
		{
			dictionary
		};
		vyxtnhgc.jomalnti(5702975, null, this, array);
	}
	private void WriteList(System.Collections.IEnumerable items)
	{
		object[] array = new object[]
		{
			items
		};
		vyxtnhgc.jomalnti(5704231, null, this, array);
	}
	private void WriteString(string text)
	{
		object[] array = new object[]
		{
			text
		};
		vyxtnhgc.jomalnti(5704022, null, this, array);
	}
	private void WriteLine(string text)
	{
		object[] array = new object[]
		{
			text
		};
		vyxtnhgc.jomalnti(5705619, null, this, array);
	}
	private void WriteName(string text)
	{
		object[] array = new object[]
		{
			text
		};
		vyxtnhgc.jomalnti(5708426, null, this, array);
	}
	private void WriteSeparator()
	{
		vyxtnhgc.jomalnti(5705360, null, this, null);
	}
	/// <summary>
	/// Appends one character repeated indentLevel times indentSize, so level 2 with size 4 gives 8
	/// characters; a negative product makes the string constructor throw
	/// ArgumentOutOfRangeException.
	/// </summary>
	private void WriteIndent()
	{
		this.builder.Append(new string((char)vyxtnhfs.jomalnso(19), this.indentLevel * this.indentSize));
	}
	/// <summary>
	/// If NewLine has been set to null, this appends nothing, because StringBuilder.Append ignores
	/// a null string.
	/// </summary>
	private void WriteNewLine()
	{
		this.builder.Append(this.newLine);
	}
	public static string FormatDate(DateTime value)
	{
		object[] array = new object[]
		{
			value
		};
		return (string)vyxtnhgc.jomalnti(5705214, null, null, array);
	}
	/// <summary>
	/// Internal, unlike FormatDate, so only code in this assembly can call it; the TimeSpan is
	/// boxed for the call.
	/// </summary>
	internal static string FormatTimeSpan(TimeSpan value)
	{
		object[] array = new object[]
		{
			value
		};
		return (string)vyxtnhgc.jomalnti(5704913, null, null, array);
	}
}
