/*
 * Supplies XmlLicense builders; each GetLicenseBuilder call returns a new XmlLicenseBuilder, never
 * a shared one.
 */
namespace Torsavex.Licensing
{
	internal sealed class XmlLicenseBuilderProvider : ILicenseBuilderProvider<XmlLicense>, ILicenseBuilderProvider
	{
		public ILicenseBuilder GetLicenseBuilder()
		{
			return new XmlLicenseBuilder();
		}
		public XmlLicenseBuilderProvider()
		{
		}
	}
}
