using System;
using System.Globalization;

/// <summary>
/// VersionConstraint represents the version number of an entity as a sequence of
/// integers separated by dots (eg. 1.23.40).  Any of the four components of the version
/// including major, minor, build and revision can be replaced with -1 to match any version
/// for the corresponding component.
/// </summary>
internal sealed partial class VersionConstraint
{
    #region constructors

    /// <summary>
    /// Parse a version string.
    /// </summary>
    /// <param name="s">The version string.</param>
    /// <param name="version">The version string that was parsed is successful.</param>
    /// <returns>True if the string is a valid version string.</returns>
    public static bool TryParse(string s, out VersionConstraint version)
    {
        if (string.IsNullOrEmpty(s))
        {
            version = null;
            return false;
        }

        // Only the first four components are read and any extra ones are ignored. An empty
        // component, as in "1..2", fails to parse, so the whole string is rejected.
        string[] components = s.Split('.');
        int length = components.Length;

        // Split always returns at least one element, so index 0 is present even for "1".
        int? major = TryParseComponent(components[0]);
        if (major == null)
        {
            version = null;
            return false;
        }

        if (length > 1)
        {
            int? minor = TryParseComponent(components[1]);
            if (minor == null)
            {
                version = null;
                return false;
            }

            if (length > 2)
            {
                int? build = TryParseComponent(components[2]);
                if (build == null)
                {
                    version = null;
                    return false;
                }

                if (length > 3)
                {
                    int? revision = TryParseComponent(components[3]);
                    if (revision == null)
                    {
                        version = null;
                        return false;
                    }

                    version = new VersionConstraint(major.Value, minor.Value, build.Value, revision.Value);
                    return true;
                }

                version = new VersionConstraint(major.Value, minor.Value, build.Value);
                return true;
            }
        
            version = new VersionConstraint(major.Value, minor.Value);
            return true;
        }
        else
        {
            version = new VersionConstraint(major.Value);
            return true;
        }

    }

    /// <summary>
    /// Determine whether this version matches a version string.
    /// </summary>
    /// <param name="s">The version string.</param>
    /// <returns>True if this version matches the other version.</returns>
    public bool MatchesText(String s)
    {
        if (s == null)
            throw new ArgumentNullException("versionString");

        System.Version version;
        // System.Version needs two to four numeric parts, so text such as "3" or "2.*" makes this
        // return false rather than throw.
        if (!System.Version.TryParse(s, out version))
            return false;

        return Matches(version);
    }

    /// <summary>
    /// Determine whether this version can match another version object.
    /// </summary>
    /// <param name="version">The version to check for a match.</param>
    /// <returns>True if this version matches the other version.</returns>
    public bool Matches(System.Version version)
    {
        if (version == null)
            throw new ArgumentNullException("version");

        if (_major != -1 && _major != version.Major)
            return false;

        if (_minor != null && _minor.Value != -1 && _minor.Value != version.Minor)
            return false;

        if (_build != null && _build.Value != -1 && _build.Value != version.Build)
            return false;

        // Parts missing from the parsed text are -1 in System.Version. So a constraint whose build
        // is 0 does not match "1.0".
        if (_revision != null && _revision.Value != -1 && _revision.Value != version.Revision)
            return false;

        return true;
    }

    /// <summary>
    /// Constructor for a version with one component.
    /// </summary>
    public VersionConstraint(int major)
    {
        // -1 is the wildcard value, so it is the lowest value allowed.
        if (major < -1)
            throw new ArgumentOutOfRangeException("major");

        _major = major;
    }

    /// <summary>
    /// Constructor for a version with two components.
    /// </summary>
    public VersionConstraint(int major, int minor)
    {
        if (major < -1)
            throw new ArgumentOutOfRangeException("major");

        if (minor < -1)
            throw new ArgumentOutOfRangeException("minor");

        _major = major;
        _minor = minor;
    }

    /// <summary>
    /// Constructor for a version with three components.
    /// </summary>
    public VersionConstraint(int major, int minor, int build)
    {
        if (major < -1)
            throw new ArgumentOutOfRangeException("major");

        if (minor < -1)
            throw new ArgumentOutOfRangeException("minor");

        if (build < -1)
            throw new ArgumentOutOfRangeException("build");

        _major = major;
        _minor = minor;
        _build = build;
    }

    private static int? TryParseComponent(String s)
    {
        // "*" is the only text form of the wildcard and maps to -1.
        if (s == "*")
            return -1;

        int value;
        if (!Int32.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            return null;

        // Negative numbers are rejected, so "-1" written as text cannot stand in for "*".
        if (value < 0)
            return null;

        return value;
    }

    #endregion

    #region private members

    private readonly int _major;
    private readonly int? _minor;
    private readonly int? _build;
    private readonly int? _revision;

    #endregion
}
