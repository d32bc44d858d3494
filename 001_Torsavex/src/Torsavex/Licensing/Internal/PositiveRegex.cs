/*
 * Regex subclass whose constructors pass the pattern through Preprocess before the base Regex
 * compiles it.
 */
using System.Text.RegularExpressions;

namespace Torsavex.Licensing.Internal
{
  internal sealed partial class PositiveRegex : Regex
  {
    public PositiveRegex(string pattern) : base(Preprocess(pattern)) { }
    public PositiveRegex(string pattern, RegexOptions options) : base(Preprocess(pattern), options) { }
  }
}
