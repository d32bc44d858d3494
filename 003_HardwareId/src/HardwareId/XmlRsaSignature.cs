/*
 * Signs and verifies XML documents with an enveloped XML-DSig signature over RSA, and exports the
 * RSA key as PEM text. A document enters through Parse or Load, which also read an RSA key from
 * the signature's KeyInfo when the caller has not supplied one. ComputeSignature then replaces any
 * existing signature element with a newly computed one, and VerifySignature checks the embedded
 * signature against the current key. The document, key, signature element and last signature value
 * are shared instance state. A document must therefore be loaded and a key present before either
 * call, or they throw InvalidOperationException.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.IO.Pem;

namespace HardwareId
{
    internal sealed class XmlRsaSignature : ISignatureAlgorithm, IKeyWriter, IRsaKeyInfo, ISignatureInfo
    {
        /// <summary>
        /// Assigning a key marks it as caller-supplied, so a later Load keeps it instead of
        /// replacing it with a key read from the document.
        /// </summary>
        public RSA Rsa {
			get { return this.rsa; }
			set
			{
				this.rsa = value;
				this.keyFromDocument = false;
			}
		}
        private RSA rsa;
        /// <summary>
        /// True when rsa was read from a loaded document's KeyInfo; Load overwrites the key only
        /// when none is set or this flag is true.
        /// </summary>
        private bool keyFromDocument;

        /// <summary>
        /// When true, AppendSignature embeds the public key as an RSA key value clause, which lets
        /// Parse and Load recover the key from the signed document.
        /// </summary>
        public bool IncludeKeyInfo {
			get
			{
				return this.includeKeyInfo;
			}
			set
			{
				this.includeKeyInfo = value;
			}
		}
        private bool includeKeyInfo;

		public byte[] SignatureValue
		{
			get
			{
				return this.signatureValue;
			}
		}
        private byte[] signatureValue;

        public string AlgorithmName {
			get
			{
				return XmlRsaSignature.SignatureAlgorithmName;
			}
		}
        /// <summary>
        /// Returns an empty string until a signature element exists, supplied either by the
        /// constructor or by ComputeSignature; Load does not refresh it.
        /// </summary>
        internal string SignatureXml
		{
			get
			{
				if (this.signatureElement == null)
				{
					return string.Empty;
				}
				return this.signatureElement.OuterXml;
			}
		}
        private XmlDocument document;
        private XmlElement signatureElement;
        /// <summary>
        /// Keeps the given document, element, key and value as passed and leaves keyFromDocument
        /// false, so Parse sets that flag itself afterwards.
        /// </summary>
        internal XmlRsaSignature(XmlDocument xmlsignatureinput, XmlElement ktqilekuytn, RSA asymmetricAlgorithm, byte[] jlbmeytquyt)
        {
            this.document = xmlsignatureinput;
            this.signatureElement = ktqilekuytn;
            this.signatureValue = jlbmeytquyt;
            this.rsa = asymmetricAlgorithm;
        }

		/// <summary>
		/// Raw byte signing is not offered; signatures are produced over a loaded document through
		/// ComputeSignature.
		/// </summary>
		byte[] ISignatureAlgorithm.Sign(byte[] ytquhartqllarqtqllqtecle)
		{
			throw new NotSupportedException(StringTable.Get("", 62213));
		}

		/// <summary>
		/// Both byte arrays are ignored and the signature embedded in the loaded document is
		/// checked instead, so this needs a document and a key just as VerifySignature does.
		/// </summary>
		bool ISignatureAlgorithm.Verify(byte[] ytquhartqllarqtqlmlluclmqe, byte[] ydagybfelmlluclmqe)
		{
			return this.VerifySignature();
		}

		public void WriteKey(Stream streamWrite, bool serializePrivateKey)
		{
			if (streamWrite == null)
			{
				throw new ArgumentNullException(StringTable.Get("", 58914));
			}
            // Disposing the StreamWriter flushes the PEM text and also closes streamWrite, so the
            // caller cannot keep writing to that stream afterwards.
            using (StreamWriter textWriter = new StreamWriter(streamWrite))
            {
                this.WritePemKey(textWriter, serializePrivateKey);
            }
        }

        private void WritePemKey(TextWriter textWriter, bool serializePrivateKey)
        {
            RsaKeyParameters pub = null;
            RSA self = this.Rsa;
            if (self == null)
            {
                throw new InvalidOperationException(StringTable.Get("", 62916));
            }
            PemWriter writer = new PemWriter(textWriter);
            // The public branch converts only the modulus and exponent. The private branch
            // requires the RSA object to export its private parameters and writes only the private
            // half of the pair.
            if (!serializePrivateKey)
            {
                pub = DotNetUtilities.GetRsaPublicKey(self);
                writer.WriteObject(new PemKeyGenerator(pub));
            }
            else
            {
                AsymmetricCipherKeyPair keyPair = DotNetUtilities.GetRsaKeyPair(self);
                writer.WriteObject(new PemKeyGenerator(keyPair.Private));
            }
        }
        public bool HasPublicKey {
			get
			{
				RSA rSA = this.Rsa;
				return rSA != null && new RsaKeyData(rSA).HasPublicKey;
			}
		}
        public bool HasPrivateKey {
			get
			{
				RSA rSA = this.Rsa;
				return rSA != null && new RsaKeyData(rSA).HasPrivateKey;
			}
		}
		public byte[] KeyBlob
		{
			get
			{
				RSA rSA = this.Rsa;
				if (rSA != null)
				{
					return new RsaKeyData(rSA).KeyBlob;
				}
				return null;
			}
			// Builds a fresh RSA object from the blob through RsaKeyData and marks it
			// caller-supplied, as the Rsa setter does.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(StringTable.Get("", 59519));
				}
				RsaKeyData rSAKeyValueInternal = new RsaKeyData();
				rSAKeyValueInternal.KeyBlob = value;
				this.rsa = rSAKeyValueInternal.CreateRsa();
				this.keyFromDocument = false;
			}
		}
		/// <summary>
		/// Whether a key is set.
		/// </summary>
		public bool HasKey
		{
			get
			{
				if (this.rsa == null)
				{
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// The size of the key.
		/// </summary>
		public int KeySize
		{
			get
			{
				if (this.rsa == null)
				{
					return 0;
				}
				return this.rsa.KeySize;
			}
		}
        public static XmlRsaSignature Parse(string serializedSignature)
        {
            if (serializedSignature == null)
            {
                throw new ArgumentNullException(StringTable.Get("", 63412));
            }
            XmlDocument xmlSignatureInput = new XmlDocument();
            // LoadXml throws XmlException on malformed text before any signature lookup happens.
            xmlSignatureInput.LoadXml(serializedSignature);
            XmlElement signatureElement = FindSignatureElement(xmlSignatureInput.DocumentElement);
            if (signatureElement == null)
            {
                throw new ArgumentException(StringTable.Get("", 60889));
            }
       
            SignedXml getCanonicalizedDataBytes = new SignedXml();
            getCanonicalizedDataBytes.LoadXml(signatureElement);
            
            // The result is null when KeyInfo holds no RSA key. The object is still returned with
            // HasKey false, and VerifySignature throws until a key is set.
            RSA per = ReadKey(getCanonicalizedDataBytes);
            // SignatureValue here is the value read from the loaded signature element, not a
            // recomputed one.
            XmlRsaSignature parsed = new XmlRsaSignature(xmlSignatureInput, signatureElement, per, getCanonicalizedDataBytes.SignatureValue);
            parsed.keyFromDocument = true;
            return parsed;
        }

        public void Load(string serializedSignature)
        {
            if (serializedSignature == null)
            {
                throw new ArgumentNullException(StringTable.Get("", 60932));
            }
            XmlDocument xmlSignature = new XmlDocument();
            xmlSignature.LoadXml(serializedSignature);
            var signatureElement = FindSignatureElement(xmlSignature.DocumentElement);
            this.document = xmlSignature;
            // A caller-supplied key survives loading. Without a signature element the key is left
            // as it was, and SignatureXml and SignatureValue keep their earlier values in every
            // case.
            if (signatureElement != null && (this.rsa == null || this.keyFromDocument))
            {
                SignedXml getCanonicalizedDataBytes = new SignedXml();
                getCanonicalizedDataBytes.LoadXml(signatureElement);
                this.rsa = ReadKey(getCanonicalizedDataBytes);
                this.keyFromDocument = true;
            }
        }
        public void ComputeSignature()
        {
            XmlElement xmlElement = this.GetDocumentElement();
            // With an empty string no XPath transform is added, so the reference covers the whole
            // document apart from the signature itself.
            this.signatureElement = this.ReplaceSignature(xmlElement, string.Empty);
        }
        public bool VerifySignature()
        {
            RSA inputASymmetricAlgorithm = this.GetKey();
            var sigElement = this.GetDocumentElement();
            XmlElement signatureElement = FindSignatureElement(sigElement);
            if (signatureElement == null)
            {
                return false;
            }

            // Building SignedXml over the document element lets the empty reference URI resolve to
            // that document when the digests are recomputed.
            SignedXml signatureInput = new SignedXml(sigElement);
            signatureInput.LoadXml(signatureElement);
            // CheckSignature uses only the key passed here, not any key carried in the document's
            // KeyInfo.
            return signatureInput.CheckSignature(inputASymmetricAlgorithm);
        }
        
        /// <summary>
        /// Signing and verification both go through this check, so each fails the same way when no
        /// key has come from Rsa, KeyBlob or a loaded document.
        /// </summary>
        private RSA GetKey()
        {
            RSA rSA = this.Rsa;
            if (rSA == null)
            {
                throw new InvalidOperationException(StringTable.Get("", 61405));
            }
            return rSA;
        }
        
        /// <summary>
        /// The document is set only by the constructor, Parse or Load; calls made before any of
        /// these throw.
        /// </summary>
        private XmlElement GetDocumentElement()
        {
            if (this.document == null)
            {
                throw new InvalidOperationException(StringTable.Get("", 58420));
            }
            return this.document.DocumentElement;
        }
        private XmlElement ReplaceSignature(XmlElement myParent, string base64P)
        {
            // Removing the old signature first keeps it out of the new digest, because the
            // enveloped transform strips only the signature it belongs to; it also leaves at most
            // one signature found by the lookup.
            XmlElement xmlElement = FindSignatureElement(myParent);
            if (xmlElement != null)
            {
                myParent.RemoveChild(xmlElement);
            }
            return this.AppendSignature(myParent, base64P);
        }
        private XmlElement AppendSignature(XmlElement myParent, string base64P)
        {
            RSA inputASymmetricAlgorithm = GetKey();
            SignedXml getCanonicalizedDataBytes = new SignedXml(myParent);
            getCanonicalizedDataBytes.SigningKey = inputASymmetricAlgorithm;
            Reference keyInfo = new Reference();
            // An empty URI references the entire containing document.
            keyInfo.Uri = "";
            if (base64P != null && base64P.Length > 0)
            {
                // The XPath transform is added before the enveloped transform, so it is applied
                // first.
                XPathTransform p = CreateXPathTransform(base64P);
                keyInfo.AddTransform(p);
            }
            // This transform removes the new signature element from the digested content, so
            // appending it to the document afterwards does not change the digest; false excludes
            // comments.
            keyInfo.AddTransform(new EnvelopedSignatureTransform(false));
            getCanonicalizedDataBytes.AddReference(keyInfo);
            if (this.IncludeKeyInfo)
            {
                KeyInfo keyInfo2 = new KeyInfo();
                keyInfo2.AddClause(new RsaKeyValue(inputASymmetricAlgorithm));
                getCanonicalizedDataBytes.KeyInfo = keyInfo2;
            }
            // These methods must be set before ComputeSignature, which signs the SignedInfo
            // exactly as configured at that moment.
            getCanonicalizedDataBytes.SignedInfo.CanonicalizationMethod = StringTable.Get("", 62992); 
            getCanonicalizedDataBytes.SignedInfo.SignatureMethod = StringTable.Get("", 59659);
            getCanonicalizedDataBytes.ComputeSignature();
            XmlElement result = getCanonicalizedDataBytes.GetXml();
            // GetXml builds the signature element, which becomes the last child of the document
            // element, and its value is kept for SignatureValue.
            myParent.AppendChild(result);
            this.signatureValue = getCanonicalizedDataBytes.SignatureValue;
            return result;
        }
        private static XmlElement FindSignatureElement(XmlElement xmlElement)
        {
            // The prefix is registered on the owning document's name table so the query can match
            // the signature namespace. The query runs relative to the given element and returns
            // null when nothing matches.
            XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(xmlElement.OwnerDocument.NameTable);
            xmlNamespaceManager.AddNamespace(StringTable.Get("", 58044), StringTable.Get("", 59946));
            return (XmlElement)xmlElement.SelectSingleNode(StringTable.Get("", 60531), xmlNamespaceManager);
        }
        private static XPathTransform CreateXPathTransform(string base64Public)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // The text is wrapped in a temporary element so the selected nodes can be handed to
            // LoadInnerXml as the transform's content.
            XmlElement xmlElement = xmlDocument.CreateElement(StringTable.Get("", 59484));
            xmlElement.InnerText = base64Public;
            XPathTransform result = new XPathTransform();
            result.LoadInnerXml(xmlElement.SelectNodes(StringTable.Get("", 58906)));
            return result;
        }
        private static RSA ReadKey(SignedXml canonicalizedData)
        {
            RSA result = null;
            if (canonicalizedData.KeyInfo != null)
            {
                foreach (object obj in canonicalizedData.KeyInfo)
                {
                    // A direct RSA key value clause supplies the key as it stands.
                    RsaKeyValue keyValue = obj as RsaKeyValue;
                    if (keyValue != null)
                    {
                        result = keyValue.Key;
                    }
                    else
                    {
                        // Clauses not recognised as RSA key values appear as generic nodes. Their
                        // child elements with the matching local name are parsed as RSA key
                        // values, and the last match within one node wins.
                        KeyInfoNode keyInfoNode = obj as KeyInfoNode;
                        if (keyInfoNode != null && keyInfoNode.Value != null)
                        {
                            foreach (object child in keyInfoNode.Value.ChildNodes)
                            {
                                XmlElement xmlElement = child as XmlElement;
                                if (xmlElement != null && xmlElement.LocalName == StringTable.Get("", 60817))
                                {
                                    RsaKeyValue keyValue2 = new RsaKeyValue();
                                    keyValue2.LoadXml(xmlElement);
                                    result = keyValue2.Key;
                                }
                            }
                        }
                    }
                    // The loop stops at the first clause that yields a key, so earlier clauses
                    // take precedence. The result stays null when no clause carries a key.
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            return result;
        }

		/// <summary>
		/// AlgorithmName returns this same value for every instance.
		/// </summary>
		public static readonly string SignatureAlgorithmName = StringTable.Get("", 58356);
    }
}
