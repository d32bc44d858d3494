/*
 * Builds a Regex from a wildcard string by escaping it, replacing two escaped sequences with regex
 * constructs, and adding a fixed prefix and suffix.
 */
using System;
using System.Text.RegularExpressions;

internal sealed class WildcardRegex : Regex
{
	public static string ToPattern(string wildcard)
	{
		string pattern = Regex.Escape(wildcard);
		pattern = pattern.Replace(iiykpqeg.cpuhcaaz("", 62186), iiykpqeg.cpuhcaaz("", 61726)).Replace(iiykpqeg.cpuhcaaz("", 62433), iiykpqeg.cpuhcaaz("", 58690));
		return iiykpqeg.cpuhcaaz("", 61599) + pattern + iiykpqeg.cpuhcaaz("", 60125);
	}

	public static bool HasWildcards(string value)
	{
		// The value must not be null, since IndexOfAny is called on it.
		return value.IndexOfAny(iiykpqeg.cpuhcaaz("", 58636).ToCharArray()) != -1;
	}

	public WildcardRegex(string wildcard)
		: base(ToPattern(wildcard))
	{
	}

	public WildcardRegex(string wildcard, RegexOptions options)
		: base(ToPattern(wildcard), options)
	{
	}
}
