/*
 * Provides a reflection-based deep copier and a small JSON model with a text writer. ObjectCloner
 * walks an object graph recursively: it returns primitives, enums and strings unchanged, rebuilds
 * arrays element by element and copies every instance field of other objects. JsonProperty and
 * JsonArray derive from JsonNode, and their ToString methods create a JsonWriter, copy the node's
 * Indented flag onto it and write themselves. JsonWriter appends everything to one StringBuilder
 * and tracks nesting depth in a level counter that indentation reads, so each writer method
 * decrements level itself before writing its closing bracket.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
internal static class ObjectCloner

{

/// <summary>
/// Rejects a null root; nulls found deeper in the graph are handled by CloneObject instead.
/// </summary>
public static T Clone<T>(T source)
{
if (source == null) throw new ArgumentNullException((iiykpqeg.cpuhcaaz("M&,%_<:V$  =]u{1,(w1>mZ%<0~", 58495)));
return (T)CloneObject(source);
}

private static object CloneObject(object source)
{
if (source == null) return null;
Type type = source.GetType();
// Strings are immutable, so sharing the same instance between source and copy cannot leak later
// changes.
if (type.IsPrimitive || type.IsEnum || type == (typeof(string))) return source;
if (type.IsArray)
{
Type elementType = Type.GetType(type.FullName.Replace((iiykpqeg.cpuhcaaz("x,,6m", 57671)), string.Empty));
Array sourceArray = source as Array;
Array copy = Array.CreateInstance(elementType, sourceArray.Length);
for (int index = 0; index < sourceArray.Length; index++)
{
// Each element is cloned recursively, so arrays of objects get new element instances rather than
// shared references.
copy.SetValue((CloneObject(sourceArray.GetValue(index))), index);
}
return copy;
}
if (type.IsClass || type.IsValueType)
{
// Activator.CreateInstance(Type) needs a public parameterless constructor for reference types;
// value types always have one.
object clone = Activator.CreateInstance((source.GetType()));
List<FieldInfo> fieldList = new List<FieldInfo>();
// DeclaredOnly is applied on each type up the base chain because GetFields on the derived type
// alone does not return private fields declared in base classes.
for (Type t = type; t != null; t = t.BaseType) fieldList.AddRange(t.GetFields((BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)));
FieldInfo[] fields = fieldList.ToArray();
for (int index = 0; index < fields.Length; index++)
{
FieldInfo field = fields[index];
object value = field.GetValue(source);
// Null fields are skipped, so the clone keeps whatever value its constructor gave that field.
if (value != null) field.SetValue(clone, CloneObject(value));
}
return clone;
}
return source;
}
}
internal sealed partial class JsonWriter

{

/// <summary>
/// Current nesting depth; WriteIndent emits level * IndentSize spaces, e.g. depth 2 with the
/// default size of 4 gives 8 spaces.
/// </summary>
private int level;
private System.Text.StringBuilder builder;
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
public JsonWriter()
{
builder = new System.Text.StringBuilder();
NewLine = (System.Environment.NewLine);
IndentSize = 4;
}

public override string ToString()
{
return builder.ToString();
}

public void WriteObject(iiykpptx value)
{
int index = 0;
if (value.iuvdjcuy.Count == 0)
{
builder.Append(iiykpqeg.cpuhcaaz("", 59045));
return;
}
builder.Append('{');
level++;
for (index = 0; index < value.iuvdjcuy.Count; index++)
{
// A comma goes before every property except the first, so no trailing comma is written.
if (index != 0) builder.Append(',');
if (Indented) WriteNewLineAndIndent();
WriteProperty(value.iuvdjcuy[index]);
}
// Depth is lowered before the final line break so the closing brace lines up with the parent, not
// with the members.
level--;
if (Indented) WriteNewLineAndIndent();
builder.Append(iiykpqeg.cpuhcaaz("", 62623));
}

public void WriteArray(JsonArray value)
{
WriteEnumerable(value.Items);
}

public void WriteProperty(JsonProperty value)
{
WriteMember(value.Name, value.Value);
}

public void WriteMember(string name, object value)
{
if (name == null) throw new ArgumentNullException((iiykpqeg.cpuhcaaz("", 59102)));
WriteName(name);
builder.Append(':');
if (Indented) builder.Append(' ');
yyisaffn(value);
}

private void WriteDictionary(IDictionary dictionary)
{
int count = 0;
if (dictionary.Count == 0)
{
builder.Append(iiykpqeg.cpuhcaaz("", 61890));
return;
}
builder.Append('{');
level++;
foreach (System.Collections.DictionaryEntry entry in dictionary)
{
// Entries whose key is not a string are dropped, and count grows only for written entries, so
// comma placement stays correct.
if (!(entry.Key is string)) continue;
if (count++ != 0) builder.Append(',');
if (Indented) WriteNewLineAndIndent();
WriteMember(((string) entry.Key), entry.Value);
}
level--;
if (Indented) WriteNewLineAndIndent();
builder.Append('}');
}

private void WriteEnumerable(IEnumerable items)
{
int count = 0;
builder.Append('[');
level++;
foreach (object item in items)
{
if (count++ != 0) builder.Append(',');
if (Indented) WriteNewLineAndIndent();
yyisaffn(item);
}
level--;
// An empty sequence gets no line break, so it is written as [] on one line even when indenting.
if (Indented && count != 0) WriteNewLineAndIndent();
builder.Append(']');
}

private void WriteName(string name)
{
builder.Append('"');
WriteEscaped(name);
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
for (int index = 0; index < value.Length; index++)
{
char character = value[index];
switch (character)
{
case '"':
case '\\':
// The forward slash is escaped as well; JSON allows this and readers decode it back to a plain
// slash.
case '/':
builder.Append('\\');
builder.Append(character);
break;
case '\b':
builder.Append((iiykpqeg.cpuhcaaz("", 58767)));
break;
case '\t':
builder.Append((iiykpqeg.cpuhcaaz("", 61019)));
break;
case '\n':
builder.Append((iiykpqeg.cpuhcaaz("", 62756)));
break;
case '\f':
builder.Append((iiykpqeg.cpuhcaaz("", 62971)));
break;
case '\r':
builder.Append((iiykpqeg.cpuhcaaz("", 58300)));
break;
default:
// Control characters without a short escape are written as a prefix followed by their character
// code, formatted with the invariant culture.
if (character < ' ')
{
builder.Append(iiykpqeg.cpuhcaaz("", 58832));
builder.Append(((int) character).ToString((iiykpqeg.cpuhcaaz("", 59011)), (CultureInfo.InvariantCulture)));
}
else
 builder.Append(character);
break;
}
}
}

private void WriteNewLineAndIndent()
{
WriteNewLine();
WriteIndent();
}

private void WriteIndent()
{
builder.Append(new string(' ', level * IndentSize));
}

private void WriteNewLine()
{
builder.Append(NewLine);
}

public static string FormatDate(DateTime value)
{
// Converting to UTC first keeps the text independent of the machine's time zone; values of
// Unspecified kind are treated as local time.
return (value.ToUniversalTime().ToString((iiykpqeg.cpuhcaaz("", 57962))));
}

internal static string FormatTimeSpan(TimeSpan value)
{
// The default TimeSpan format is culture-invariant, e.g. 1 day 2 hours gives 1.02:00:00.
return value.ToString();
}
}
internal abstract class JsonNode

{

/// <summary>
/// Copied onto the JsonWriter by the subclasses' ToString methods.
/// </summary>
private bool indented;
public abstract void Add(object item);

public static JsonNode Parse(string text)
{
if (text == null) throw new ArgumentNullException((iiykpqeg.cpuhcaaz("K!#+<>\\+,0/uun%?~(k)0+,<0~", 63260)));
iiykpptz parser = new iiykpptz();
return parser.excqtufn(text);
}

public virtual bool IsObject
{
get
 {
return false;
}
}
public virtual bool IsArray
{
get
 {
return false;
}
}
public virtual bool IsProperty
{
get
 {
return false;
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
protected JsonNode()
{
}
}
internal sealed class JsonProperty: JsonNode

{

private string name;
private object value;
public string Name
{
get
 {
return name;
}
set
 {
name = value;
}
}
public object Value
{
get
 {
return value;
}
set
 {
this.value = value;
}
}
public override bool IsProperty
{
get
 {
return true;
}
}
public JsonProperty(string name)
{
if (name == null) throw new ArgumentNullException((iiykpqeg.cpuhcaaz("", 61637)));
Name = name;
}

public JsonProperty(string name, object value): this(name)
{
Value = value;
}

public override void Add(object item)
{
// When Value holds an array, items are appended to it; otherwise each Add replaces the previous
// Value.
if (Value is JsonArray) ((JsonArray) Value).Add(item);
else
 Value = item;
}

public override string ToString()
{
JsonWriter writer = new JsonWriter();
writer.Indented = Indented;
writer.WriteProperty(this);
return writer.ToString();
}
}
internal sealed class JsonArray: JsonNode

{

private System.Collections.Generic.List<object> items;
public System.Collections.Generic.List<object> Items
{
get
 {
return items;
}
set
 {
items = value;
}
}
public override bool IsArray
{
get
 {
return true;
}
}
public JsonArray()
{
Items = new System.Collections.Generic.List<object>();
}

public override void Add(object item)
{
Items.Add(item);
}

public override string ToString()
{
JsonWriter writer = new JsonWriter();
writer.Indented = Indented;
writer.WriteArray(this);
return writer.ToString();
}
}
