/*
 * Holds a license as an ordered list of references plus an optional signer and signature, and
 * converts it to and from XML. ToXml, GetXml and Save each rebuild an XDocument from the
 * references and append a signature element when one is available. Sign builds the same document
 * without that element and signs it, either by passing the XML text to an external signer or by
 * canonicalizing it and signing the bytes. Load and LoadXml hand the text to a parser whose
 * resolver raises this object's TransformResolve and SignerResolve events. Verify needs a signer
 * and a document that was already built or loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

internal sealed class SignedLicenseDocument : ILicenseDocument, ILicenseXmlSerializer, ILicenseStreamSerializer, ILicenseSignable
{
    private ILicenseSigner signer;
    /// <summary>
    /// Kept in insertion order and written in that order. AddReference moves a replaced entry to
    /// the end.
    /// </summary>
    private List<LicenseReference> references;
    /// <summary>
    /// Set by Sign or by loading. A null or zero-length array counts as unsigned.
    /// </summary>
    private byte[] signature;
    /// <summary>
    /// The document most recently built by ToXml, Save or Sign, or parsed by loading. Verify checks
    /// whichever of these came last.
    /// </summary>
    private XDocument document;
    private Encoding encoding;
    private bool includeXmlDeclaration;
    private bool indent;

    public event EventHandler<TransformResolveEventArgs> TransformResolve;
    public event EventHandler<SignerResolveEventArgs> SignerResolve;

    public ILicenseSigner Signer
    {
        get { return signer; }
        set { signer = value; }
    }
    public bool IsSigned
    {
        get { return signature != null && signature.Length != 0; }
    }
    public Encoding Encoding
    {
        get { return encoding; }
        set { encoding = value; }
    }
    public bool IncludeXmlDeclaration
    {
        get { return includeXmlDeclaration; }
    }
    public bool Indent
    {
        get { return indent; }
        set { indent = value; }
    }

    static SignedLicenseDocument()
    {
    }

    public SignedLicenseDocument()
    {
        Initialize();
    }

    /// <summary>
    /// Sets the defaults: indented output and UTF-16 (Encoding.Unicode), which is also what the XML
    /// declaration would name.
    /// </summary>
    private void Initialize()
    {
        references = new List<LicenseReference>();
        Indent = true;
        Encoding = Encoding.Unicode;
    }

    /// <summary>
    /// The result is indented only when Indent is on and the prefix is not "ds", compared
    /// case-insensitively. For example, "DS" gives unindented output even with Indent set.
    /// </summary>
    public string GetXml(string prefix)
    {
        if (prefix == null)
            throw new ArgumentNullException("prefix");

        if (Indent
            && !string.Equals(prefix, "ds", StringComparison.OrdinalIgnoreCase))
            return ToXml(true);
        return ToXml(false);
    }
    /// <summary>
    /// Replaces the references, document and signature with the parsed ones. A signer that is
    /// already set is kept.
    /// </summary>
    public void LoadXml(string xml)
    {
        if (xml == null)
            throw new ArgumentNullException("prefix");

        LoadFromString(xml);
    }

    private void OnTransformResolve(TransformResolveEventArgs e)
    {
        // Copying the delegate to a local first means a handler that unsubscribes between the null
        // check and the call cannot cause a null dereference.
        EventHandler<TransformResolveEventArgs> handler = TransformResolve;
        if (handler != null)
            handler(this, e);
    }
    internal void RaiseTransformResolve(TransformResolveEventArgs e)
    {
        OnTransformResolve(e);
    }
    private void OnSignerResolve(SignerResolveEventArgs e)
    {
        EventHandler<SignerResolveEventArgs> handler = SignerResolve;
        if (handler != null)
            handler(this, e);
    }
    internal void RaiseSignerResolve(SignerResolveEventArgs e)
    {
        OnSignerResolve(e);
    }

    /// <summary>
    /// Rebuilds the document with its signature element on every call and overwrites the stored
    /// document, so a later Verify checks this version.
    /// </summary>
    public string ToXml(bool indented = true)
    {
        document = BuildDocument(true);

        XmlWriterSettings settings = new XmlWriterSettings() { Encoding = Encoding, Indent = indented, OmitXmlDeclaration = !IncludeXmlDeclaration };
        StringBuilder builder = new StringBuilder();
        // A plain StringWriter reports UTF-16. The wrapper reports the configured Encoding, so
        // XmlWriter names that encoding in any declaration it writes.
        using (XmlWriter writer = XmlWriter.Create(new EncodedStringWriter(builder, Encoding), settings))
            document.Save(writer);
        return builder.ToString();
    }

    /// <summary>
    /// Returns the internal list itself rather than a copy. Enumerating it while AddReference or
    /// RemoveReference runs will throw.
    /// </summary>
    public IEnumerable<LicenseReference> GetReferences()
    {
        return references;
    }
    public void Load(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException("value");

        // Disposing the reader also closes the caller's stream, unlike Save, which leaves it open.
        using (StreamReader reader = new StreamReader(stream))
            LoadFromString(reader.ReadToEnd());
    }
    public void Save(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException("value");

        document = BuildDocument(true);

        // CloseOutput = false leaves the caller's stream open after the writer is disposed.
        XmlWriterSettings settings = new XmlWriterSettings { Encoding = Encoding, Indent = Indent, OmitXmlDeclaration = !IncludeXmlDeclaration, CloseOutput = false };
        using (XmlWriter writer = XmlWriter.Create(stream, settings))
            document.WriteTo(writer);
    }

    public void AddReference(LicenseReference reference)
    {
        if (reference == null)
            throw new ArgumentNullException("reference");

        // A reference matches if it is equal to an entry or shares its Uri. The match is removed
        // and the new one appended. Example: [A, B, C] plus B2 with B's Uri gives [A, C, B2].
        int index = IndexOfReference(reference);
        if (index != -1)
        {
            references.RemoveAt(index);
        }

        references.Add(reference);
    }
    /// <summary>
    /// Uses the same matching as AddReference and removes only the first match. Returns false when
    /// nothing matches.
    /// </summary>
    public bool RemoveReference(LicenseReference reference)
    {
        if (reference == null)
            throw new ArgumentNullException("reference");

        int index = IndexOfReference(reference);
        if (index != -1)
        {
            references.RemoveAt(index);
            return true;
        }

        return false;
    }

    /// <summary>
    /// The document is built without its signature element, so the signature covers the root and
    /// the references only. The stored document is replaced by this unsigned form.
    /// </summary>
    public void Sign()
    {
        ILicenseSigner currentSigner = GetSigner();
        document = BuildDocument(false);

        // The external signer receives the XML text, not canonical bytes. The signature is read
        // only after Complete has been called.
        if (currentSigner is ExternalLicenseSigner)
        {
            ExternalLicenseSigner externalSigner = (ExternalLicenseSigner)currentSigner;
            externalSigner.SignXml(document.ToString());
            externalSigner.Complete();
            signature = externalSigner.Signature;
        }
        else
        {
            // The canonical form makes the signed bytes independent of formatting. Verify
            // canonicalizes the same way, so both sides must keep using XmlCanonicalizer.
            XmlCanonicalizer canonicalizer = new XmlCanonicalizer();
            signature = currentSigner.Sign(canonicalizer.Canonicalize(document));
        }
    }
    /// <summary>
    /// GetSigner and GetDocument throw before anything else, even on the external path. Only the
    /// non-external path needs a stored non-empty signature.
    /// </summary>
    public bool Verify()
    {
        ILicenseSigner currentSigner = GetSigner();

        XDocument currentDocument = GetDocument();
        if (currentSigner is ExternalLicenseSigner)
            return ((ExternalLicenseSigner)currentSigner).VerifyXml();
        byte[] currentSignature = GetSignature();

        XmlCanonicalizer canonicalizer = new XmlCanonicalizer();
        return currentSigner.Verify(canonicalizer.Canonicalize(currentDocument), currentSignature);
    }

    /// <summary>
    /// Returns null when there is no signer, when an external signer has no signature XML yet, or
    /// when nothing has been signed. In each of these cases BuildDocument adds no element.
    /// </summary>
    private XElement BuildSignatureElement()
    {
        if (signer == null)
            return null;

        if (signer is ExternalLicenseSigner)
        {
            ExternalLicenseSigner externalSigner = (ExternalLicenseSigner)signer;
            if (!string.IsNullOrEmpty(externalSigner.SignatureXml))
                return XElement.Parse(externalSigner.SignatureXml);
            return null;
        }
        if (signature == null)
            return null;

        XElement tokenReference = new XElement("SecurityTokenReference");

        // The KeyIdentifier carries the signer's key identifier in its ValueType attribute and is
        // placed before any key info.
        XElement keyIdentifier = new XElement("KeyIdentifier",
            new XAttribute("ValueType", signer.KeyIdentifier));

        tokenReference.Add(keyIdentifier);

        // The writer must be disposed before Signature is added, so that whatever the signer
        // writes sits between KeyIdentifier and Signature.
        using (XmlWriter writer = tokenReference.CreateWriter())
            WriteSignerKeyInfo(signer, writer);

        tokenReference.Add(new XElement("Signature",
            Convert.ToBase64String(signature)));

        return tokenReference;
    }
    /// <summary>
    /// Signers that do not implement IXmlWritable contribute no key info.
    /// </summary>
    private static void WriteSignerKeyInfo(ILicenseSigner currentSigner, XmlWriter writer)
    {
        IXmlWritable writable = currentSigner as IXmlWritable;
        if (writable != null)
            writable.WriteXml(writer);
    }
    /// <summary>
    /// The root declares the ds prefix for the XML Signature namespace. BuildReferenceElement looks
    /// that prefix up on this root, so the root must exist before any reference is built.
    /// </summary>
    private XDocument BuildDocument(bool includeSignature)
    {
        XNamespace dsNamespace = XNamespace.Get("http://www.w3.org/2000/09/xmldsig#");

        XDocument result = new XDocument(
            new XElement("Signature",
                new XAttribute(XNamespace.Xmlns + "ds", dsNamespace))
        );

        // With a null Encoding, the declaration gets an empty encoding name.
        if (IncludeXmlDeclaration)
            result.Declaration = new XDeclaration("1.0", Encoding?.WebName ?? string.Empty, string.Empty);

        foreach (LicenseReference reference in references)
        {
            XElement referenceElement = BuildReferenceElement(result, reference);
            result.Root.Add(referenceElement);
        }

        if (includeSignature)
        {
            XElement signatureElement = BuildSignatureElement();
            if (signatureElement != null)
                result.Root.Add(signatureElement);
        }

        return result;
    }
    /// <summary>
    /// Children are added in a fixed order: transform definitions, digest, key info, method list,
    /// transforms, timestamps, timestamp URLs. Reordering them changes the canonical bytes and
    /// invalidates existing signatures.
    /// </summary>
    private XElement BuildReferenceElement(XDocument owner, LicenseReference reference)
    {
        XElement referenceElement = new XElement("Reference");

        // Strings that are null, empty or whitespace are omitted, and nullable values are written
        // only when they have a value. This pattern holds throughout the method.
        if (!string.IsNullOrWhiteSpace(reference.Uri))
        {
            referenceElement.Add(new XAttribute("URI", reference.Uri));
        }
        if (reference.IssuedAt != null)
        {
            referenceElement.Add(new XAttribute("Type", XmlHelper.FormatDate(reference.IssuedAt.Value)));
        }
        if (reference.ValidFrom != null)
        {
            referenceElement.Add(new XAttribute("Id", XmlHelper.FormatDate(reference.ValidFrom.Value)));
        }
        if (reference.ValidUntil != null)
        {
            referenceElement.Add(new XAttribute("targetType", XmlHelper.FormatDate(reference.ValidUntil.Value)));
        }
        if (!string.IsNullOrWhiteSpace(reference.Name))
        {
            referenceElement.Add(new XAttribute("Placement", reference.Name));
        }
        if (reference.Priority != null)
        {
            referenceElement.Add(new XAttribute("priority", reference.Priority));
        }

        // Each definition string is parsed into a spec. Algorithm is always written; the other
        // attributes only when non-null.
        foreach (string definition in reference.TransformDefinitions)
        {
            TransformSpec spec = TransformSpec.Parse(definition);

            XElement transformElement = new XElement("Transform");
            transformElement.Add(new XAttribute("Algorithm", spec.Algorithm));
            if (spec.TargetType != null)
                transformElement.Add(new XAttribute("targetType", spec.TargetType));
            if (spec.Placement != null)
                transformElement.Add(new XAttribute("Placement", spec.Placement));
            if (spec.Priority != null)
                transformElement.Add(new XAttribute("priority", spec.Priority));
            referenceElement.Add(transformElement);
        }

        // DigestValue holds the digest bytes in Base64 and is written only when they are
        // non-empty.
        if (reference.Digest != null)
        {
            DigestInfo digest = reference.Digest;
            XElement digestElement = new XElement("DigestMethod");
            if (!string.IsNullOrWhiteSpace(digest.Algorithm))
                digestElement.Add(new XAttribute("URI", digest.Algorithm));
            if (!string.IsNullOrWhiteSpace(digest.Method))
                digestElement.Add(new XAttribute("Algorithm", digest.Method));
            if (!string.IsNullOrWhiteSpace(digest.Constraint))
                digestElement.Add(new XAttribute("constraintType", digest.Constraint));
            if (!string.IsNullOrWhiteSpace(digest.Placement))
                digestElement.Add(new XAttribute("Placement", digest.Placement));
            if (!string.IsNullOrWhiteSpace(digest.Priority))
                digestElement.Add(new XAttribute("priority", digest.Priority));
            if (!XmlHelper.IsNullOrEmpty<byte>(digest.Value))
                digestElement.Add(new XElement("DigestValue", Convert.ToBase64String(digest.Value)));
            referenceElement.Add(digestElement);
        }

        if (reference.KeyInfo != null)
        {
            KeyInfoData keyInfo = reference.KeyInfo;
            XElement keyInfoElement = new XElement("KeyInfo");
            if (!string.IsNullOrWhiteSpace(keyInfo.Algorithm))
                keyInfoElement.Add(new XAttribute("URI", keyInfo.Algorithm));
            if (!string.IsNullOrWhiteSpace(keyInfo.Method))
                keyInfoElement.Add(new XAttribute("Algorithm", keyInfo.Method));
            if (!string.IsNullOrWhiteSpace(keyInfo.TargetType))
                keyInfoElement.Add(new XAttribute("targetType", keyInfo.TargetType));
            if (!string.IsNullOrWhiteSpace(keyInfo.Constraint))
                keyInfoElement.Add(new XAttribute("constraintType", keyInfo.Constraint));
            if (!string.IsNullOrWhiteSpace(keyInfo.Priority))
                keyInfoElement.Add(new XAttribute("priority", keyInfo.Priority));
            if (!string.IsNullOrWhiteSpace(keyInfo.Value))
                keyInfoElement.Add(new XElement("KeyValue", keyInfo.Value));
            referenceElement.Add(keyInfoElement);
        }

        if (reference.Methods.Count > 0)
        {
            // The container is attached before its children, so it appears, empty, even when every
            // method string is blank.
            XElement methodsElement = new XElement("Obfuscation");
            referenceElement.Add(methodsElement);
            foreach (string method in reference.Methods)
            {
                if (!string.IsNullOrWhiteSpace(method))
                    methodsElement.Add(new XElement("Method", method));
            }
        }

        // The transforms are written through an XmlWriter so that transform-specific content can
        // be added. The writer must be disposed before the elements are read back below.
        if (reference.Transforms.Count > 0)
        {
            ICollection<LicenseTransform> transforms = reference.Transforms;
            XElement transformsElement = new XElement("Transforms");
            using (XmlWriter writer = transformsElement.CreateWriter())
            {
                foreach (LicenseTransform transform in transforms)
                {
                    writer.WriteStartElement("Transform");
                    // Placement is written first on purpose: the loop below relies on it being
                    // attribute zero.
                    writer.WriteAttributeString("Placement", transform.Algorithm);
                    if (!string.IsNullOrWhiteSpace(transform.Placement))
                        writer.WriteAttributeString("URI", transform.Placement);
                    if (transform.Timestamp != null)
                        writer.WriteAttributeString("Id", XmlHelper.FormatDate(transform.Timestamp.Value));
                    WriteTransform(transform, writer);
                    writer.WriteEndElement();
                }
            }

            // Each Transform's first attribute is swapped for a ds-qualified copy with the same
            // value, and ReplaceAttributes keeps it in first position.
            XNamespace dsNamespace = owner.Root.GetNamespaceOfPrefix("ds");
            foreach (XElement transformElement in transformsElement.Elements())
            {
                XAttribute firstAttribute = transformElement.Attribute("Placement");
                List<XAttribute> attributes = transformElement.Attributes().ToList();
                attributes[0] = new XAttribute(dsNamespace + "Placement", firstAttribute.Value);
                transformElement.ReplaceAttributes(attributes);
            }

            referenceElement.Add(transformsElement);
        }

        if (reference.Timestamps.Count > 0)
        {
            ICollection<LicenseTimestamp> timestamps = reference.Timestamps;
            XElement timestampsElement = new XElement("encapsulatedTimeStamp");
            foreach (LicenseTimestamp timestamp in timestamps)
            {
                // A timestamp with a blank Algorithm is skipped completely. If every entry is
                // skipped, the container is not attached.
                if (string.IsNullOrWhiteSpace(timestamp.Algorithm))
                    continue;
                XElement timestampElement = new XElement("encapsulatedTimeStampElement");
                if (!string.IsNullOrWhiteSpace(timestamp.Placement))
                    timestampElement.Add(new XAttribute("URI", timestamp.Placement));
                timestampElement.Add(new XAttribute("Algorithm", timestamp.Algorithm));
                if (timestamp.Timestamp != null)
                    timestampElement.Add(new XAttribute("Id", XmlHelper.FormatDate(timestamp.Timestamp.Value)));
                if (!string.IsNullOrWhiteSpace(timestamp.Value))
                    timestampElement.Add(new XElement("KeyValue", timestamp.Value));
                if (!XmlHelper.IsNullOrEmpty<byte>(timestamp.Digest))
                    timestampElement.Add(new XElement("DigestValue", Convert.ToBase64String(timestamp.Digest)));
                if (!XmlHelper.IsNullOrEmpty<byte>(timestamp.Token))
                    timestampElement.Add(new XElement("DigestValue", Convert.ToBase64String(timestamp.Token)));
                timestampsElement.Add(timestampElement);
            }
            // Example: two timestamps that both have blank algorithms produce no
            // encapsulatedTimeStamp element at all.
            if (timestampsElement.Elements().Count<XElement>() > 0)
                referenceElement.Add(timestampsElement);
        }

        if (reference.TimestampUrls.Count > 0)
        {
            ICollection<LicenseTimestampUrl> timestampUrls = reference.TimestampUrls;
            XElement timestampUrlsElement = new XElement("encapsulatedTimeStampUrl");
            foreach (LicenseTimestampUrl timestampUrl in timestampUrls)
            {
                // As with timestamps, entries with a blank Algorithm are dropped, and an empty
                // container is left out.
                if (string.IsNullOrWhiteSpace(timestampUrl.Algorithm))
                    continue;
                XElement timestampUrlElement = new XElement("encapsulatedTimeStampUrlElement");
                if (!string.IsNullOrWhiteSpace(timestampUrl.Placement))
                    timestampUrlElement.Add(new XAttribute("URI", timestampUrl.Placement));
                timestampUrlElement.Add(new XAttribute("Algorithm", timestampUrl.Algorithm));
                // The URL becomes the element's text content rather than an attribute.
                if (!string.IsNullOrEmpty(timestampUrl.Url))
                    timestampUrlElement.Value = timestampUrl.Url;
                timestampUrlsElement.Add(timestampUrlElement);
            }
            if (timestampUrlsElement.Elements().Count<XElement>() > 0)
                referenceElement.Add(timestampUrlsElement);
        }

        return referenceElement;
    }
    /// <summary>
    /// A transform that writes itself takes precedence over TransformWriters. If neither gives a
    /// writer, the Transform element keeps only the attributes written by the caller.
    /// </summary>
    private void WriteTransform(LicenseTransform transform, XmlWriter writer)
    {
        IXmlWritable writable = transform as IXmlWritable;
        if (writable == null)
            writable = TransformWriters.Create(transform);
        if (writable != null)
            writable.WriteXml(writer);
    }

    /// <summary>
    /// The parser's resolver points back at this object, so names it cannot resolve reach this
    /// document's events during Parse.
    /// </summary>
    private void LoadFromString(string xml)
    {
        LicenseDocumentParser parser = new LicenseDocumentParser(new ParentResolver(this));
        parser.Parse(xml);

        // A signer assigned before loading takes precedence over the one the parser found.
        if (signer == null)
            signer = parser.Signer;

        // Copies the parsed references into a new list, so later edits here do not change the
        // parser's collection.
        references = new List<LicenseReference>(parser.References);
        document = parser.Document;
        signature = parser.Signature;
    }
    /// <summary>
    /// Tries List.IndexOf, which uses Equals, first. It then falls back to an ordinal Uri
    /// comparison, but only when the given reference has a non-null Uri. Null input returns -1.
    /// </summary>
    private int IndexOfReference(LicenseReference reference)
    {
        if (reference == null)
            return -1;

        int index = references.IndexOf(reference);
        if (index == -1)
        {
            // When the loop runs without a match, index ends at references.Count rather than -1.
            if (reference.Uri != null)
            {
                for (index = 0; index < references.Count; index++)
                {
                    if (references[index].Uri == reference.Uri)
                    {
                        return index;
                    }
                }
            }
        }
        return index;
    }
    /// <summary>
    /// GetSigner, GetSignature and GetDocument turn missing state into an InvalidOperationException
    /// with a fixed message string.
    /// </summary>
    private ILicenseSigner GetSigner()
    {
        if (signer == null)
            throw new InvalidOperationException("{B281A84A-71B6-4961-8112-21F58C3F1E39}");
        return signer;
    }
    private byte[] GetSignature()
    {
        if (!IsSigned)
            throw new InvalidOperationException("{7AEC047C-571D-4D72-AF55-F1AEF0DDAE4E}");
        return signature;
    }
    private XDocument GetDocument()
    {
        if (document == null)
            throw new InvalidOperationException("{683A2D21-6673-40D3-AE60-5268B2485896}");
        return document;
    }

    /// <summary>
    /// A StringWriter whose reported Encoding is the one supplied. It affects only the declared
    /// encoding; the text is still built as a .NET string.
    /// </summary>
    private sealed class EncodedStringWriter : StringWriter
    {
        private readonly Encoding writerEncoding;

        public EncodedStringWriter(StringBuilder builder, Encoding encoding)
            : base(builder)
        {
            writerEncoding = encoding;
        }

        public override Encoding Encoding { get { return writerEncoding; } }
    }

    /// <summary>
    /// Bridges the parser to this document: requests the parser cannot satisfy become
    /// TransformResolve and SignerResolve events on the parent.
    /// </summary>
    private sealed class ParentResolver : LicenseDocumentResolverBase, ILicenseDocumentResolver, IReferenceResolver, ISignerResolver, ITransformResolver
    {
        private SignedLicenseDocument parent;

        public ParentResolver(SignedLicenseDocument owner)
        {
            if (owner == null)
                throw new ArgumentNullException("parent");

            parent = owner;
        }

        /// <summary>
        /// The algorithm argument is not used; resolution goes by name alone.
        /// </summary>
        public LicenseTransform ResolveTransform(string name, string algorithm)
        {
            return ResolveTransform(name);
        }
        /// <summary>
        /// Returns whatever a handler stored in args.Transform. With no handler attached, this is
        /// the value TransformResolveEventArgs starts with.
        /// </summary>
        public override LicenseTransform CreateTransform(string name)
        {
            TransformResolveEventArgs args = new TransformResolveEventArgs(name);
            parent.RaiseTransformResolve(args);
            return args.Transform;
        }
        /// <summary>
        /// Returns whatever a handler stored in args.Signer. With no handler attached, this is the
        /// value SignerResolveEventArgs starts with.
        /// </summary>
        public override ILicenseSigner CreateSigner(string name)
        {
            SignerResolveEventArgs args = new SignerResolveEventArgs(name);
            parent.RaiseSignerResolve(args);
            return args.Signer;
        }
    }
}
