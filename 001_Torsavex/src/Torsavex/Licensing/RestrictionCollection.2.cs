/*
 * Keeps Restriction items in a string-keyed collection and stores the ILicense passed to its
 * constructor.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Torsavex.Licensing
{
    internal sealed partial class RestrictionCollection : KeyedCollection<string, Restriction>
    {
        private Torsavex.Licensing.ILicense _license;

        public RestrictionCollection(Torsavex.Licensing.ILicense license)
        {
            _license = license;
        }
    }
}
