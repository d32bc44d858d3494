/*
 * Formats int and ulong values with a format string and parses them back. Each method forwards its
 * parameters as an object array to xigutmjg.qxuvogwr.
 */
namespace Torsavex.Licensing
{
    internal static class NumberFormatter
    {
        public static string Format(int value,
            string format)
        {
            object[] arguments = new object[] { value, format };
            return (string)
                xigutmjg.qxuvogwr(5578585, null, null, arguments);
        }
        public static string Format(ulong value,
            string format)
        {
            object[] arguments = new object[] { value, format };
            return (string)
                xigutmjg.qxuvogwr(5577999, null, null, arguments);
        }
        public static bool TryParse(string text,
            string format,
            out int value)
        {
            // The out value is set to zero and boxed into the array. The call may replace that
            // slot, and the value is read back from it afterwards, so an untouched slot leaves
            // value at zero.
            value = 0;
            object[] arguments = new object[] { text, format,
                value };
            bool result = (bool)xigutmjg.qxuvogwr(5577794, null, null, arguments);
            value = (int)arguments[2];
            return result;
        }
        public static bool TryParse(string text,
            string format,
            out ulong value)
        {
            // Uses the same round trip through arguments[2] as the int overload.
            value = 0ul;
            object[] arguments = new object[] { text, format,
                value };
            bool result = (bool)xigutmjg.qxuvogwr(5595542, null, null, arguments);
            value = (ulong)arguments[2];
            return result;
        }
    }
}
