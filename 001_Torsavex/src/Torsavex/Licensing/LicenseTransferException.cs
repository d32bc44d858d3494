/*
 * Licensing exception whose message is a fixed StringUtil entry.
 */
namespace Torsavex.Licensing
{
    internal sealed class LicenseTransferException : LicenseException
    {
        public LicenseTransferException()
            : base(StringUtil.Get(24131))
        {
        }
    }
}
