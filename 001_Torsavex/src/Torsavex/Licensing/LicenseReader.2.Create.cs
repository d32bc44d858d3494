// Moved out of LicenseReader.2.cs and left out of the build until the string licence manager builds
// (StringLicenseReader.3.cs needs a StringLicenseManager with Validate, and StringLicenseManager.cs needs StringLicense.DefaultMaskSize).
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
