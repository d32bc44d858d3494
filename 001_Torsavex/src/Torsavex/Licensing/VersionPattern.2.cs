using System;
using System.Globalization;

namespace Torsavex.Licensing
{
	/// <summary>
	/// A version pattern whose components may be -1 to match any value.
	/// </summary>
	internal sealed class VersionPattern
	{
		private int _major;
		private int? _minor;
		private int? _build;
		private int? _revision;

		/// <summary>
		/// Parses the string into a version pattern.
		/// </summary>
		/// <param name="val">The reference string.</param>
		/// <param name="pattern">When this method returns, contains the parsed pattern, if valid; otherwise, null.</param>
		/// <returns>true if the string is a valid pattern; otherwise, false.</returns>
		public static bool TryParse(string val, out VersionPattern pattern)
		{
			pattern = null;

			// A string of only spaces gets past this check, but its single empty component then
			// fails to parse.
			if(string.IsNullOrEmpty(val))
				return false;

			// Splitting "1.2." yields an empty last part, which fails to parse, so a trailing dot
			// is rejected.
			var parts = val.Trim().Split('.');

			// At most four components, matching the parts of System.Version.
			if(parts.Length > 4)
				return false;

			var components = new int[parts.Length];

			for(int i = 0; i < parts.Length; i++)
			{
				var component = ParseComponent(parts[i]);

				if(!component.HasValue)
					return false;

				components[i] = component.Value;
			}

			// The component count chooses the constructor, so "2.*" stays two components and build
			// and revision remain unset.
			switch(components.Length)
			{
				case 1:
					pattern = new VersionPattern(components[0]);
					break;

				case 2:
					pattern = new VersionPattern(components[0], components[1]);
					break;

				case 3:
					pattern = new VersionPattern(components[0], components[1], components[2]);
					break;

				default:
					pattern = new VersionPattern(components[0], components[1], components[2], components[3]);
					break;
			}

			return true;
		}

		/// <summary>
		/// Determines whether the specified version string matches this pattern.
		/// </summary>
		/// <param name="version">The version string.</param>
		/// <returns>true if the version matches; otherwise, false.</returns>
		public bool IsMatch(string version)
		{
			return Version.TryParse(version, out var v) && IsMatch(v);
		}

		/// <summary>
		/// Determines whether the specified version matches this pattern.
		/// </summary>
		/// <param name="version">The version.</param>
		/// <returns>true if the version matches; otherwise, false.</returns>
		public bool IsMatch(Version version)
		{
			if(version == null)
				return false;

			if(_major != -1 && _major != version.Major)
				return false;

			// An unset component matches anything, just like -1, so "2" matches 2.0, 2.5.1 and so
			// on.
			if(_minor.HasValue && _minor.Value != -1 && _minor.Value != version.Minor)
				return false;

			// System.Version reports -1 for an absent build or revision, so a pattern 1.0.0 does
			// not match the version "1.0".
			if(_build.HasValue && _build.Value != -1 && _build.Value != version.Build)
				return false;

			if(_revision.HasValue && _revision.Value != -1 && _revision.Value != version.Revision)
				return false;

			return true;
		}

		public VersionPattern(int major)
		{
			// -1 is the wildcard; any smaller value is rejected.
			if(major < -1)
				throw new ArgumentOutOfRangeException(nameof(major));

			_major = major;
		}

		public VersionPattern(int major, int minor)
		{
			if(major < -1)
				throw new ArgumentOutOfRangeException(nameof(major));

			if(minor < -1)
				throw new ArgumentOutOfRangeException(nameof(minor));

			_major = major;
			_minor = minor;
		}

		public VersionPattern(int major, int minor, int build)
		{
			if(major < -1)
				throw new ArgumentOutOfRangeException(nameof(major));

			if(minor < -1)
				throw new ArgumentOutOfRangeException(nameof(minor));

			if(build < -1)
				throw new ArgumentOutOfRangeException(nameof(build));

			_major = major;
			_minor = minor;
			_build = build;
		}

		public VersionPattern(int major, int minor, int build, int revision)
		{
			if(major < -1)
				throw new ArgumentOutOfRangeException(nameof(major));

			if(minor < -1)
				throw new ArgumentOutOfRangeException(nameof(minor));

			if(build < -1)
				throw new ArgumentOutOfRangeException(nameof(build));

			if(revision < -1)
				throw new ArgumentOutOfRangeException(nameof(revision));

			_major = major;
			_minor = minor;
			_build = build;
			_revision = revision;
		}

		private static int? ParseComponent(string value)
		{
			value = value.Trim();

			// "*" becomes the -1 wildcard.
			if(value == "*")
				return -1;

			// NumberStyles.None rejects signs, spaces and separators, so only plain digits parse;
			// "-1" written out is refused, and values above int.MaxValue fail.
			if(int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out int result))
				return result;

			return null;
		}
	}
}
