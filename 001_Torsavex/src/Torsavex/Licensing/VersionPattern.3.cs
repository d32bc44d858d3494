/*
 * A version pattern with a required major part and optional minor, build and revision parts, which
 * is matched against version strings or System.Version values. The constructors take one to four
 * parts and reject any part below -1, and any part left out stays null. TryParse and ParsePart
 * parse text through tpiafpag.dxjhsevk, and IsMatch compares through it too.
 */
using System;
using System.Reflection;

namespace Torsavex.Licensing
{
	internal sealed class VersionPattern
	{
		private int major;

		private int? minor;

		private int? build;

		private int? revision;

		public static bool TryParse(string text, out VersionPattern result)
		{
			// An out parameter cannot travel inside an object array. So result is set to null,
			// placed in slot 1, and read back from slot 1 after the call. Whatever the call stores
			// there becomes the result, and it stays null unless the call replaced it.
			result = null;
			object[] array = new object[]
			{
				text,
				result
			};
			bool success = (bool)tpiafpag.dxjhsevk(6788991, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(VersionPattern).TypeHandle), null, array);
			result = (VersionPattern)array[1];
			return success;
		}

		public bool IsMatch(string version)
		{
			object[] array = new object[]
			{
				version
			};
			return (bool)tpiafpag.dxjhsevk(6788852, null, this, array);
		}

		public bool IsMatch(Version version)
		{
			object[] array = new object[]
			{
				version
			};
			return (bool)tpiafpag.dxjhsevk(6787169, null, this, array);
		}

		public VersionPattern(int major)
		{
			// Only values below -1 throw. For example, new VersionPattern(-1) succeeds, while new
			// VersionPattern(-2) throws ArgumentOutOfRangeException.
			if (major < -1) throw new ArgumentOutOfRangeException(tpiafozv.dxjhseum(24371));
			this.major = major;
		}

		public VersionPattern(int major, int minor)
		{
			// The checks run in parameter order, so with major -2 and minor -5 the major check
			// throws first.
			if (major < -1) throw new ArgumentOutOfRangeException(tpiafozv.dxjhseum(24356));
			if (minor < -1) throw new ArgumentOutOfRangeException(tpiafozv.dxjhseum(24401));
			this.major = major;
			this.minor = new int?(minor);
		}

		public VersionPattern(int major, int minor, int build)
		{
			if (major < -1) throw new ArgumentOutOfRangeException(tpiafozv.dxjhseum(24423));
			if (minor < -1) throw new ArgumentOutOfRangeException(tpiafozv.dxjhseum(24240));
			if (build < -1) throw new ArgumentOutOfRangeException(tpiafozv.dxjhseum(24246));
			this.major = major;
			this.minor = new int?(minor);
			this.build = new int?(build);
		}

		public VersionPattern(int major, int minor, int build, int revision)
		{
			if (major < -1) throw new ArgumentOutOfRangeException(tpiafozv.dxjhseum(24090));
			if (minor < -1) throw new ArgumentOutOfRangeException(tpiafozv.dxjhseum(24064));
			if (build < -1) throw new ArgumentOutOfRangeException(tpiafozv.dxjhseum(23134));
			if (revision < -1) throw new ArgumentOutOfRangeException(tpiafozv.dxjhseum(23108));
			// With four parts every optional field is non-null, whereas the one-part constructor
			// leaves minor, build and revision null.
			this.major = major;
			this.minor = new int?(minor);
			this.build = new int?(build);
			this.revision = new int?(revision);
		}

		private static int? ParsePart(string text)
		{
			object[] array = new object[]
			{
				text
			};
			// The result is unboxed to int?, so a null return gives a null part rather than an
			// exception.
			return (int?)tpiafpag.dxjhsevk(6787748, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(VersionPattern).TypeHandle), null, array);
		}
	}
}
