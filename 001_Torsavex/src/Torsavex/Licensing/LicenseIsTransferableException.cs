/*
 * Licensing exception whose message is a fixed StringUtil entry.
 */
namespace Torsavex.Licensing
{
    internal sealed class LicenseIsTransferableException : LicenseException
    {
        public LicenseIsTransferableException()
            : base(StringUtil.Get(24112))
        {
        }
    }
}
