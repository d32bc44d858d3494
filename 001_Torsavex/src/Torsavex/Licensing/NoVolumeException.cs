/*
 * Licensing exception whose message is a fixed StringUtil entry.
 */
namespace Torsavex.Licensing
{
    internal sealed class NoVolumeException : LicenseException
    {
        public NoVolumeException()
            : base(StringUtil.Get(24290))
        {
        }
    }
}
