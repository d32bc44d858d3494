/*
 * Hands out a new XmlLicenseBuilder on every GetLicenseBuilder call.
 */
namespace Torsavex.Licensing
{
	internal sealed class XmlLicenseBuilderProvider : ILicenseBuilderProvider<XmlLicense>, ILicenseBuilderProvider
	{
		public ILicenseBuilder GetLicenseBuilder() => new XmlLicenseBuilder();
	}
}
