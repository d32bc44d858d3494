/*
 * Represents a license file as an XML document with a list of licenses and a signature;
 * construction needs a resolver and starts with an empty license list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
    internal sealed partial class XmlLicenseFile : ILicenseFile
    {
        private ISignatureProvider signatureProvider;

        private SignatureProviderResolver signatureProviderResolver;

        private List<ILicense> licenses;

        private byte[] signature;

        private XDocument document;

        public XmlLicenseFile(SignatureProviderResolver signatureProviderResolver)
        {
            // A null resolver is rejected before any field is assigned.
            if (signatureProviderResolver == null) throw new ArgumentNullException(nameof(signatureProviderResolver));

            // Starting empty keeps the list non-null, while signatureProvider, signature and
            // document remain null after construction.
            this.licenses = new List<ILicense>();

            this.signatureProviderResolver = signatureProviderResolver;
        }
    }
}
