/*
 * Builds text for object, array and property nodes in a StringBuilder, with a settable newline, a
 * Compact flag and an indent level. The public write methods and the private helpers for values,
 * dictionaries, sequences, strings, text and lines forward to tpiafpag.dxjhsevk. WriteIndent and
 * WriteNewLine append to the builder directly. The builder is created once per writer and is only
 * appended to here, never cleared.
 */
using System;
using System.Reflection;
using System.Text;
using tpiafpag = global::liaswrcndgh_lwfdavcap.tpiafpag;

internal sealed class ObjectTextWriter
{
  /// <summary>
  /// Multiplied by IndentLevel in WriteIndent to give the count of indent characters.
  /// </summary>
  private int _indentSize;
  private StringBuilder _builder;
  private string _newLine;
  private bool _compact;
  /// <summary>
  /// Current nesting depth; public, so callers can change it between writes.
  /// </summary>
  private int _indentLevel;

  public string NewLine
  {
    get => this._newLine;
    set => this._newLine = value;
  }

  public bool Compact
  {
    get => this._compact;
    set => this._compact = value;
  }

  public int IndentLevel
  {
    get => this._indentLevel;
    set => this._indentLevel = value;
  }

  public ObjectTextWriter()
  {
    this._builder = new StringBuilder();
    // Defaults to the platform line ending, "\r\n" on Windows and "\n" on Unix-like systems.
    this.NewLine = Environment.NewLine;
    // The starting level comes from tpiafozw.dxjhseuq(7) rather than zero.
    this.IndentLevel = tpiafozw.dxjhseuq(7);
  }

  /// <summary>
  /// Passes only the instance, with no arguments.
  /// </summary>
  public override string ToString()
  {
    return (string) tpiafpag.dxjhsevk(6800741, (MethodBase) null, (object) this, (object[]) null);
  }

  /// <summary>
  /// WriteObject and WriteArray also pass their MethodBase resolved against GetType(), which is
  /// always ObjectTextWriter because the class is sealed.
  /// </summary>
  public void WriteObject(tpiafooh node)
  {
    object[] args = new object[1]{ (object) node };
    tpiafpag.dxjhsevk(6800261, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, args);
  }

  public void WriteArray(tpiafoog node)
  {
    object[] args = new object[1]{ (object) node };
    tpiafpag.dxjhsevk(6800029, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, args);
  }

  public void WriteProperty(PropertyNode node)
  {
    object[] args = new object[1]{ (object) node };
    tpiafpag.dxjhsevk(6798826, (MethodBase) null, (object) this, args);
  }

  /// <summary>
  /// Name and value travel as two boxed arguments, with the value left as object.
  /// </summary>
  public void WriteNamedValue(string name, object value)
  {
    object[] args = new object[2]
    {
      (object) name,
      (object) value
    };
    tpiafpag.dxjhsevk(6798349, (MethodBase) null, (object) this, args);
  }

  private void WriteValue(object value)
  {
    object[] args = new object[1]{ value };
    tpiafpag.dxjhsevk(6797374, (MethodBase) null, (object) this, args);
  }

  private void WriteDictionary(System.Collections.IDictionary dictionary)
  {
    object[] args = new object[1]{ (object) dictionary };
    tpiafpag.dxjhsevk(6796531, (MethodBase) null, (object) this, args);
  }

  private void WriteEnumerable(System.Collections.IEnumerable items)
  {
    object[] args = new object[1]{ (object) items };
    tpiafpag.dxjhsevk(6801022, (MethodBase) null, (object) this, args);
  }

  private void WriteString(string text)
  {
    object[] args = new object[1]{ (object) text };
    tpiafpag.dxjhsevk(6797193, (MethodBase) null, (object) this, args);
  }

  private void WriteText(string text)
  {
    object[] args = new object[1]{ (object) text };
    tpiafpag.dxjhsevk(6804612, (MethodBase) null, (object) this, args);
  }

  private void WriteLine(string text)
  {
    object[] args = new object[1]{ (object) text };
    tpiafpag.dxjhsevk(6810422, (MethodBase) null, (object) this, args);
  }

  private void StartLine()
  {
    tpiafpag.dxjhsevk(6808827, (MethodBase) null, (object) this, (object[]) null);
  }

  private void WriteIndent()
  {
    // Appends one character, from tpiafozw.dxjhseuq(19), repeated _indentSize * IndentLevel times.
    // For example, a size of 2 at level 3 writes 6 characters, and a zero product writes nothing.
    // A negative product makes the string constructor throw ArgumentOutOfRangeException.
    this._builder.Append(new string((char) tpiafozw.dxjhseuq(19), this._indentSize * this.IndentLevel));
  }

  /// <summary>
  /// Reads the NewLine property on each call, so a changed NewLine applies from the next line; a
  /// null NewLine appends nothing.
  /// </summary>
  private void WriteNewLine() => this._builder.Append(this.NewLine);

  /// <summary>
  /// Static, so null is passed as the instance; the DateTime is boxed on the way in.
  /// </summary>
  public static string FormatDate(DateTime value)
  {
    object[] args = new object[1]{ (object) value };
    return (string) tpiafpag.dxjhsevk(6809589, (MethodBase) null, (object) null, args);
  }

  /// <summary>
  /// Internal, unlike FormatDate; the TimeSpan is boxed the same way.
  /// </summary>
  internal static string FormatTimeSpan(TimeSpan value)
  {
    object[] args = new object[1]{ (object) value };
    return (string) tpiafpag.dxjhsevk(6809303, (MethodBase) null, (object) null, args);
  }
}
