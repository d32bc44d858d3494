/*
 * Licensing exception whose message is a fixed StringUtil entry.
 */
namespace Torsavex.Licensing
{
    internal sealed class LicenseUpgradeException : LicenseException
    {
        public LicenseUpgradeException()
            : base(StringUtil.Get(24099))
        {
        }
    }
}
