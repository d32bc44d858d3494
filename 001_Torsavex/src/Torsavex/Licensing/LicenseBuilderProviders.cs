/*
 * Turns raw license text into license objects, wrapping it as is for string licenses or parsing it
 * as XML for XML licenses.
 */
using System;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
    sealed class StringLicenseBuilderProvider : ILicenseBuilderProvider<StringLicense>
    {
        public StringLicense Load(string licenseData) => new StringLicense(licenseData);
    }

    sealed class XmlLicenseBuilderProvider : ILicenseBuilderProvider<XmlLicense>
    {
        public XmlLicense Load(string licenseData)
        {
            // Only the exact tag <Signature> is rewritten to carry the XML Digital Signature
            // namespace; a Signature tag that already has attributes is left unchanged.
            licenseData = licenseData.Replace("<Signature>", @"<Signature xmlns=""http://www.w3.org/2000/09/xmldsig#"">");

            var document = XDocument.Parse(licenseData);

            return new XmlLicense(document.Root);
        }
    }
}
