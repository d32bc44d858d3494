/*
 * Builds licenses from non-file text by running a StringLicenseManager that uses this provider's
 * factory and the given context.
 */
#region Importing required namespaces

using System;
using Torsavex.Licensing;

#endregion

sealed class StringLicenseProvider : LicenseProvider
{
	public override ILicense CreateLicense(string licenseText, ILicenseContext context, Type type, object instance)
	{
		return new StringLicenseManager() { LicenseFactory = this.LicenseFactory, CurrentContext = context }.Validate(licenseText, type, instance);
	}
}
