/*
 * A LicenseVerifierBase whose CreateLicense override and private ValidateEntry helper both forward
 * their arguments, together with this instance, to CallDispatcher.Invoke.
 */
using System;
using System.ComponentModel;
using Torsavex.Licensing;

internal sealed class StringLicenseProvider : LicenseVerifierBase
{
	public StringLicenseProvider()
	{
	}

	public override ILicense CreateLicense(string licenseKey, LicenseContext context, Type type, object instance)
	{
		return (ILicense)CallDispatcher.Invoke("\uE05C", new object[] { this, licenseKey, context, type, instance });
	}

	/// <summary>
	/// Returns an int code for one LicenseEntry of a StringLicense.
	/// </summary>
	private int ValidateEntry(LicenseEntry entry, StringLicense license, LicenseContext context, Type type, object instance)
	{
		return (int)CallDispatcher.Invoke("\uE05D", new object[] { this, entry, license, context, type, instance });
	}
}
