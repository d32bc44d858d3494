/*
 * Holds a version with a required major part and up to three optional parts, with one constructor
 * per part count; parts that are not passed stay null.
 */
using System;

namespace Torsavex.Licensing
{
	sealed class VersionPattern
	{
		private int _Major;
		private int? _Minor;
		private int? _Build;
		private int? _Revision;

		public VersionPattern(int major)
		{
			// -1 is the smallest accepted value for every part; anything lower throws
			// ArgumentOutOfRangeException naming that argument.
			if (major < -1)
				throw new ArgumentOutOfRangeException(nameof(major));

			_Major = major;
		}

		public VersionPattern(int major, int minor)
		{
			if (major < -1)
				throw new ArgumentOutOfRangeException(nameof(major));
			if (minor < -1)
				throw new ArgumentOutOfRangeException(nameof(minor));

			_Major = major;
			// Build and revision stay null, so a two-part pattern is distinct from one whose build
			// is 0.
			_Minor = minor;
		}

		public VersionPattern(int major, int minor, int build)
		{
			if (major < -1)
				throw new ArgumentOutOfRangeException(nameof(major));
			if (minor < -1)
				throw new ArgumentOutOfRangeException(nameof(minor));
			if (build < -1)
				throw new ArgumentOutOfRangeException(nameof(build));

			_Major = major;
			_Minor = minor;
			_Build = build;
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

			_Major = major;
			_Minor = minor;
			_Build = build;
			_Revision = revision;
		}
	}
}
