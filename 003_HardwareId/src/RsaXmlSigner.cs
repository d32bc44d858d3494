/*
 * Signs and verifies an XML document with an enveloped RSA signature, and exposes the RSA key for
 * PEM export and raw byte access. A signer comes from FromXml, or from LoadXml plus a key set
 * through Key or KeyBytes; Sign then replaces any existing signature element with a freshly
 * computed one appended to the root, and Verify checks the current signature against the held key.
 * The keyFromDocument flag records whether the key was read from a signature's KeyInfo, so that a
 * later LoadXml may replace such a key but keeps one the caller supplied.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Utilities.IO.Pem;

internal sealed class RsaXmlSigner : ISignatureProvider, IPemExportable, IRsaKeyHolder, IXmlSignature
{
    /// <summary>
    /// Read once when the type is initialised and returned by Algorithm for every instance.
    /// </summary>
    public static readonly string AlgorithmId = Strings.Decode("", 60084);
    private RSA rsa;
    /// <summary>
    /// True only while rsa was taken from a loaded signature; every caller-side key assignment
    /// clears it.
    /// </summary>
    private bool keyFromDocument;
    private XmlDocument document;
    private XmlElement signatureElement;
    /// <summary>
    /// Set from the loaded signature in FromXml and refreshed by each Sign; it stays null for a
    /// signer that has only loaded XML.
    /// </summary>
    private byte[] signatureValue;
    private bool includeKeyInfo;

    public RSA Key
    {
        get
        {
            return this.rsa;
        }
        set
        {
            this.rsa = value;
            // Clearing the flag marks the key as caller-owned, so a later LoadXml will not
            // overwrite it with a key found in the document.
            this.keyFromDocument = false;
        }
    }

    public bool IncludeKeyInfo
    {
        get
        {
            return this.includeKeyInfo;
        }
        set
        {
            this.includeKeyInfo = value;
        }
    }

    public byte[] SignatureValue
    {
        get
        {
            return this.signatureValue;
        }
    }

    internal string SignatureXml
    {
        get
        {
            if (this.signatureElement == null)
            {
                // Empty until a signature has been loaded through FromXml or produced by Sign.
                return string.Empty;
            }
            return this.signatureElement.OuterXml;
        }
    }

    internal RsaXmlSigner(XmlDocument document, XmlElement signatureElement, RSA rsa, byte[] signatureValue)
    {
        this.document = document;
        this.signatureElement = signatureElement;
        this.rsa = rsa;
        this.signatureValue = signatureValue;
    }

    public string Algorithm
    {
        get
        {
            return AlgorithmId;
        }
    }

    byte[] ISignatureProvider.Sign(byte[] data)
    {
        // Signing arbitrary bytes always throws, because this signer only signs the XML document
        // it holds.
        throw new NotSupportedException(Strings.Decode("", 58757));
    }

    bool ISignatureProvider.Verify(byte[] data, byte[] signature)
    {
        // The data and signature arguments are ignored, and the result comes from checking the
        // loaded document's embedded signature.
        return this.Verify();
    }

    public void ExportPem(Stream stream, bool publicOnly)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(Strings.Decode("", 61598));
        }
        StreamWriter streamWriter = new StreamWriter(stream);
        try
        {
            this.WritePem(streamWriter, publicOnly);
        }
        finally
        {
            // Disposing the StreamWriter flushes the PEM text and, by default in .NET, also closes
            // the caller's stream.
            streamWriter?.Dispose();
        }
    }

    private void WritePem(TextWriter writer, bool publicOnly)
    {
        RSA rSA = this.Key;
        if (rSA == null)
        {
            throw new InvalidOperationException(Strings.Decode("", 59806));
        }
        PemWriter pemWriter = new PemWriter(writer);
        // The public branch writes only the modulus and exponent, so it works for a public-only
        // key.
        if (publicOnly)
        {
            RsaKeyParameters publicKey = Org.BouncyCastle.Security.DotNetUtilities.GetRsaPublicKey(rSA);
            pemWriter.WriteObject(new PemKeyGenerator(publicKey));
            return;
        }
        // Building a key pair reads the private parameters, so this path needs a key that holds
        // them.
        AsymmetricCipherKeyPair keyPair = Org.BouncyCastle.Security.DotNetUtilities.GetRsaKeyPair(rSA);
        pemWriter.WriteObject(new PemKeyGenerator(keyPair.Private));
    }

    public bool HasPrivateKey
    {
        get
        {
            RSA rSA = this.Key;
            // A new encoder is built on each read, so the answer always reflects the current key.
            return rSA != null && new RsaKeyEncoder(rSA).HasPrivateKey;
        }
    }

    public bool HasPublicKey
    {
        get
        {
            RSA rSA = this.Key;
            return rSA != null && new RsaKeyEncoder(rSA).HasPublicKey;
        }
    }

    public byte[] KeyBytes
    {
        get
        {
            RSA rSA = this.Key;
            return (rSA == null) ? null : new RsaKeyEncoder(rSA).KeyBytes;
        }
        set
        {
            // A null array is rejected before any decoding, which leaves the current key in place.
            if (value == null)
            {
                throw new ArgumentNullException(Strings.Decode("", 62497));
            }
            RsaKeyEncoder keyEncoder = new RsaKeyEncoder();
            keyEncoder.KeyBytes = value;
            // The decoded key replaces rsa outright and, as with the Key setter, counts as
            // caller-owned.
            this.rsa = keyEncoder.CreateRsa();
            this.keyFromDocument = false;
        }
    }

    public bool HasKey
    {
        get
        {
            return this.rsa != null;
        }
    }

    public int KeySize
    {
        get
        {
            return (this.rsa != null) ? this.rsa.KeySize : 0;
        }
    }

    public static RsaXmlSigner FromXml(string xml)
    {
        if (xml == null)
        {
            throw new ArgumentNullException(Strings.Decode("", 58175));
        }
        XmlDocument xmlDocument = new XmlDocument();
        // With no resolver, external resources referenced by the XML are not fetched while it
        // loads.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(xml);
        XmlElement xmlElement = RsaXmlSigner.FindSignature(xmlDocument.DocumentElement);
        if (xmlElement == null)
        {
            // A document without a signature element is rejected here, but one whose signature
            // carries no key still yields a signer with a null Key.
            throw new ArgumentException(Strings.Decode("", 61131));
        }
        XmlSignature xmlSignature = new XmlSignature();
        xmlSignature.LoadXml(xmlElement);
        RSA rSA = RsaXmlSigner.ExtractKey(xmlSignature);
        RsaXmlSigner signer = new RsaXmlSigner(xmlDocument, xmlElement, rSA, xmlSignature.SignatureValue);
        // Set after construction so that a later LoadXml on this instance may swap in the key of a
        // newly loaded signature.
        signer.keyFromDocument = true;
        return signer;
    }

    public void LoadXml(string xml)
    {
        if (xml == null)
        {
            throw new ArgumentNullException(Strings.Decode("", 63207));
        }
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(xml);
        // The document is replaced even when it has no signature, in which case the existing key
        // is kept unchanged.
        this.document = xmlDocument;
        XmlElement xmlElement = RsaXmlSigner.FindSignature(xmlDocument.DocumentElement);
        // A key is pulled from the new signature only when none is held or the held one also came
        // from a document, so a caller's key survives reloads.
        if (xmlElement != null && (this.rsa == null || this.keyFromDocument))
        {
            XmlSignature xmlSignature = new XmlSignature();
            xmlSignature.LoadXml(xmlElement);
            this.rsa = RsaXmlSigner.ExtractKey(xmlSignature);
            this.keyFromDocument = true;
        }
    }

    public void Sign()
    {
        XmlElement xmlElement = this.GetDocumentRoot();
        // Passing an empty string means no XPath transform is added, so the reference covers the
        // whole document apart from the signature itself.
        this.signatureElement = this.ReplaceSignature(xmlElement, string.Empty);
    }

    public bool Verify()
    {
        // The key is checked before the document, so a signer lacking both reports the missing key
        // first.
        RSA publicKey = this.GetRequiredKey();
        XmlElement root = this.GetDocumentRoot();
        XmlElement signature = RsaXmlSigner.FindSignature(root);
        if (signature == null)
        {
            // A missing signature gives false rather than an exception, unlike a missing key or
            // document.
            return false;
        }
        XmlSignature xmlSignature = new XmlSignature(root);
        xmlSignature.LoadXml(signature);
        return xmlSignature.CheckSignature(publicKey);
    }

    private RSA GetRequiredKey()
    {
        RSA result = this.Key;
        if (result == null)
        {
            throw new InvalidOperationException(Strings.Decode("", 63431));
        }
        return result;
    }

    private XmlElement GetDocumentRoot()
    {
        if (this.document == null)
        {
            throw new InvalidOperationException(Strings.Decode("", 60295));
        }
        return this.document.DocumentElement;
    }

    private XmlElement ReplaceSignature(XmlElement root, string xpath)
    {
        XmlElement xmlElement = RsaXmlSigner.FindSignature(root);
        if (xmlElement != null)
        {
            // Removing the old signature before appending keeps exactly one signature element
            // found by FindSignature after repeated Sign calls.
            root.RemoveChild((XmlNode)xmlElement);
        }
        return this.AppendSignature(root, xpath);
    }

    private XmlElement AppendSignature(XmlElement root, string xpath)
    {
        RSA signingKey = this.GetRequiredKey();
        XmlSignature xmlSignature = new XmlSignature(root);
        xmlSignature.SigningKey = signingKey;
        xmlSignature.SignedInfo.SignatureMethod = Strings.Decode("", 63365);
        xmlSignature.SignedInfo.CanonicalizationMethod = Strings.Decode("", 59867);
        SignatureReference reference = new SignatureReference();
        // In XML-DSig an empty URI refers to the whole document that contains the signature.
        reference.Uri = "";
        if (xpath != null && xpath.Length > 0)
        {
            XPathTransform transform = RsaXmlSigner.CreateXPathTransform(xpath);
            reference.AddTransform(transform);
        }
        // The enveloped-signature transform excludes the signature element from the digest, which
        // is what lets it sit inside the data it signs.
        reference.AddTransform(new EnvelopedSignatureTransform(false));
        xmlSignature.AddReference(reference);
        // Embedding the key as an RSA key value is what lets FromXml and LoadXml recover it later
        // through ExtractKey.
        if (this.IncludeKeyInfo)
        {
            KeyInfoData keyInfo = new KeyInfoData();
            keyInfo.AddClause(new RsaKeyValueClause(signingKey));
            xmlSignature.KeyInfo = keyInfo;
        }
        xmlSignature.ComputeSignature();
        // The value is stored before the element is appended, so SignatureValue matches the
        // element that Sign returns.
        this.signatureValue = xmlSignature.SignatureValue;
        XmlElement signature = xmlSignature.GetXml();
        root.AppendChild((XmlNode)signature);
        return signature;
    }

    private static XmlElement FindSignature(XmlElement root)
    {
        XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(root.OwnerDocument.NameTable);
        xmlNamespaceManager.AddNamespace(Strings.Decode("", 58450), Strings.Decode("", 61966));
        return (XmlElement)root.SelectSingleNode(Strings.Decode("", 62803), xmlNamespaceManager);
    }

    private static XPathTransform CreateXPathTransform(string xpath)
    {
        XmlDocument xmlDocument = new XmlDocument();
        XmlElement xmlElement = xmlDocument.CreateElement(Strings.Decode("", 61195));
        // The expression is stored as element text so it can be handed to the transform as a node
        // list.
        xmlElement.InnerText = xpath;
        XPathTransform transform = new XPathTransform();
        transform.LoadInnerXml(xmlElement.SelectNodes(Strings.Decode("", 63641)));
        return transform;
    }

    private static RSA ExtractKey(XmlSignature signature)
    {
        RSA rSAKey = null;
        if (signature.KeyInfo != null)
        {
            // Clauses are scanned in document order, and the scan stops at the first one that
            // yields a key.
            foreach (object clause in signature.KeyInfo)
            {
                RsaKeyValueClause keyValue = clause as RsaKeyValueClause;
                if (keyValue != null)
                {
                    rSAKey = keyValue.Key;
                }
                else
                {
                    KeyInfoNodeClause keyInfoNode = clause as KeyInfoNodeClause;
                    if (keyInfoNode != null && keyInfoNode.Value != null)
                    {
                        // Inside one node clause all children are scanned, so when several match,
                        // the last matching element supplies the key.
                        foreach (XmlNode node in keyInfoNode.Value.ChildNodes)
                        {
                            XmlElement element = node as XmlElement;
                            if (element != null && element.LocalName == Strings.Decode("", 57718))
                            {
                                RsaKeyValueClause nodeKeyValue = new RsaKeyValueClause();
                                nodeKeyValue.LoadXml(element);
                                rSAKey = nodeKeyValue.Key;
                            }
                        }
                    }
                }
                if (rSAKey != null)
                {
                    break;
                }
            }
        }
        // Null when the signature has no KeyInfo or no clause holds an RSA key value.
        return rSAKey;
    }
}
