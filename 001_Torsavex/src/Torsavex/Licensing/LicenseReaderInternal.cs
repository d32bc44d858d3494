/*
 * Shares the attribute and text reading that each restriction's XML serializer builds on, and
 * picks a serializer from the runtime type of a restriction. Each serializer subclass passes its
 * restriction to this constructor as well, so common attributes read here land on the same object
 * the subclass fills.
 */
using System;
using System.Text;
using System.Xml;

namespace Torsavex.Licensing
{
    internal class LicenseReaderInternal
    {
        private readonly Restriction pLicense;

        /// <summary>
        /// Tests the types in the order shown and returns the first match, so a restriction of none
        /// of these five types gives null.
        /// </summary>
        public static ILicenseSerializable DeserializeLicense(Restriction l)
        {
            if (l is BetaRestriction)
            {
                return new BetaLicenseSerializable((BetaRestriction)l);
            }

            if (l is DomainRestriction)
            {
                return new DomainLicenseSerializable((DomainRestriction)l);
            }

            if (l is HardwareRestriction)
            {
                return new HardwareLicenseSerializable((HardwareRestriction)l);
            }

            if (l is TrialRestriction)
            {
                return new TrialLicenseSerializable((TrialRestriction)l);
            }

            if (l is UsageRestriction)
            {
                return new UsageLicenseSerializable((UsageRestriction)l);
            }

            return null;
        }

        public LicenseReaderInternal(Restriction license)
        {
            pLicense = license;
        }

        /// <summary>
        /// Expects the reader to be on an attribute; handles id and expire and returns false for
        /// any other name so the caller can try its own. Taking DateTime keeps the clock time
        /// written in expire and drops its offset, so a value ending in +02:00 loses that zone.
        /// </summary>
        public bool ReadRestrictionCommonAttribute(XmlReader r)
        {
            switch (r.Name)
            {
                case "id":
                    pLicense.Id = r.Value;
                    break;

                case "expire":
                    pLicense.ExpireDate = XmlConvert.ToDateTimeOffset(r.Value).DateTime;
                    break;

                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Joins consecutive text, CDATA and whitespace nodes and stops at the first other node,
        /// leaving the reader there; for &lt;s-prop&gt;a&lt;![CDATA[b]]&gt;&lt;/s-prop&gt; it
        /// returns ab. An empty element or one with no content gives an empty string.
        /// </summary>
        public string ReadValue(XmlReader r)
        {
            r.MoveToElement();

            if (r.NodeType == XmlNodeType.Element)
            {
                if (r.IsEmptyElement)
                {
                    return string.Empty;
                }

                if (!r.Read())
                {
                    throw new InvalidOperationException("Canot read the value of a element");
                }

                if (r.NodeType == XmlNodeType.EndElement)
                {
                    return string.Empty;
                }
            }

            var sb = new StringBuilder();

            while (r.NodeType == XmlNodeType.Text || r.NodeType == XmlNodeType.CDATA || r.NodeType == XmlNodeType.SignificantWhitespace || r.NodeType == XmlNodeType.Whitespace)
            {
                sb.Append(r.Value);

                if (!r.Read())
                {
                    break;
                }
            }

            return sb.ToString();
        }
    }
}
