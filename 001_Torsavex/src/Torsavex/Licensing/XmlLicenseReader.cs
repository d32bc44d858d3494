/*
 * Supplies this reader's override of the LicenseReaderBase DeserializeLicense, which forwards its
 * four arguments to kqbemosj.uivysoxr with this reader as target, plus a private overload that
 * also takes an XmlLicenseManager and a kqbemoex item.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class XmlLicenseReader : LicenseReaderBase
    {
        public override ILicense DeserializeLicense(string value, ILicenseContext context, Type type, object instance)
        {
            var args = new object[] { value, context, type, instance };
            return (ILicense)kqbemosj.uivysoxr(3366247, null, this, args);
        }

        private ILicense DeserializeLicense(
          XmlLicenseManager licenseManager,
          kqbemoex licensedItem,
          string value,
          Type type,
          object instance)
        {
            var args = new object[] { licenseManager, licensedItem, value, type, instance };
            return (ILicense)kqbemosj.uivysoxr(3366698, null, this, args);
        }
    }
}
