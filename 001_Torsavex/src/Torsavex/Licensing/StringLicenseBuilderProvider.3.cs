/*
 * Serves both provider interfaces, returning a new StringLicenseBuilder on each call.
 */
namespace Torsavex.Licensing
{
 internal sealed class StringLicenseBuilderProvider : ILicenseBuilderProvider<StringLicense>, ILicenseBuilderProvider
 {
  public ILicenseBuilder GetLicenseBuilder()
  {
   return new StringLicenseBuilder();
  }
 }
}
