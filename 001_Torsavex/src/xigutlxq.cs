/*
 * Supplies license builders for XmlLicense, returning a new XmlLicenseBuilder on every call so
 * that no builder is shared between callers.
 */
using Torsavex.Licensing;

internal sealed class xigutlxq :
    ILicenseBuilderProvider<XmlLicense>,
    ILicenseBuilderProvider
{
    public ILicenseBuilder GetLicenseBuilder()
    {
        return new XmlLicenseBuilder();
    }
}
