/*
 * Pairs an XML document with an RSA key so the document can carry, create and check an enveloped
 * signature, and so the key can be exported as PEM or as a key blob. Parse and LoadXml load the
 * text, find the signature element with FindSignature and, through ExtractKey, take the key from
 * its KeyInfo. Sign and Verify then work on the stored document with the current key. The
 * keyFromDocument flag separates a key read from a signature from one the caller assigned: LoadXml
 * replaces only the former, and both key setters clear the flag. Signing or verifying with no
 * loaded document or no key throws InvalidOperationException.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.IO.Pem;

namespace HardwareIdCertificates {
    /// <summary>
    /// An XML Document Carrying An Enveloped RSA Signature.
    /// </summary>
    internal sealed class SignedXmlDocument : ISigner, ISignedDocument, IKeyContainer, IPemKeyWriter
    {
        private RSA key;
        /// <summary>
        /// True when key came from a document's signature, so the next LoadXml may overwrite it;
        /// false for keys set through Key or KeyBlob.
        /// </summary>
        private bool keyFromDocument;
        private XmlDocument document;
        private XmlElement signatureElement;
        private byte[] signatureValue;
        private bool includeKeyInfo;

        /// <summary>
        /// The RSA Key Used To Sign Or Verify The Document.
        /// </summary>
        public RSA Key {
            get { return this.key; }
            // Clearing the flag makes this key survive later LoadXml calls.
            set { this.key = value; this.keyFromDocument = false; }
        }

        /// <summary>
        /// Whether The Signature Carries The RSA Key Value.
        /// </summary>
        public bool IncludeKeyInfo {
            get { return this.includeKeyInfo; }
            set { this.includeKeyInfo = value; }
        }

        /// <summary>
        /// The Value Of The Last Signature.
        /// </summary>
        public byte[] SignatureValue {
            get { return this.signatureValue; }
        }

        /// <summary>
        /// The Outer XML Of The Signature Element, Or An Empty String.
        /// </summary>
        internal string SignatureXml
        {
            get
            {
                // An empty string, not null, stands for no signature.
                if (this.signatureElement == null) { return string.Empty; }
                return this.signatureElement.OuterXml;
            }
        }

        /// <summary>
        /// Creates A New <see cref="SignedXmlDocument"/> Object. 
        /// </summary>
        /// <param name="document">The Signed XML Document</param>
        /// <param name="signatureElement">The Signature Element</param>
        /// <param name="key">The RSA Key</param>
        /// <param name="signatureValue">The Signature Value</param>
        internal SignedXmlDocument(XmlDocument document, XmlElement signatureElement, RSA key, byte[] signatureValue)
        {
            // keyFromDocument stays false here; Parse sets it after construction.
            this.document = document;
            this.signatureElement = signatureElement;
            this.key = key;
            this.signatureValue = signatureValue;
        }

        public string TypeName
        {
            get { return TypeNameValue; }
        }
 
        byte[] ISigner.Sign(byte[] data)
        {
            // Signing raw bytes is not supported; signatures are made only over the loaded
            // document by Sign().
            throw new NotSupportedException(StringTable.Get("", 59217));
        }
        bool ISigner.Verify(byte[] data, byte[] signature)
        {
            return this.Verify();
        }
        public void WriteKey(Stream stream, bool publicOnly) {
            if (stream == null) { throw new ArgumentNullException(StringTable.Get("", 61114)); }
            // Disposing the writer flushes the PEM text and also closes the caller's stream.
            using (StreamWriter SW = new StreamWriter(stream)) {
                this.WriteKeyPem(SW, publicOnly);
            }
        }
        private void WriteKeyPem(TextWriter writer, bool publicOnly) {

            RsaKeyParameters RSAKeyParameters; 
            RSA _privateKEy = this.Key;
            if (_privateKEy == null) { throw new InvalidOperationException(StringTable.Get("", 61117)); }
            PemWriter _PemWriter = new PemWriter(writer);

            // The public branch needs only the modulus and exponent, so it also works for a
            // public-only key.
            if (publicOnly) {
                RSAKeyParameters = DotNetUtilities.GetRsaPublicKey(_privateKEy); 

                _PemWriter.WriteObject(new KeyPemGenerator(RSAKeyParameters)); 
            } else {
                // This branch exports the private parameters, so it needs a key whose private part
                // can be exported.
                AsymmetricCipherKeyPair keyPair = DotNetUtilities.GetRsaKeyPair(_privateKEy);

                _PemWriter.WriteObject(new KeyPemGenerator(keyPair.Private));
            }
        }

        public bool HasPrivateKey {
            get { RSA _PrivKey = Key; 

                // A null key gives false instead of an exception; otherwise the blob wrapper
                // decides.
                return !(_PrivKey == null) && new RsaKeyBlob(_PrivKey).HasPrivateKey; 
            }
        }

        public bool HasPublicKey
        {
            get
            {
                RSA _PrivKey = Key; 

                return !(_PrivKey == null) && new RsaKeyBlob(_PrivKey).HasPublicKey; 
            }
        }

        /// <summary>
        /// Gets Or Sets The RSA Key As A Key Blob.
        /// </summary>
        public byte[] KeyBlob
        {
            get
            {
                RSA keyValue = this.Key;
                // Returns null rather than throwing when no key is assigned.
                return (keyValue == null) ? null : new RsaKeyBlob(keyValue).KeyBlob;
            }
            set
            {
                if (value == null) { throw new ArgumentNullException(StringTable.Get("", 63203)); }

                // The blob is converted to a new RSA object, which replaces any key read from a
                // document.
                RsaKeyBlob _ToXML = new RsaKeyBlob();
                _ToXML.KeyBlob = value;
                this.key = _ToXML.ToRsa();
                this.keyFromDocument = false;
            }
        }

        /// <summary>
        /// Gets A Value Indicating Whether A Key Is Assigned.
        /// </summary>
        public bool HasKey
        {
            get
            {
                return this.key != null;
            }
        }

        /// <summary>
        /// Gets The Key Size, In Bits, Of The Current RSA Key.
        /// </summary>
        public int KeySize
        {
            get
            {
                RSA rsa = this.key;
                // 0 means no key is assigned.
                return (rsa == null) ? 0 : rsa.KeySize;
            }
        }

        /// <summary>
        /// Parses A Signed XML Document And Reads The Key From Its Signature.
        /// </summary>
        /// <param name="xml">The Signed XML Document</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public static SignedXmlDocument Parse(string xml) {
            if (xml == null) { throw new ArgumentNullException(StringTable.Get("", 62185)); }
            XmlDocument _Doc = new XmlDocument();
            _Doc.LoadXml(xml);
            XmlElement _XmlMainKeyValue = FindSignature(_Doc.DocumentElement);
            // Unlike LoadXml, Parse rejects an unsigned document.
            if (_XmlMainKeyValue == null) { throw new ArgumentException(StringTable.Get("", 58206)); }

            SignedXmlData XmlMethodFramework = new SignedXmlData(); XmlMethodFramework.LoadXml(_XmlMainKeyValue); 
            RSA _RsaInstance = ExtractKey(XmlMethodFramework);
            SignedXmlDocument _Parsed = new SignedXmlDocument(_Doc, _XmlMainKeyValue, _RsaInstance, XmlMethodFramework.SignatureValue);
            // The key may still be null if the KeyInfo held no RSA value; the flag lets a later
            // LoadXml replace it.
            _Parsed.keyFromDocument = true;
            return _Parsed;
        }
        /// <summary>
        /// Loads An XML Document And, If It Is Signed And No Key Was Set, The Key From Its Signature.
        /// </summary>
        /// <param name="xml">The XML Document</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void LoadXml(string xml)
        {
            if (xml == null) { throw new ArgumentNullException(StringTable.Get("", 61044)); }

            XmlDocument Doc = new XmlDocument();
            Doc.LoadXml(xml);
            this.document = Doc;
            XmlElement RSAMainKV = FindSignature(Doc.DocumentElement);

            // A caller-assigned key is kept, so the document's own key cannot override it. With no
            // signature, the current key is left unchanged.
            if (RSAMainKV != null && (this.key == null || this.keyFromDocument))
            {
                SignedXmlData XmlMethodFramework = new SignedXmlData(); XmlMethodFramework.LoadXml(RSAMainKV);
                this.key = ExtractKey(XmlMethodFramework);
                this.keyFromDocument = true;
            }
        }
        /// <summary>
        /// Signs The Document, Replacing Any Existing Signature.
        /// </summary>
        public void Sign()
        {
            XmlElement _mainKVElement = this.RequireDocumentElement();
            // The empty XPath means no XPath transform is added, so the reference covers the whole
            // document element.
            this.signatureElement = this.ReplaceSignature(_mainKVElement, string.Empty);
        }
        /// <summary>
        /// Verifies The Signature Of The Document With The Current Key.
        /// </summary>
        /// <returns>False If The Document Has No Signature</returns>
        public bool Verify() {
            // The key is checked first, so a missing key throws even when the document has no
            // signature.
            RSA _RSAKeyV = this.RequireKey();
            XmlElement _Xmlmain = RequireDocumentElement();
            XmlElement _BChild = FindSignature(_Xmlmain);

            if (_BChild == null)
            {
                return false;
            }

            // The verifier is built over the root so the reference resolves against this document.
            SignedXmlData _jsutx = new SignedXmlData(_Xmlmain); _jsutx.LoadXml(_BChild);
            return _jsutx.CheckSignature(_RSAKeyV);
        }

        private RSA RequireKey()
        {
            RSA keyValue = Key;
            if (keyValue == null) { throw new InvalidOperationException(StringTable.Get("", 62100)); }
            return keyValue;
        }

        private XmlElement RequireDocumentElement()
        {
            if (this.document == null) { throw new InvalidOperationException(StringTable.Get("", 61209)); }
            return this.document.DocumentElement;
        }
        private XmlElement ReplaceSignature(XmlElement root, string xpath)
        {
            XmlElement existing = FindSignature(root);
            // Removing the old signature first leaves exactly one signature and keeps it out of
            // the signed content.
            if (existing != null) { root.RemoveChild(existing); }
            return AppendSignature(root, xpath);
        }
        private XmlElement AppendSignature(XmlElement root, string xpath)
        {
            RSA LocalRSA = RequireKey();

            SignedXmlData LocalXMLMethodDoc = new SignedXmlData(root);
            LocalXMLMethodDoc.SigningKey = LocalRSA;
            // The canonicalization and signature method identifiers must match what verifiers
            // expect, since both are written into SignedInfo.
            LocalXMLMethodDoc.SignedInfo.CanonicalizationMethod = StringTable.Get("", 63179);
            LocalXMLMethodDoc.SignedInfo.SignatureMethod = StringTable.Get("", 57545);

            SignatureReference LocalXMLKeyVD = new SignatureReference();
            // An empty Uri references the document that contains the signature.
            LocalXMLKeyVD.Uri = "";

            if (xpath != null && xpath.Length > 0)
            {
                XPathTransform xpathTransform = CreateXPathTransform(xpath); LocalXMLKeyVD.AddTransform(xpathTransform);
            }
            // The enveloped transform is added last, so the signature element is removed from the
            // digested content. That is why it can be appended after ComputeSignature and still
            // verify.
            LocalXMLKeyVD.AddTransform(new EnvelopedSignatureTransform(false));
            LocalXMLMethodDoc.AddReference(LocalXMLKeyVD);

            if (this.IncludeKeyInfo)
            {
                // With IncludeKeyInfo set, the public key travels in the signature, so Parse and
                // LoadXml can recover it later.
                SignatureKeyInfo LocalXMLm = new SignatureKeyInfo(); LocalXMLm.AddClause(new RsaKeyValueClause(LocalRSA));
                LocalXMLMethodDoc.KeyInfo = LocalXMLm;
            }
            // ComputeSignature must run before GetXml, because the element carries the computed
            // value; SignatureValue is updated on every signing.
            LocalXMLMethodDoc.ComputeSignature(); this.signatureValue = LocalXMLMethodDoc.SignatureValue; 
            
            XmlElement ReturnXMLObject = LocalXMLMethodDoc.GetXml();
            
            // The signature becomes the last child of the root element.
            root.AppendChild(ReturnXMLObject); 
            
            return ReturnXMLObject;
        }

        private static XmlElement FindSignature(XmlElement root) {
            // XPath needs a prefix bound to the signature namespace to match namespaced elements,
            // so one is registered on the document's name table.
            XmlNamespaceManager _nManager = new XmlNamespaceManager(root.OwnerDocument.NameTable); _nManager.AddNamespace(StringTable.Get("", 59577), StringTable.Get("", 62571)); 

            // Returns null when nothing matches; the cast assumes any match is an element.
            return (XmlElement)root.SelectSingleNode(StringTable.Get("", 60578), _nManager);
        }

        private static XPathTransform CreateXPathTransform(string xpath)
        {
            XmlDocument doc = new XmlDocument(); 
            XmlElement xpathElement = doc.CreateElement(StringTable.Get("", 63169)); 
            // The expression is held in a detached element so the transform can load it as inner
            // XML.
            xpathElement.InnerText = xpath; XPathTransform transform = new XPathTransform();
            transform.LoadInnerXml(xpathElement.SelectNodes(StringTable.Get("", 59769))); return transform;
        }
        private static RSA ExtractKey(SignedXmlData signedXml)
        {
            RSA result = null;

            if (signedXml.KeyInfo != null)
            {
                // Clauses are scanned in order, and the first one that yields a key wins.
                foreach (object clause in signedXml.KeyInfo)
                {
                    RsaKeyValueClause rsaClause = clause as RsaKeyValueClause;

                    if (rsaClause != null)
                    {
                        result = rsaClause.Key;
                    }
                    else
                    {
                        KeyInfoNodeClause nodeClause = clause as KeyInfoNodeClause;

                        if (nodeClause != null && nodeClause.Value != null)
                        {
                            // Among child elements of a generic clause, a later matching element
                            // overwrites an earlier result.
                            foreach (XmlNode child in nodeClause.Value.ChildNodes)
                            {
                                XmlElement XMLElementO = child as XmlElement;

                                if (XMLElementO != null && XMLElementO.LocalName == StringTable.Get("", 58784))
                                {
                                    RsaKeyValueClause loaded = new RsaKeyValueClause(); loaded.LoadXml(XMLElementO); result = loaded.Key;
                                }
                            }
                        }
                    }

                    // A clause that yields no key lets the scan continue to the next clause.
                    if (result != null)
                    {
                        break;
                    }
                }
            }

            // Null when KeyInfo is absent or holds no usable RSA value.
            return result;
        }

        /// <summary>
        /// Shared by every instance and returned by TypeName.
        /// </summary>
        public static readonly string TypeNameValue = StringTable.Get("", 60435);
    }
}
