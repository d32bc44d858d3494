/*
 * A Regex subclass whose constructors both run the pattern through PreparePattern before the base
 * Regex parses it.
 */
using System.Text.RegularExpressions;

namespace Torsavex.Licensing
{
    internal sealed partial class PatternRegex : Regex
    {
        public PatternRegex(string pattern) : base(PreparePattern(pattern)) { }
        public PatternRegex(string pattern, RegexOptions options) : base(PreparePattern(pattern), options) { }
    }
}
