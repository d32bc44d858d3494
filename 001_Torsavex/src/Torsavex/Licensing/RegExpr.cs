/*
 * Regex subclass whose constructors pass every pattern through Optimize before the base Regex
 * constructor receives it, with or without options.
 */
using System.Text.RegularExpressions;

namespace Torsavex.Licensing
{
    internal sealed partial class RegExpr : Regex
    {
        public RegExpr(string _Text)
            : base(Optimize(_Text))
        {
        }

        public RegExpr(string _Text, RegexOptions _RegexOptions)
            : base(Optimize(_Text), _RegexOptions)
        {
        }
    }
}
