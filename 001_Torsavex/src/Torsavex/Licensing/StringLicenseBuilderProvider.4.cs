/*
 * Hands out a new StringLicenseBuilder on each GetLicenseBuilder call, through both the generic
 * and the non-generic provider interface.
 */
namespace Torsavex.Licensing
{
    internal sealed class StringLicenseBuilderProvider : ILicenseBuilderProvider<StringLicense>, ILicenseBuilderProvider
    {
        public ILicenseBuilder GetLicenseBuilder() => 
            new StringLicenseBuilder();
    }
}
