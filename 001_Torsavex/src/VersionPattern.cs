/*
 * Holds a dotted version pattern of one to four components, where "x" in text or -1 in code is a
 * wildcard. TryParse builds a pattern from text, and Matches compares it against a System.Version
 * one component at a time. A component the pattern does not set matches any value. MatchesText
 * first parses its argument with Version.TryParse, so text that is not a valid version returns
 * false instead of throwing.
 */
using System;
using System.Globalization;

internal sealed partial class VersionPattern
{
    /// <summary>
    /// -1 matches any major version, and the constructors reject anything below -1.
    /// </summary>
    private int major;

    /// <summary>
    /// Null when the pattern ends before this component; null and -1 both match any value.
    /// </summary>
    private int? minor;

    private int? build;

    private int? revision;

    public static bool TryParse(string text, out VersionPattern pattern)
    {
        pattern = null;
        if (string.IsNullOrEmpty(text))
            return false;

        string[] parts = text.Split(new char[] { '.' });
        int count = parts.Length;

        int? majorPart = ParsePart(parts[0]);
        if (!majorPart.HasValue)
            return false;
        if (count <= 1)
        {
            pattern = new VersionPattern(majorPart.Value);
            return true;
        }

        int? minorPart = ParsePart(parts[1]);
        if (!minorPart.HasValue)
            return false;
        if (count <= 2)
        {
            pattern = new VersionPattern(majorPart.Value, minorPart.Value);
            return true;
        }

        int? buildPart = ParsePart(parts[2]);
        if (!buildPart.HasValue)
            return false;
        if (count <= 3)
        {
            pattern = new VersionPattern(majorPart.Value, minorPart.Value, buildPart.Value);
            return true;
        }

        int? revisionPart = ParsePart(parts[3]);
        if (!revisionPart.HasValue)
            return false;
        pattern = new VersionPattern(majorPart.Value, minorPart.Value, buildPart.Value, revisionPart.Value);
        return true;
    }

    public bool MatchesText(string version)
    {
        if (version == null)
            throw new ArgumentNullException("version");
        Version parsed;
        return Version.TryParse(version, out parsed) && this.Matches(parsed);
    }

    public bool Matches(Version version)
    {
        if (version == null)
            throw new ArgumentNullException("version");

        // For example, the pattern 1.x matches 1.7.3 but not 2.0.
        if (this.major != -1 && version.Major != this.major)
            return false;

        if (this.minor.HasValue && this.minor.Value != -1 && this.minor.Value != version.Minor)
            return false;

        // System.Version reports -1 for a missing build or revision, so a pattern that fixes build
        // 0 does not match the two-part version 1.2.
        if (this.build.HasValue && this.build.Value != -1 && this.build.Value != version.Build)
            return false;

        if (this.revision.HasValue && this.revision.Value != -1 && this.revision.Value != version.Revision)
            return false;

        return true;
    }

    public VersionPattern(int major)
    {
        if (major < -1)
            throw new ArgumentOutOfRangeException("major");
        this.major = major;
    }

    public VersionPattern(int major, int minor)
    {
        if (major < -1)
            throw new ArgumentOutOfRangeException("major");
        if (minor < -1)
            throw new ArgumentOutOfRangeException("minor");
        this.major = major;
        this.minor = new int?(minor);
    }

    private static int? ParsePart(string part)
    {
        // Only a lowercase "x" with nothing around it counts as the wildcard.
        if (part == "x")
            return new int?(-1);

        int value;
        if (!int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            return null;

        // Text such as "-1" is rejected here, so in parsed text only "x" can produce the wildcard.
        if (value < 0)
            return null;

        return new int?(value);
    }
}
