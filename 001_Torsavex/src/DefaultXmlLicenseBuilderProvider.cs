/*
 * Hands out a new XmlLicenseBuilder on every GetLicenseBuilder call.
 */
using Torsavex.Licensing;

internal sealed class DefaultXmlLicenseBuilderProvider : ILicenseBuilderProvider<XmlLicense>, ILicenseBuilderProvider
{
	public ILicenseBuilder GetLicenseBuilder()
	{
		return new XmlLicenseBuilder();
	}
}
