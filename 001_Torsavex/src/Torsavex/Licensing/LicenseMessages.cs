/*
 * Static helpers that turn a LicenseStatus into a message string and format a string with
 * arguments, each through tpiafpag.dxjhsevk.
 */
namespace Torsavex.Licensing
{
	internal static class LicenseMessages
	{
		public static string GetStatusMessage(LicenseStatus status)
		{
			object[] array = new object[]
			{
				status
			};
			return (string)tpiafpag.dxjhsevk(6767998, null, null, array);
		}

		public static string Format(string format, params object[] args)
		{
			// args is packed as one element, so the params array reaches the call as a single
			// nested array and is not spread out.
			object[] array = new object[]
			{
				format,
				args
			};
			return (string)tpiafpag.dxjhsevk(6768536, null, null, array);
		}
	}
}
