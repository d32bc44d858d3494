/*
 * Builds a Regex from text: ToPattern escapes it, swaps two escaped tokens for other fragments and
 * adds a prefix and suffix, and the constructor passes that pattern to Regex. HasWildcards checks
 * for any listed character.
 */
using System.Text.RegularExpressions;

internal sealed class WildcardRegex : Regex
{
    public static string ToPattern(string text)
    {
        return cjfovxsb.gtvsgygr("", 57698) +
               Escape(text).Replace(cjfovxsb.gtvsgygr("", 58575), cjfovxsb.gtvsgygr("", 59842)).Replace(cjfovxsb.gtvsgygr("", 59877),
                   cjfovxsb.gtvsgygr("", 58266)) + cjfovxsb.gtvsgygr("", 59883);
    }

    public static bool HasWildcards(string text)
    {
        return text.IndexOfAny(cjfovxsb.gtvsgygr("", 59592).ToCharArray()) != -1;
    }

    public WildcardRegex(string text)
        : base(ToPattern(text))
    {
    }
}
