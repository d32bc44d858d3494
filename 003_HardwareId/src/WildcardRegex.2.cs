/*
 * Builds a Regex from a wildcard string. ToPattern escapes the text so every character is literal,
 * replaces two escaped sequences with pattern fragments, and adds a fixed prefix and suffix.
 */
using System;
using System.Text.RegularExpressions;

internal sealed class WildcardRegex : Regex
{
    public static string ToPattern(string wildcard)
    {
        return StringCipher.Decode("32â97â35â63â78â92", 61367) + Regex.Escape(wildcard).Replace(StringCipher.Decode("18", 61416), StringCipher.Decode("46â54â3â125â94â124â35", 60253)).Replace(StringCipher.Decode("26", 59030), StringCipher.Decode("42â51â41â123â93â112â38", 61961)) + StringCipher.Decode("49", 58217);
    }

    public static bool HasWildcards(string text)
    {
        // True when the text contains any character from a fixed set.
        return !(text.IndexOfAny(StringCipher.Decode("33â57â59â60â43", 60499).ToCharArray()) == -1);
    }

    public WildcardRegex(string wildcard) : base(ToPattern(wildcard))
    {
    }
}
