/*
 * Stores a version made of one to four parts, each of which must be -1 or greater. A part that a
 * constructor does not take stays null, so a two-part pattern keeps _build and _revision unset
 * rather than zero. Each constructor checks its arguments from major downward and assigns fields
 * only after every check passes.
 */
using System;

namespace Torsavex.Licensing.Utils
{
    internal sealed class VersionPattern
    {
        private int _major;
        /// <summary>
        /// Null means the part was not supplied, while 0 is a real value.
        /// </summary>
        private int? _minor;
        private int? _build;
        private int? _revision;

        public VersionPattern(int major)
        {
            if (major < -1)
                throw new ArgumentOutOfRangeException(nameof(major));

            _major = major;
        }

        public VersionPattern(int major, int minor)
        {
            if (major < -1)
                throw new ArgumentOutOfRangeException(nameof(major));
            // Example: VersionPattern(1, -2) throws here for minor, while VersionPattern(-1, 0) is
            // accepted.
            if (minor < -1)
                throw new ArgumentOutOfRangeException(nameof(minor));

            _major = major;
            _minor = minor;
        }

        public VersionPattern(int major, int minor, int build)
        {
            if (major < -1)
                throw new ArgumentOutOfRangeException(nameof(major));
            if (minor < -1)
                throw new ArgumentOutOfRangeException(nameof(minor));
            if (build < -1)
                throw new ArgumentOutOfRangeException(nameof(build));

            _major = major;
            _minor = minor;
            _build = build;
        }

        public VersionPattern(int major, int minor, int build, int revision)
        {
            if (major < -1)
                throw new ArgumentOutOfRangeException(nameof(major));
            if (minor < -1)
                throw new ArgumentOutOfRangeException(nameof(minor));
            if (build < -1)
                throw new ArgumentOutOfRangeException(nameof(build));
            if (revision < -1)
                throw new ArgumentOutOfRangeException(nameof(revision));

            _major = major;
            _minor = minor;
            _build = build;
            _revision = revision;
        }
    }
}
