/*
 * Reads a license from an XML element into its id, description, notes, version, user, fields,
 * issuing platform and feature list, and writes those values back out as a new XML element.
 * FromXml fills the fields and keeps the source element. ToXml either returns that kept element,
 * when m_changingproperties is set, or builds fresh XML from the current values. In both
 * directions a missing issuing platform raises a CryptographicException, while user, fields and
 * features are optional.
 */
using System;
using System.Security.Cryptography;
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class LicenseDetails : LicenseDetailsDescription
    {
        #region Constructors-Destructors

        public LicenseDetails()
        {
        }

        #endregion ///////////////////////////////////////////////////

        #region Serialization

#pragma warning disable S3776 // Cognitive Complexity of methods should not be too high

        /// <summary>
        /// Imports the given parameters from a <see cref="LicenseDetails" /> XML value.
        /// </summary>
        public override void FromXml(System.Xml.XmlElement xmlLicense)
        {
            if (xmlLicense == null)
                throw new ArgumentNullException("xmlLicense");

            // The namespace manager shares the owner document's name table and registers both
            // prefixes, so the prefixed XPath constants used below resolve against the SOAP and
            // signature namespaces.
            XmlNamespaceManager Nsmgr = new XmlNamespaceManager(xmlLicense.OwnerDocument.NameTable);
            Nsmgr.AddNamespace(ksoapnamespaceprefix, ksoapnamespaceuri);
            Nsmgr.AddNamespace(ksignaturenamespaceprefix, ksignaturenamespaceuri);
            m_Id = XmlHelper.GetString(xmlLicense, "Id", ksoapnamespaceuri);
            m_Description = XmlHelper.GetString(xmlLicense, "Description", ksoapnamespaceuri);
            m_Notes = XmlHelper.GetString(xmlLicense, "Notes", ksoapnamespaceuri);
            m_Version = XmlHelper.GetString(xmlLicense, kVersionAttributeName, ksoapnamespaceuri);

            // read user
            XmlNode xmlUser = xmlLicense.SelectSingleNode(ksoapuserelement, Nsmgr);
            // A user object is always created, so m_User is non-null after import even when the
            // license has no user node.
            m_User = new LicenseUser();
            if (xmlUser != null)
                m_User.FromXml(xmlUser as XmlElement);

            // read license fields
            m_Fields = new LicenseFields();
            XmlNode xmlFields = xmlLicense.SelectSingleNode(ksoapfieldselement, Nsmgr);
            if (xmlFields != null)
                m_Fields.FromXml(xmlFields as XmlElement);

            // read issuing platform
            XmlNode xmlIssuingPlatformNode = xmlLicense.SelectSingleNode(ksoapissuingplatformxpath, Nsmgr);
            // The issuing platform is mandatory; without it the whole license is rejected as
            // invalid before any features are read.
            if (xmlIssuingPlatformNode == null) throw new CryptographicException(SR.GetString(MessageId.CommonInvalidLicense));
            m_Issuer = new LicensePlatform();
            m_Issuer.FromXml(xmlIssuingPlatformNode as XmlElement);

            // read licensed features, if any
            var xmlFeatures = xmlLicense.SelectSingleNode(ksoapfeatureselement, Nsmgr);
            if (xmlFeatures != null)
            {
                XmlNodeList xmlFeatureList = xmlFeatures.SelectNodes(ksoapfeatureelement, Nsmgr);
                if (xmlFeatureList != null)
                {
                    // Each matched feature node is parsed and appended in document order, so a
                    // license with three feature nodes adds three entries.
                    foreach (XmlNode xmlFeature in xmlFeatureList)
                    {
                        var feature = new LicenseFeature();
                        feature.FromXml(xmlFeature as XmlElement);
                        m_Features.Add(feature);
                    }
                }
            }
            // Store this node
            m_node = xmlLicense;
        }
#pragma warning restore S3776 // Cognitive Complexity of methods should not be too high

        /// <summary>
        /// Export the license
        /// </summary>
        /// <returns>XmlElement describing license</returns>
        public override XmlElement ToXml()
        {
            // return the stored node when the flag is set
            if (m_changingproperties)
                return m_node;
            // Whitespace is preserved so the built element keeps exact text content, which matters
            // if the XML is later compared or signed.
            var xmlDoc = new XmlDocument { PreserveWhitespace = true };
            return ToXml(xmlDoc);
        }

        /// <summary>
        /// Elements are created in the caller's document so they can be appended there; empty
        /// string values produce no attribute rather than an empty one.
        /// </summary>
        internal XmlElement ToXml(XmlDocument doc)
        {
            XmlElement childNode;

            /*
             * <license>
                  <user></user>
                  <fields></fields>
                  <platform></platform>
                  <features></features>
               </license>
             */

            XmlElement licenseElement = doc.CreateElement(ksoapLicenseElementname, ksoapLicenseElementuri);

            // Set attributes
            if (!String.IsNullOrEmpty(m_Id)) licenseElement.SetAttribute("Id", m_Id);
            if (!String.IsNullOrEmpty(m_Description)) licenseElement.SetAttribute(kDescriptionAttributeName, m_Description);
            if (!String.IsNullOrEmpty(m_Notes)) licenseElement.SetAttribute(kNotesAttributeName, m_Notes);
            if (!String.IsNullOrEmpty(m_Version)) licenseElement.SetAttribute(kVersionAttributeName, m_Version);

            // User
            if (m_User != null)
                licenseElement.AppendChild(m_User.ToXml(doc));

            // Fields
            if (m_Fields.Count > 0)
                licenseElement.AppendChild(m_Fields.ToXml(doc));

            // Platform
            if (m_Issuer == null)
                throw new CryptographicException(SR.GetString(MessageId.CommonInvalidLicense));
            // Export mirrors import: the platform element is required and is always written after
            // the user and fields.
            licenseElement.AppendChild(m_Issuer.ToXml(doc));

            // Features
            if (m_Features.Count > 0)
            {
                // Features are wrapped in a single container element in the license namespace, and
                // only when at least one feature exists.
                childNode = doc.CreateElement(ksoapfeatureselementname, ksoapLicenseElementuri);

                // Index order is kept, so features are written in the order they were added or
                // imported.
                for (int lidx = 0; lidx < m_Features.Count; lidx++)
                {
                    var aFeature = m_Features.GetItem(lidx);
                    childNode.AppendChild(aFeature.ToXml(doc));
                }
                licenseElement.AppendChild(childNode);
            }
            return licenseElement;
        }
        #endregion ///////////////////////////////////////////////////
    }
}
