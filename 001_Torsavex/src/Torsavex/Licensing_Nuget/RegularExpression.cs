/*
 * A Regex subclass that compiles a simple wildcard pattern into an anchored expression, where ?
 * matches one character and * matches any run of characters.
 */
using System;
using System.Text.RegularExpressions;

namespace Torsavex.Licensing_Nuget
{
    internal sealed class RegularExpression : Regex
    {
        public static string SafeRegular(string value)
        {
            // For example, "a.b*" is escaped to "a\.b\*" and then becomes "^a\.b.*$". The dot
            // stays literal, and the match must cover the whole string.
            return @"^" + Escape(value).Replace(@"\?", ".").Replace(@"\*", ".*") + @"$";
        }

        public static bool IsRegularExpression(string value)
        {
            return value.IndexOfAny(@"*?".ToCharArray()) != -1;
        }

        public RegularExpression(string pattern) : base(SafeRegular(pattern))
        { }

        public RegularExpression(string pattern, RegexOptions options) : base(SafeRegular(pattern), options)
        { }
    }
}
