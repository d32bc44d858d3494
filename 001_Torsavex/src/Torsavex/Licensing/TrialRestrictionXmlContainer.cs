/*
 * Lets a TrialRestriction be read through ILicenseSerializable: Read hands an XmlReader to the
 * base ReadProperty, which copies the name attribute only when the restriction has no name yet.
 */
using System.Xml;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
    // Serialization helper for TrialRestriction
    internal sealed class TrialRestrictionXmlContainer : XmlLicenseContainer, ILicenseSerializable
    {
        private readonly TrialRestriction _trialRestriction;

        public TrialRestrictionXmlContainer(TrialRestriction trialRestriction)
            : base(trialRestriction)
        {
            this._trialRestriction = trialRestriction;
        }

        public void Read(object source)
        {
            var reader = source as XmlReader;
            // Sources of any other type are ignored without error.
            if (reader == null) return;
            this.ReadProperty(reader);
        }

        public void Write(object target)
        {
            var container = target as XElement;
            if (container == null) return;
        }
    }
}
