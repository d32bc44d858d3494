using System;
using System.Linq;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
    /// <summary>
    /// The signature of a licence signed as XML-DSig. It brings no trusted public key of its own,
    /// so it verifies nothing: the manager's signature provider must do that.
    /// </summary>
    internal sealed class XmlDigitalSignature : ISignatureProvider, ISignatureKeyInfo
    {
        public const string XmlDSigNamespace = "http://www.w3.org/2000/09/xmldsig#";

        private byte[] signatureValue;

        public byte[] SignatureValue
        {
            get { return signatureValue; }
        }

        public bool HasPublicKey
        {
            get { return false; }
        }

        public static XmlDigitalSignature CreateFromSignedXml(string xml)
        {
            XElement value = XDocument.Parse(xml).Descendants(XName.Get("SignatureValue", XmlDSigNamespace)).FirstOrDefault();
            return new XmlDigitalSignature
            {
                signatureValue = value == null ? null : Convert.FromBase64String(value.Value)
            };
        }

        public bool Verify(byte[] data, byte[] signature)
        {
            throw new InvalidOperationException("The public key is not set.");
        }
    }
}
