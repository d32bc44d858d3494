using System;

namespace Torsavex.Licensing;

internal abstract partial class LicenseReader
{
	public static LicenseReader Create(string licenseKey)
	{
		if (licenseKey == null)
		{
			throw new ArgumentNullException(efcrdmng.cwdobbgf("", 62107));
		}
		return LicenseReader.IsXmlLicense(licenseKey) ? new XmlLicenseReader() : new StringLicenseReader();
	}
}
