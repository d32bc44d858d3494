/*
 * Supplies a new XmlLicenseBuilder on every GetLicenseBuilder call, and keeps no state.
 */
namespace Torsavex.Licensing
{
    internal sealed class XmlLicenseBuilderProvider : ILicenseBuilderProvider<XmlLicense>, ILicenseBuilderProvider
    {
        public ILicenseBuilder GetLicenseBuilder()
        {
            return new XmlLicenseBuilder();
        }
    }
}
