/*
 * Stores an xcjfowbz in an exception's Data and reads it back, yielding null for a null exception
 * or an entry that is not an xcjfowbz.
 */
using System;
namespace HardwareIdSdk
{
	internal static class LicenseExceptionData
	{
		public static void AttachLicense(Exception exception, xcjfowbz license)
		{
			if (license != null)
			{
				try
				{
					// An ArgumentException from storing into Data is swallowed, so attaching never
					// throws that exception to the caller.
					exception.Data[xcjfowkc.mpsvpjxl("", 57855)] = license;
				}
				catch (ArgumentException)
				{
				}
			}
		}
		public static xcjfowbz GetLicense(Exception exception)
		{
			return ((exception != null) ? exception.Data[xcjfowkc.mpsvpjxl("", 61598)] : null) as xcjfowbz;
		}
	}
}
