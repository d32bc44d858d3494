/*
 * A LicenseXmlElement whose constructor only sets ElementName from the string table.
 */
namespace Torsavex.Licensing
{
    internal sealed class AlternateLicenseElement : LicenseXmlElement
    {
        public AlternateLicenseElement()
        {
            ElementName = StringTable.Get(24608);
        }
    }
}
