/*
 * Format and Encode each pass the text and a length limit, defaulting to 10000, to
 * Interpreter.Invoke and return the result as a string.
 */
namespace Torsavex.Licensing
{
    internal sealed class TextFormatter
    {
        public static string Format(string text, int limit = 10000)
        {
            object[] args = new object[] { text, limit };
            return (string)Interpreter.Invoke(4533756, null, null, args);
        }
    }

    internal sealed class TextEncoder
    {
        public static string Encode(string text, int limit = 10000)
        {
            object[] args = new object[] { text, limit };
            return (string)Interpreter.Invoke(4526092, null, null, args);
        }
    }
}
