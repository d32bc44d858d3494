/*
 * Builds JSON text into a StringBuilder owned by the writer. Every writing member except
 * WriteIndent and WriteNewLine forwards its arguments, packed into an object array, with this
 * writer to MSRStorage.Property and casts any result back. Indentation and line breaks are
 * appended directly, using the NewLine, UseIndentation and IndentSize settings. The date and
 * time-span formatters are static and forward without an instance.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class JsonWriter
    {
        private int _indentLevel;

        /// <summary>
        /// Created once in the constructor; WriteIndent and WriteNewLine append to it directly.
        /// </summary>
        private StringBuilder _builder;

        private string _newLine;

        /// <summary>
        /// Not set by the constructor, so it starts false until a caller turns it on.
        /// </summary>
        private bool _useIndentation;

        private int _indentSize;

        public string NewLine
        {
            get => _newLine;
            set => _newLine = value;
        }

        public bool UseIndentation
        {
            get => _useIndentation;
            set => _useIndentation = value;
        }

        public int IndentSize
        {
            get => _indentSize;
            set => _indentSize = value;
        }

        /// <summary>
        /// Defaults are an empty builder, the platform line ending from Environment.NewLine and an
        /// indent width read from NumberStorage; indentation stays off.
        /// </summary>
        public JsonWriter()
        {
            _builder = new StringBuilder();
            NewLine = Environment.NewLine;
            IndentSize = NumberStorage.Get(7);
        }

        public override string ToString()
        {
            return (string) MSRStorage.Property(4469245, null, this, null);
        }

        public void Write(JsonObject value)
        {
            var a = new object[] {value};
            // The JsonObject and JsonArray overloads also pass their own MethodBase, resolved
            // against the writer's runtime type, where the JsonValue overload and the other
            // members pass null.
            MSRStorage.Property(4466980, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, a);
        }

        public void Write(JsonArray value)
        {
            var a = new object[] {value};
            MSRStorage.Property(4470505, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, a);
        }

        public void Write(JsonValue value)
        {
            var a = new object[] {value};
            MSRStorage.Property(4469889, null, this, a);
        }

        public void WriteProperty(string name, object value)
        {
            var a = new object[] {name, value};
            MSRStorage.Property(4470061, null, this, a);
        }

        private void WriteValue(object value)
        {
            var a = new object[] {value};
            MSRStorage.Property(4471088, null, this, a);
        }

        private void WriteDictionary(IDictionary value)
        {
            var a = new object[] {value};
            MSRStorage.Property(4472216, null, this, a);
        }

        private void WriteEnumerable(IEnumerable value)
        {
            var a = new object[] {value};
            MSRStorage.Property(4472971, null, this, a);
        }

        private void WriteString(string value)
        {
            var a = new object[] {value};
            MSRStorage.Property(4473254, null, this, a);
        }

        private void WriteName(string value)
        {
            var a = new object[] {value};
            MSRStorage.Property(4470678, null, this, a);
        }

        private void WriteRaw(string value)
        {
            var a = new object[] {value};
            MSRStorage.Property(4474318, null, this, a);
        }

        private void WriteSeparator()
        {
            MSRStorage.Property(4465790, null, this, null);
        }

        private void WriteIndent()
        {
            // Pads with _indentLevel times IndentSize copies of a character from NumberStorage;
            // for example, level 2 with IndentSize 4 appends eight. Level 0 appends nothing, and a
            // negative product makes the string constructor throw ArgumentOutOfRangeException.
            _builder.Append(new string((char) NumberStorage.Get(19), _indentLevel * IndentSize));
        }

        private void WriteNewLine()
        {
            // A null NewLine appends nothing, since StringBuilder ignores a null string.
            _builder.Append(NewLine);
        }

        public static string FormatDate(DateTime value)
        {
            var a = new object[] {value};
            // Static, so null goes in the instance slot.
            return (string) MSRStorage.Property(4462144, null, null, a);
        }

        internal static string FormatTimeSpan(TimeSpan value)
        {
            var a = new object[] {value};
            return (string) MSRStorage.Property(4461721, null, null, a);
        }
    }
}
