/*
 * Parses dotted version patterns of up to four numeric parts, where "*" is a wildcard, and tests
 * concrete versions against them. A wildcard is stored as -1 and an omitted trailing part as null.
 * During matching both accept any value, and only parts that hold a number are compared. String
 * inputs go through System.Version.TryParse before reaching the System.Version overload of
 * IsSatisfied.
 */
using System.Globalization;

namespace Torsavex.Licensing
{
    internal sealed class Version
    {
        /// <summary>
        /// Major always holds a value, with -1 marking a wildcard; each nullable part below is null
        /// when the pattern stopped before it.
        /// </summary>
        private int major;
        private int? minor;
        private int? build;
        private int? revision;

        public static bool TryParse(string input, out Version version)
        {
            version = null;
            if (string.IsNullOrEmpty(input))
            {
                return false;
            }

            string[] split = input.Split('.');
            int splitLength = split.Length;

            // split always has at least one element; an empty part, as in "1..2", fails ParsePart
            // and makes the whole parse return false.
            int? major = ParsePart(split[0]);
            if (major == null)
            {
                return false;
            }

            int? minor = null;
            int? build = null;
            int? revision = null;

            if (splitLength > 1)
            {
                minor = ParsePart(split[1]);
                if (minor == null)
                {
                    return false;
                }

                if (splitLength > 2)
                {
                    build = ParsePart(split[2]);
                    if (build == null)
                    {
                        return false;
                    }

                    if (splitLength > 3)
                    {
                        revision = ParsePart(split[3]);
                        if (revision == null)
                        {
                            return false;
                        }

                        version = new Version(major.Value, minor.Value, build.Value, revision.Value);
                        return true;
                    }

                    version = new Version(major.Value, minor.Value, build.Value);
                    return true;
                }

                version = new Version(major.Value, minor.Value);
                return true;
            }

            version = new Version(major.Value);
            return true;
        }

        public bool IsSatisfied(string input)
        {
            if (input == null)
            {
                throw new System.ArgumentNullException("input");
            }

            System.Version systemVersion;
            // System.Version.TryParse needs two to four components, so an input like "5" returns
            // false here even when the pattern is just "5" or "*". Build and revision missing from
            // the input become -1.
            if (System.Version.TryParse(input, out systemVersion) &&
                IsSatisfied(systemVersion))
            {
                return true;
            }

            return false;
        }

        public Version(int major)
        {
            // -1 is allowed as the wildcard value that ParsePart produces for "*"; anything lower
            // is rejected.
            if (major < -1)
            {
                throw new System.ArgumentOutOfRangeException("major");
            }

            this.major = major;
        }

        public Version(int major, int minor)
        {
            if (major < -1)
            {
                throw new System.ArgumentOutOfRangeException("major");
            }

            if (minor < -1)
            {
                throw new System.ArgumentOutOfRangeException("minor");
            }

            this.major = major;
            this.minor = minor;
        }

        public Version(int major, int minor, int build)
        {
            if (major < -1)
            {
                throw new System.ArgumentOutOfRangeException("major");
            }

            if (minor < -1)
            {
                throw new System.ArgumentOutOfRangeException("minor");
            }

            if (build < -1)
            {
                throw new System.ArgumentOutOfRangeException("build");
            }

            this.major = major;
            this.minor = minor;
            this.build = build;
        }

        public Version(int major, int minor, int build, int revision)
        {
            if (major < -1)
            {
                throw new System.ArgumentOutOfRangeException("major");
            }

            if (minor < -1)
            {
                throw new System.ArgumentOutOfRangeException("minor");
            }

            if (build < -1)
            {
                throw new System.ArgumentOutOfRangeException("build");
            }

            if (revision < -1)
            {
                throw new System.ArgumentOutOfRangeException("revision");
            }

            this.major = major;
            this.minor = minor;
            this.build = build;
            this.revision = revision;
        }

        public bool IsSatisfied(System.Version input)
        {
            if (input == null)
            {
                throw new System.ArgumentNullException("input");
            }

            if (this.major != -1 && input.Major != this.major)
            {
                return false;
            }
            else if (this.minor != null)
            {
                if (this.minor.Value != -1 && input.Minor != this.minor.Value)
                {
                    return false;
                }
                else if (this.build != null)
                {
                    // An input without a build has Build == -1, so pattern "1.2.3" rejects input
                    // "1.2" while "1.2.*" accepts it.
                    if (this.build.Value != -1 && input.Build != this.build.Value)
                    {
                        return false;
                    }
                    else if (this.revision != null)
                    {
                        if (this.revision.Value != -1 && input.Revision != this.revision.Value)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        private static int? ParsePart(string part)
        {
            if (part == "*")
            {
                return -1;
            }

            int parsed;
            // NumberStyles.Integer permits surrounding whitespace and a leading sign, so " 3" and
            // "+3" parse to 3 while "-3" is rejected below; -1 can come only from "*".
            if (int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
            {
                if (parsed < 0)
                {
                    return null;
                }
                else
                {
                    return parsed;
                }
            }

            return null;
        }
    }
}
