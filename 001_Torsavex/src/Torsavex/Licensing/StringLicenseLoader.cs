/*
 * Supplies a new StringLicenseBuilder on each call, for building StringLicense objects.
 */
namespace Torsavex.Licensing
{
    internal sealed class StringLicenseLoader : ILicenseBuilderProvider<StringLicense>, ILicenseBuilderProvider
    {
        public ILicenseBuilder GetLicenseBuilder()
        {
            return new StringLicenseBuilder();
        }
    }
}
