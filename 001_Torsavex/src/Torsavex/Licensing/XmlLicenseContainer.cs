/*
 * Acts as the base for the restriction serialization containers. CreateSerializationContainer
 * picks the container that matches the restriction's runtime type, and ReadProperty fills in the
 * restriction's name from the reader's name attribute.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Xml;

namespace Torsavex.Licensing
{
    // Base XML serialization container for license restrictions.
    internal class XmlLicenseContainer
    {
        private readonly Restriction _restriction;
        public static ILicenseSerializable CreateSerializationContainer(Restriction restriction)
        {
            if (restriction is TrialRestriction)
                return new TrialRestrictionXmlContainer((TrialRestriction)restriction);
            if (restriction is UsageRestriction)
                return new UsageRestrictionXmlContainer((UsageRestriction)restriction);

            // Any restriction that is neither a trial nor a usage restriction ends here, with its
            // name and type name in the message.
            throw new NotSupportedException(
                string.Format(CultureInfo.InvariantCulture, LicenseConstants.RestrictionNotSupported, restriction.Name, restriction.GetType().Name));
        }

        public XmlLicenseContainer(Restriction restriction)
        {
            this._restriction = restriction;
        }

        public bool ReadProperty(XmlReader reader)
        {
            if (reader == null)
                return false;

            // An existing name is kept; when the attribute is absent the reader's indexer gives
            // null, so the name stays null.
            if (this._restriction.Name == null)
                this._restriction.Name = reader[LicenseConstants.AttributeName.Name];

            return true;
        }

        /// <summary>
        /// Nothing is written despite the name: it returns the reader's name attribute, or null
        /// when the reader or the attribute is missing.
        /// </summary>
        public string WriteProperty(XmlReader reader)
        {
            if (reader == null)
                return null;
            return reader[LicenseConstants.AttributeName.Name];
        }
    }
}
