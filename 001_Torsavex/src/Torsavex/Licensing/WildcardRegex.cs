/*
 * A Regex built from a wildcard string. ToPattern escapes regex metacharacters and anchors the
 * pattern with ^ and $, so the whole input must match. Each / in the pattern matches either a
 * forward slash or a backslash.
 */
using System;
using System.Text.RegularExpressions;

namespace Torsavex.Licensing
{
    internal sealed class WildcardRegex : Regex
    {
        public static String ToPattern(String wildcard)
        {
            return "^" + Regex.Escape(wildcard).Replace("/", "[\\\\/]").Replace("/[\\\\/]", "[/\\\\]") + "$";
        }
        public static bool HasWildcards(String wildcard)
        {
            return (wildcard.IndexOfAny(new Char[] { '*', '?' }) != -1);
        }
        public WildcardRegex(String wildcard) : base(ToPattern(wildcard))
        {
        }
        public WildcardRegex(String wildcard, RegexOptions options) : base(ToPattern(wildcard), options)
        {
        }
    }
}
