using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Represents a version number of up to four components. Each component is a non-negative
    /// integer, or -1 to denote a wildcard that matches any value.
    /// </summary>
    /// <remarks>
    /// Unlike the framework's <see cref="System.Version"/> class, every component after the
    /// major number is optional, and any component may be a wildcard.
    /// </remarks>
    internal sealed class LicenseVersion
    {
		#region Static Factory

        /// <summary>
        /// Attempts to construct a license version instance from a string representation. Returns
        /// true and a valid instance if successful, otherwise returns false and a null instance.
        /// </summary>
        public static bool TryParse(string input, out LicenseVersion version)
        {
            version = null;

            // Failure condition: The parameter is null or an empty string
            if (string.IsNullOrEmpty(input))
                return false;

            var components = input.Split('.');
            var count = components.Length;

            var major = TryParseVersionSubcomponent(components[0]);
            if (!major.HasValue)
                return false;

            if (count <= 1)
            {
                version = new LicenseVersion(major.Value);
                return true;
            }

            var minor = TryParseVersionSubcomponent(components[1]);
            if (!minor.HasValue)
                return false;

            if (count <= 2)
            {
                version = new LicenseVersion(major.Value, minor.Value);
                return true;
            }

            var revision = TryParseVersionSubcomponent(components[2]);
            if (!revision.HasValue)
                return false;

            if (count <= 3)
            {
                version = new LicenseVersion(major.Value, minor.Value, revision.Value);
                return true;
            }

            var build = TryParseVersionSubcomponent(components[3]);
            if (!build.HasValue)
                return false;

            version = new LicenseVersion(major.Value, minor.Value, revision.Value, build.Value);
            return true;
        }

        /// <summary>
        /// Parses a string representation of a version number component. Returns the value of the
        /// component, or -1 if the component is a wildcard, or null if it's invalid.
        /// </summary>
        private static int? TryParseVersionSubcomponent(string component)
        {
            // Success condition: Input is equal to a wildcard
            if (string.Equals(component, WildcardLiteral))
                return -1;

            // Success condition: The input string is a non-negative integer
            if (int.TryParse(component, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var temp))
            {
                if (temp < 0)
                    return new int?();

                return new int?(temp);
            }

            // Failure condition: The format is invalid because it is not a valid integer or
            // wildcard
            return new int?();
        }

		#endregion

		#region Instance Constructors

        /// <summary>
        /// Constructs an instance representing the specified version number. A value of -1
        /// denotes a wildcard.
        /// </summary>
        public LicenseVersion(int major)
        {
            if (major < -1)
                throw new ArgumentOutOfRangeException(nameof(major));

            Major = major;
        }

        /// <summary>
        /// Constructs an instance representing the specified version number. A value of -1
        /// denotes a wildcard.
        /// </summary>
        public LicenseVersion(int major, int minor)
        {
            if (major < -1)
                throw new ArgumentOutOfRangeException(nameof(major));

            if (minor < -1)
                throw new ArgumentOutOfRangeException(nameof(minor));

            Major = major;
            Minor = minor;
        }

        /// <summary>
        /// Constructs an instance representing the specified version number. A value of -1
        /// denotes a wildcard.
        /// </summary>
        public LicenseVersion(int major, int minor, int revision)
        {
            if (major < -1)
                throw new ArgumentOutOfRangeException(nameof(major));

            if (minor < -1)
                throw new ArgumentOutOfRangeException(nameof(minor));

            if (revision < -1)
                throw new ArgumentOutOfRangeException(nameof(revision));

            Major = major;
            Minor = minor;
            Revision = revision;
        }

        /// <summary>
        /// Constructs an instance representing the specified version number. A value of -1
        /// denotes a wildcard.
        /// </summary>
        public LicenseVersion(int major, int minor, int revision, int build)
        {
            if (major < -1)
                throw new ArgumentOutOfRangeException(nameof(major));

            if (minor < -1)
                throw new ArgumentOutOfRangeException(nameof(minor));

            if (revision < -1)
                throw new ArgumentOutOfRangeException(nameof(revision));

            if (build < -1)
                throw new ArgumentOutOfRangeException(nameof(build));

            Major = major;
            Minor = minor;
            Revision = revision;
            Build = build;
        }

		#endregion

		#region Instance

        /// <summary>
        /// Attempts to parse the specified string representation of a version number; and if it
        /// parses successfully, returns whether it matches this instance.
        /// </summary>
        public bool IsCompatibleWith(string input)
        {
            if (input is null)
                throw new ArgumentNullException(nameof(input));

            if (System.Version.TryParse(input, out var version))
                return IsCompatibleWith(version);

            return false;
        }

        /// <summary>
        /// Returns whether every component of this instance equals the corresponding component
        /// of the specified version. Wild card and missing values are treated as a match.
        /// </summary>
        public bool IsCompatibleWith(Version systemVersion)
        {
            if (systemVersion is null)
                throw new ArgumentNullException(nameof(systemVersion));

            if (Major != -1 && Major != systemVersion.Major)
                return false;

            if (Minor.HasValue && Minor.Value != -1 && Minor.Value != systemVersion.Minor)
                return false;

            if (Revision.HasValue && Revision.Value != -1 && Revision.Value != systemVersion.Build)
                return false;

            if (Build.HasValue && Build.Value != -1 && Build.Value != systemVersion.Revision)
                return false;

            return true;
        }

		#endregion

		#region Private

        private static readonly string WildcardLiteral = int.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture);

        #endregion

        private int Major { get; }

        private int? Minor { get; }

        private int? Revision { get; }

        private int? Build { get; }
    }
}
