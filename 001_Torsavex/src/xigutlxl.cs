/*
 * A Regex subclass whose constructors pass the caller's pattern through xlaikovc before Regex sees
 * it. The expression that is compiled and matched is therefore whatever string xlaikovc returns,
 * not the pattern as written.
 */
using System.Text.RegularExpressions;

internal sealed class xigutlxl :
    Regex
{
    public static string xlaikovc(string pattern)
    {
        object[] args = new object[] { pattern };
        return (string)xigutmjg.qxuvogwr(5309728, null, null, args);
    }

    public static bool xlaikovd(string pattern)
    {
        object[] args = new object[] { pattern };
        return (bool)xigutmjg.qxuvogwr(5309475, null, null, args);
    }

    /// <summary>
    /// xlaikovc runs inside the base-constructor call, before any Regex state exists. If it returns
    /// null or an invalid pattern, the Regex constructor throws.
    /// </summary>
    public xigutlxl(string pattern) :
        base(xlaikovc(pattern))
    {
    }

    public xigutlxl(string pattern, RegexOptions options) :
        base(xlaikovc(pattern), options)
    {
    }
}
