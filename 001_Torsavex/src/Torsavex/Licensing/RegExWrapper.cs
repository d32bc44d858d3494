/*
 * Builds a Regex from a pattern after RemoveSpecialCaptureGroups deletes every WildcardSplitRegex
 * match from it, and checks id strings against ValidateIdRgx.
 */
#region Using Directives

using System.Text.RegularExpressions;

#endregion

namespace Torsavex.Licensing
{
	internal sealed partial class RegExWrapper : Regex
	{
		public static string RemoveSpecialCaptureGroups(string value)
		{
			return WildcardSplitRegex.Replace(value, "");
		}

		public static bool ValidateIdString(string value)
		{
			return ValidateIdRgx.IsMatch(value);
		}

		public RegExWrapper(string value) : base(RemoveSpecialCaptureGroups(value))
		{
		}

		public RegExWrapper(string value, RegexOptions options) : base(RemoveSpecialCaptureGroups(value), options)
		{
		}
	}
}
