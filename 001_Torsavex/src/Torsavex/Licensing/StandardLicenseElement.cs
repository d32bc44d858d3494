/*
 * A LicenseXmlElement variant that sets ElementName from its own string-table entry when it is
 * constructed.
 */
namespace Torsavex.Licensing
{
    internal sealed class StandardLicenseElement : LicenseXmlElement
    {
        public StandardLicenseElement()
        {
            ElementName = StringTable.Get(24656);
        }
    }
}
