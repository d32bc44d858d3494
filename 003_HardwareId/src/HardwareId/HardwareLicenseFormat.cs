/*
 * Declares the license format that produces HardwareLicenseWriter instances for HardwareLicense
 * content.
 */
namespace HardwareId
{
    internal sealed class HardwareLicenseFormat : LicenseFormat<HardwareLicense>, ILicenseFormat
    {
        public ILicenseWriter CreateWriter()
        {
            return new HardwareLicenseWriter();
        }
    }
}
