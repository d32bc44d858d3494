/*
 * Builds JSON text in one StringBuilder that ToString returns; every Write method appends to it
 * and nothing clears it, so successive writes concatenate. Objects, dictionaries and lists open a
 * bracket, raise openBrackets, write members separated by commas, then lower openBrackets before
 * closing. When isObjectPrettyPrint is set, LineBreak puts each member on its own line, indented
 * by openBrackets times maxIndent spaces. Property names are escaped by EvaluateString, while each
 * value is handed to EvaluateObject.
 */
namespace Torsavex.Licensing
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Text;

    internal sealed partial class JsonWriter
    {
        private readonly StringBuilder jsonResult;
        private bool objectPrettyPrint;
        private int maxIndent;
        private string newLineText;
        /// <summary>
        /// Current nesting depth: raised on each opening bracket and lowered before the matching
        /// closing one; it sets the indentation width.
        /// </summary>
        private int openBrackets;

        /// <summary>
        /// Defaults are the platform line ending and 4 spaces per nesting level; pretty printing
        /// stays off until isObjectPrettyPrint is set.
        /// </summary>
        public JsonWriter()
        {
            this.jsonResult = new StringBuilder();
            this.newLineText = Environment.NewLine;
            this.maxIndent = 4;
        }

        public static string EvaluateDateTime(DateTime timestamp)
        {
            // Converts to UTC first (a value of unspecified kind is treated as local) and formats
            // with the "u" pattern, yyyy-MM-dd HH:mm:ssZ, so the text does not depend on the
            // machine's time zone or culture.
            return timestamp.ToUniversalTime().ToString("u");
        }

        internal static string EvaluateTimeSpan(TimeSpan ts)
        {
            // Uses the constant TimeSpan format, so 1 day and 2 hours becomes 1.02:00:00.
            return ts.ToString();
        }

        /// <summary>
        ///     Escreve uma propriedade (nome e valor) em JSON.
        /// </summary>
        public void WriteProperty(string name, object value)
        {
            // The check runs before anything is appended, so a null name leaves the buffer
            // unchanged.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // The name is escaped, so a/b is written as "a\/b".
            this.WriteString(name);
            this.jsonResult.Append(':');

            // Pretty mode adds one space after the colon, giving "name": value instead of
            // "name":value.
            if (this.objectPrettyPrint == true)
            {
                this.jsonResult.Append(' ');
            }

            this.EvaluateObject(value);
        }

        /// <summary>
        ///     Escreve um objeto como resultado da conversão para JSON.
        /// </summary>
        /// <param name="dic">Objeto a ser convertido.</param>
        private void WriteObject(IDictionary dic)
        {
            // An empty dictionary yields {} in either mode without touching openBrackets.
            int countItem = dic.Count;
            if (countItem == 0)
            {
                this.jsonResult.Append(@"{}");
                return;
            }

            this.jsonResult.Append('{');
            this.openBrackets++;

            int evaluator = 0;
            IDictionaryEnumerator enumerator = dic.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    DictionaryEntry entry = (DictionaryEntry) enumerator.Current;
                    // Entries whose key is not a string are skipped, and evaluator counts only
                    // written entries, so commas stay correct; a dictionary with only non-string
                    // keys still gets braces, with a line break between them in pretty mode.
                    if (entry.Key is string)
                    {
                        // The comma comes before every entry but the first and before the line
                        // break, so in pretty mode each line ends with its comma.
                        if (evaluator++ != 0)
                        {
                            this.jsonResult.Append(',');
                        }

                        if (this.objectPrettyPrint == true)
                        {
                            this.LineBreak();
                        }

                        this.WriteProperty((string) entry.Key, entry.Value);
                    }
                }
            }
            finally
            {
                // Disposes the enumerator as foreach would, even when writing a value throws.
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            // Lowered before the final line break so the closing brace lines up with the line
            // holding the opening one.
            this.openBrackets--;

            if (this.objectPrettyPrint == true)
            {
                this.LineBreak();
            }

            this.jsonResult.Append('}');
        }

        /// <summary>
        ///     Escreve um enumerador como resultado da conversão para JSON.
        /// </summary>
        /// <param name="ienum"> Enumerador a ser convertido.</param>
        private void WriteObject(IEnumerable ienum)
        {
            // There is no early return for empty input here; evaluator instead tells the closing
            // step whether anything was written.
            int evaluator = 0;
            this.jsonResult.Append('[');
            this.openBrackets++;

            IEnumerator enumerator = ienum.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    object current = enumerator.Current;
                    if (evaluator++ != 0)
                    {
                        this.jsonResult.Append(',');
                    }

                    if (this.objectPrettyPrint == true)
                    {
                        this.LineBreak();
                    }

                    this.EvaluateObject(current);
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            this.openBrackets--;

            // The closing break is skipped for an empty list, so it prints [] in both modes, while
            // each item of a non-empty list gets its own indented line.
            if (this.objectPrettyPrint == true && evaluator != 0)
            {
                this.LineBreak();
            }

            this.jsonResult.Append(']');
        }

        /// <summary>
        ///     Escreve um texto entre aspas, sem escapar caracteres.
        /// </summary>
        /// <param name="text"> Texto a ser escrito.</param>
        private void WriteObject(string text)
        {
            this.jsonResult.Append('"');
            this.jsonResult.Append(text);
            this.jsonResult.Append('"');
        }

        private void WriteString(string str)
        {
            this.jsonResult.Append('"');
            this.EvaluateString(str);
            this.jsonResult.Append('"');
        }

        private void EvaluateString(string str)
        {
            // A null str makes foreach throw a NullReferenceException; WriteProperty's null check
            // keeps names from reaching here as null.
            foreach (char ch in str)
            {
                if (ch == '\\')
                {
                    this.jsonResult.Append(@"\\");
                    continue;
                }
                if (ch == '/')
                {
                    this.jsonResult.Append(@"\/");
                    continue;
                }
                if (ch == '"')
                {
                    this.jsonResult.Append("\\\"");
                    continue;
                }
                switch (ch)
                {
                    case '\r':
                        this.jsonResult.Append(@"\r");
                        break;
                    case '\n':
                        this.jsonResult.Append(@"\n");
                        break;
                    case '\t':
                        this.jsonResult.Append(@"\t");
                        break;
                    case '\b':
                        this.jsonResult.Append(@"\b");
                        break;
                    case '\f':
                        this.jsonResult.Append(@"\f");
                        break;
                    default:
                        if (ch < ' ')
                        {
                            this.jsonResult.Append(@"\u00");
                            this.jsonResult.Append(((int) ch).ToString("X2", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            this.jsonResult.Append(ch);
                        }
                        break;
                }
            }
        }

        /// <summary>
        ///     Escreve uma quebra de linha.
        /// </summary>
        private void LineBreak()
        {
            // Line ending first, then indentation, so the next token starts at the current depth.
            this.WriteNewLine();
            this.IndentLevel();
        }

        /// <summary>
        ///     Escreve a indentação do nível atual.
        /// </summary>
        private void IndentLevel()
        {
            // At depth 2 with the default width of 4 this appends 8 spaces; depth 0 appends
            // nothing.
            this.jsonResult.Append(new string(' ', this.openBrackets * this.maxIndent));
        }

        /// <summary>
        ///     Escreve uma nova linha.
        /// </summary>
        private void WriteNewLine()
        {
            this.jsonResult.Append(this.newLineText);
        }

        /// <returns>Retorna o texto convertido em objeto JSON.</returns>
        public override string ToString()
        {
            return this.jsonResult.ToString();
        }

        /// <summary>
        ///     Escreve um objeto <see cref="JsonArray" /> em JSON.
        /// </summary>
        /// <param name="object2write"> Objeto a ser convertido e escrito.</param>
        public void WriteArray(JsonArray object2write)
        {
            // The list goes through the IEnumerable overload, so a JsonArray is written as [...]
            // with each item passed to EvaluateObject.
            this.WriteObject(object2write.Property);
        }

        /// <summary>
        ///     Escreve um objeto com suas propriedades em JSON.
        /// </summary>
        public void WriteObject(JsonObject objetosJson)
        {
            // Properties is read by Count and index, so members appear in list order; an empty
            // object gives {} in either mode.
            if (objetosJson.Properties.Count == 0)
            {
                this.jsonResult.Append("{}");
                return;
            }

            this.jsonResult.Append('{');

            this.openBrackets++;
            for (int i = 0; i < objetosJson.Properties.Count; i++)
            {
                if (i != 0)
                {
                    this.jsonResult.Append(',');
                }

                JsonValue property = objetosJson.Properties[i];
                if (this.objectPrettyPrint == true)
                {
                    this.LineBreak();
                }

                // Resolves to the JsonValue overload, which writes name:value through
                // WriteProperty.
                this.WriteObject(property);
            }
            this.openBrackets--;

            if (this.objectPrettyPrint == true)
            {
                this.LineBreak();
            }

            this.jsonResult.Append("}");
        }

        /// <summary>
        ///     Escreve um objeto <see cref="JsonValue" /> em JSON.
        /// </summary>
        public void WriteObject(JsonValue object2write)
        {
            // A null name makes WriteProperty throw ArgumentNullException.
            this.WriteProperty(object2write.name, object2write.Property);
        }

        public bool isObjectPrettyPrint
        {
            get
            {
                return this.objectPrettyPrint;
            }
            set
            {
                this.objectPrettyPrint = value;
            }
        }

        /// <summary>
        /// IndentLevel multiplies this by the nesting depth, so a value of 2 gives two spaces per
        /// level.
        /// </summary>
        public int maxIndentedLevels
        {
            get
            {
                return this.maxIndent;
            }
            set
            {
                this.maxIndent = value;
            }
        }

        /// <summary>
        /// WriteNewLine appends this as is at every pretty-print break.
        /// </summary>
        public string newLine
        {
            get
            {
                return this.newLineText;
            }
            set
            {
                this.newLineText = value;
            }
        }
    }
}
