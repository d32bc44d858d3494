/*
 * Subclasses Regex so that both constructors run the pattern through Escape before the base
 * compiles it. Escape and IsValidPattern get their results from VirtualMethodDispatcher.
 */
using System.Text.RegularExpressions;
namespace Torsavex.Licensing
{
	internal sealed class RegexUtilities : Regex
	{
		public static string Escape(string unescaped)
		{
			object[] args = new object[]
			{
				unescaped
			};
			return (string)VirtualMethodDispatcher.Invoke(8361698, null, null, args);
		}
		public static bool IsValidPattern(string pattern)
		{
			object[] args = new object[]
			{
				pattern
			};
			return (bool)VirtualMethodDispatcher.Invoke(8361953, null, null, args);
		}
		public RegexUtilities(string pattern) : base(RegexUtilities.Escape(pattern))
		{
		}
		/// <summary>
		/// Same as the one-argument constructor, with the caller's RegexOptions passed to the base
		/// unchanged.
		/// </summary>
		public RegexUtilities(string pattern, RegexOptions options) : base(RegexUtilities.Escape(pattern), options)
		{
		}
	}
}
