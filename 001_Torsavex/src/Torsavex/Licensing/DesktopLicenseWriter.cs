/*
 * Converts a license between XML and the properties inherited from LicenseWriter. LoadFromXml
 * reads the attributes, the trial restriction, the restrictions, a required signature and the
 * product entitlements, lets each part's own LoadFromXml parse it, and keeps the element it read.
 * SaveToXml either hands back that kept element when useLoadedXml is set, or builds a new document
 * with whitespace preserved and passes it to the internal overload. That overload writes the same
 * parts back in a fixed order. Both directions throw a CryptographicException when the signature
 * is missing.
 */
using System;
using System.Security.Cryptography;
using System.Xml;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Loading and saving share the inherited properties and the loadedXml field, so a save that
    /// follows a load can return the very element that was read.
    /// </summary>
    internal sealed class DesktopLicenseWriter : LicenseWriter
    {
        public DesktopLicenseWriter()
        {
        }

        #region Public methods

        /// <summary>
        /// Reads an existing license XML element and saves the license contents as properties.
        /// </summary>
        /// <param name="xmlElement">The XML element containing the license.</param>
        public override void LoadFromXml(XmlElement xmlElement)
        {
            if (xmlElement == null)
                throw new ArgumentNullException("xmlElement");

            // The manager is built on the owning document's name table, and the "soap" and
            // "default" prefixes in the XPath queries below resolve only through it.
            var namespaceMgr = new System.Xml.XmlNamespaceManager(xmlElement.OwnerDocument.NameTable);

            namespaceMgr.AddNamespace("soap", "http://www.w3.org/2003/05/soap-envelope");
            namespaceMgr.AddNamespace("default", "http://licensing.example/LicenseSchema");

            this.Id = XmlHelper.GetAttribute(xmlElement, "Id", "http://www.w3.org/2003/05/soap-envelope");
            this.LicenseeName = XmlHelper.GetAttribute(xmlElement, "LicenseeName", "http://www.w3.org/2003/05/soap-envelope");
            this.Company = XmlHelper.GetAttribute(xmlElement, Resources.LicenseCompanyAttribute, "http://www.w3.org/2003/05/soap-envelope");
            this.Description = XmlHelper.GetAttribute(xmlElement, Resources.LicenseDescriptionAttribute, "http://www.w3.org/2003/05/soap-envelope");

            // get trial restriction
            var trialRestrictionXml = xmlElement.SelectSingleNode("//default:TrialRestriction", namespaceMgr);
            // TrialRestriction is replaced on every load, so it is never null afterwards and a
            // later save always writes it, even when the source had none.
            this.TrialRestriction = new TrialRestriction();
            if (trialRestrictionXml != null)
                this.TrialRestriction.LoadFromXml(trialRestrictionXml as XmlElement);

            // get restrictions
            this.Restrictions = new RestrictionCollection();
            // Restrictions starts as an empty collection, and the save writes it only when it
            // holds at least one item.
            var restrictionsXml = xmlElement.SelectSingleNode("//soap:Restrictions", namespaceMgr);
            if (restrictionsXml != null)
                this.Restrictions.LoadFromXml(restrictionsXml as XmlElement);

            // get signature
            var signatureXml = xmlElement.SelectSingleNode("//default:Signature", namespaceMgr);
            // This throws after the attributes, trial restriction and restrictions have already
            // been overwritten, so a failed load leaves the object partly updated.
            if (signatureXml == null)
                throw new CryptographicException(Resources.InvalidLicenseFileException);

            this.Signature = new Signature();
            this.Signature.LoadFromXml(signatureXml as XmlElement);

            // get entitlements
            var restrictionXml = xmlElement.SelectSingleNode("//default:Entitlements", namespaceMgr);
            if (restrictionXml != null)
            {
                // The property pattern skips a null result. Because the query starts with //, it
                // matches ProductEntitlement elements anywhere in the owning document.
                if (restrictionXml.SelectNodes("//default:ProductEntitlement", namespaceMgr) is { } xmlNodeList)
                    foreach (XmlNode nodeItem in xmlNodeList)
                    {
                        var productentitlement = new ProductEntitlement();
                        productentitlement.LoadFromXml(nodeItem as XmlElement);
                        
                        // Entitlements are appended without clearing the inherited list, so
                        // loading twice adds the same entitlements again.
                        base.ProductEntitlements.Add(productentitlement);
                    }
            }

            // The element is kept so that SaveToXml can return it unchanged.
            this.loadedXml = xmlElement;
        }

        /// <summary>
        /// Returns the license as an XML element.
        /// </summary>
        /// <returns>The loaded XML element when it is to be kept, otherwise a newly created one.</returns>
        public override XmlElement SaveToXml()
        {
            // This returns the stored instance itself, so a caller that edits it also changes what
            // later saves return.
            if (this.useLoadedXml)
                return this.loadedXml;

            var xmlDoc = new XmlDocument();
            // Whitespace is preserved, which keeps the serialized text stable for the signature
            // element that is written below.
            xmlDoc.PreserveWhitespace = true;
            return SaveToXml(xmlDoc);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Saves the license to the specified XML document.
        /// </summary>
        /// <param name="xmlDoc">The XML document used to create the elements.</param>
        /// <returns>The license XML element.</returns>
        internal XmlElement SaveToXml(XmlDocument xmlDoc)
        {
            var xmlLicense = xmlDoc.CreateElement(Resources.LicenseXmlLicense, Resources.LicenseSchemaNamespace);

            // A null or empty value writes no attribute at all, so an empty string does not
            // survive a save and reload.
            if (!string.IsNullOrEmpty(this.Id))
                xmlLicense.SetAttribute(Resources.LicenseXmlId, this.Id);

            if (!string.IsNullOrEmpty(this.LicenseeName))
                xmlLicense.SetAttribute(Resources.LicenseXmlLicenseeName, this.LicenseeName);

            if (!string.IsNullOrEmpty(this.Company))
                xmlLicense.SetAttribute(Resources.LicenseXmlCompany, this.Company);

            if (!string.IsNullOrEmpty(this.Description))
                xmlLicense.SetAttribute(Resources.LicenseXmlDescription, this.Description);

            if (this.TrialRestriction != null)
                xmlLicense.AppendChild(this.TrialRestriction.SaveToXml(xmlDoc));

            if (this.Restrictions.Count > 0)
                xmlLicense.AppendChild(this.Restrictions.SaveToXml(xmlDoc));

            // The signature check comes after the trial and restriction children are appended, and
            // on failure that partly built element is discarded.
            if (this.Signature == null)
                throw new CryptographicException(Resources.LicenseSignatureMissingException);

            xmlLicense.AppendChild(this.Signature.SaveToXml(xmlDoc));

            // save entitlements
            if (this.ProductEntitlements.Count > 0)
            {
                // The products wrapper is created only when at least one entitlement exists, so a
                // license without entitlements has no such element.
                var xmlProductsSection = xmlDoc.CreateElement(Resources.LicenseXmlProducts, Resources.LicenseSchemaNamespace);

                foreach (var productEntitlement in this.ProductEntitlements)
                {
                    xmlProductsSection.AppendChild(productEntitlement.SaveToXml(xmlDoc));
                }

                xmlLicense.AppendChild(xmlProductsSection);
            }

            return xmlLicense;
        }

        #endregion
    }
}
