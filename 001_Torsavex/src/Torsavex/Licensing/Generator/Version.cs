using System;

namespace Torsavex.Licensing.Generator;

/// <summary> A version. </summary>
internal sealed class Version
{
    /// <summary> The major. </summary>
    private int _major;

    /// <summary> The minor. </summary>
    private int? _minor;

    /// <summary> The build. </summary>
    private int? _build;

    /// <summary> The revision. </summary>
    private int? _revision;

    /// <summary> Attempts to parse from the given data. </summary>
    /// <param name="value">" of maxMajor.^^[.maxMinor[.maxBuild[.maxRevision]]]". </param>
    /// <param name="version"> [out] The version. </param>
    /// <returns> True if it succeeds, false if it fails. </returns>
    public static bool TryParse(string value, out Version version)
    {
        version = null;
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }

        var strArray = value.Split('.');
        var num = strArray.Length;
        var nullable = ToNullable(strArray[0]);
        if (!(nullable != null))
        {
            return false;
        }

        if (num > 1)
        {
            var nullable2 = ToNullable(strArray[1]);
            if (nullable2 != null)
            {
                if (num > 2)
                {
                    var nullable3 = ToNullable(strArray[2]);
                    if (nullable3 != null)
                    {
                        if (num > 3)
                        {
                            var nullable4 = ToNullable(strArray[3]);
                            if (nullable4 != null)
                            {
                                version = new Version(nullable.Value, nullable2.Value, nullable3.Value, nullable4.Value);
                                return true;
                            }
                        }
                        else
                        {
                            version = new Version(nullable.Value, nullable2.Value, nullable3.Value);
                            return true;
                        }
                    }
                }
                else
                {
                    version = new Version(nullable.Value, nullable2.Value);
                    return true;
                }
            }
        }
        else
        {
            version = new Version(nullable.Value);
            return true;
        }

        return false;
    }

    /// <summary> Attempts to parse from the given data. </summary>
    /// <param name="value">" of maxMajor.^^[.maxMinor[.maxBuild[.maxRevision]]]". </param>
    /// <returns> True if it succeeds, false if it fails. </returns>
    public bool TryParse(string value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("Restriction Data");
        }

        System.Version version;
        if (System.Version.TryParse(value, out version))
        {
            return this.SpecifiedByRestrictions(version);
        }

        return false;
    }

    /// <summary> Specified by the given restrictions. </summary>
    /// <param name="test"> The test. </param>
    /// <returns> True if it succeeds, false if it fails. </returns>
    public bool SpecifiedByRestrictions(System.Version test)
    {
        if (test == null)
        {
            throw new ArgumentNullException("Restriction Data");
        }

        if (((this._major != -1) && (test.Major != this._major)) 
            || (_minor.HasValue && (_minor.Value != -1) && (_minor.Value != test.Minor))
            || (_build.HasValue && (_build.Value != -1) && (_build.Value != test.Build)) 
            || (_revision.HasValue && (_revision.Value != -1) && (_revision.Value != test.Revision)))
        {
            return false;
        }
        return true;
    }

    /// <summary> Initializes an instance of the <see cref="Version" /> class. </summary>
    /// <param name="major"> The major. </param>
    public Version(int major)
    {
        if (major < -1)
        {
            throw new ArgumentOutOfRangeException("Restriction Data");
        }

        this._major = major;
    }

    /// <summary> Initializes an instance of the <see cref="Version" /> class. </summary>
    /// <param name="major"> The major. </param>
    /// <param name="minor"> The minor. </param>
    public Version(int major, int minor)
    {
        if (major < -1)
        {
            throw new ArgumentOutOfRangeException("Restriction Data");
        }
        if (minor < -1)
        {
            throw new ArgumentOutOfRangeException("Restriction Data");
        }

        this._major = major;
        this._minor = minor;
    }

    /// <summary> Initializes an instance of the <see cref="Version" /> class. </summary>
    /// <param name="major"> The major. </param>
    /// <param name="minor"> The minor. </param>
    /// <param name="build"> The build. </param>
    public Version(int major, int minor, int build)
    {
        if (major < -1)
        {
            throw new ArgumentOutOfRangeException("Restriction Data");
        }
        if (minor < -1)
        {
            throw new ArgumentOutOfRangeException("Restriction Data");
        }
        if (build < -1)
        {
            throw new ArgumentOutOfRangeException("Restriction Data");
        }

        this._major = major;
        this._minor = minor;
        this._build = build;
    }

    /// <summary> Initializes an instance of the <see cref="Version" /> class. </summary>
    /// <param name="major"> The major. </param>
    /// <param name="minor"> The minor. </param>
    /// <param name="build"> The build. </param>
    /// <param name="revision"> The revision. </param>
    public Version(int major, int minor, int build, int revision)
    {
        if (major < -1)
        {
            throw new ArgumentOutOfRangeException("Restriction Data");
        }
        if (minor < -1)
        {
            throw new ArgumentOutOfRangeException("Restriction Data");
        }
        if (build < -1)
        {
            throw new ArgumentOutOfRangeException("Restriction Data");
        }
        if (revision < -1)
        {
            throw new ArgumentOutOfRangeException("Restriction Data");
        }

        this._major = major;
        this._minor = minor;
        this._build = build;
        this._revision = revision;
    }

    /// <summary> To the nullable int. </summary>
    /// <param name="value"> The value. </param>
    /// <returns> The calculated to nullable. </returns>
    private static int? ToNullable(string value)
    {
        int? nullable2;
        if (value == "^^")
        {
            return new int?(-1);
        }

        if (int.TryParse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var num))
        {
            if (num < 0)
            {
                return null;
            }
            return num;
        }
        nullable2 = null;
        return nullable2;
    }
}
