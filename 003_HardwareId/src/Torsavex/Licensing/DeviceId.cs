/*
 * Builds, serializes, reads back and digests an XML device ID made from a list of cached
 * fingerprints plus an optional new fingerprint. CreateXmlDocument puts one element per cached
 * fingerprint, in list order, under a root that declares the xenc prefix. ToString and Save add
 * the new-fingerprint element and replace _xmlCache, while ComputeDigest builds the document
 * without it and stores its hash in _plainDigestCache. For a non-plain new fingerprint,
 * ComputeDigest has to run before ToString or Save, or its element is left out. Read and Load hand
 * the text to DeviceIdReader, whose lookups come back through DeviceRadar as the two events.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Crypto;

#endregion

#pragma warning disable 1591

namespace Torsavex.Licensing
{
    /// <summary>
    ///     <para>
    ///         Produces hardware / system independent, unique ID.
    ///     </para>
    ///     <para>
    ///         When being created, a device ID can be configured not to include new fingerprints. By doing so, the default new
    ///         fingerprints (of the
    ///         current system) will be ignored. This behaviour allows to load and check (find appropriate fingerprints) fingerprints
    ///         of a certain device ID.
    ///     </para>
    /// </summary>
    internal sealed class DeviceId : IDeviceId, IDeviceIdSerializer, IFingerprintCache, IDigestVerifier
    {
        /// <summary>
        /// Equals the value List.IndexOf returns on no match, so IndexOf results and the manual
        /// search below can be compared against one constant.
        /// </summary>
        private const int FingerprintNotFoundIndex = -1;

        /// <summary>
        ///     <para>
        ///         List of all registered / cached fingerprints whose types will be appended to <see cref="DeviceId" />, when it
        ///         and its XML
        ///         representation will be created.
        ///     </para>
        /// </summary>
        private List<IFingerprint> _fingerprints;

        /// <summary>
        /// Set by ComputeDigest or by a read, possibly to null. For a non-plain new fingerprint,
        /// CreateNewXElement emits nothing while this is null, and VerifyDigest needs it to hold at
        /// least one byte.
        /// </summary>
        private byte[] _plainDigestCache;
        /// <summary>
        /// Holds the document most recently built by ToString, Save or ComputeDigest, or taken from
        /// a read. VerifyDigest checks against whatever is here at the time of the call.
        /// </summary>
        private XDocument _xmlCache;
        /// <summary>
        /// Backs IncludeDeclaration. When true, CreateXmlDocument attaches a declaration and both
        /// writers are told not to omit it.
        /// </summary>
        private bool _includeDeclaration;

        /// <summary>
        ///     Occurs before a fingerprint will be found by its identifier.
        /// </summary>
        public event EventHandler<BeforeFindFingerprintArgs> BeforeFindFingerprint;

        /// <summary>
        ///     Occurs when a fingerprint was not found by its identifier.
        /// </summary>
        public event EventHandler<NotFoundFingerprintArgs> NotFoundFingerprint;

        /// <summary>
        ///     Gets or sets the fingerprint which will be appended to <see cref="IDeviceId" />, when it and its XML representation
        ///     will be created.
        /// </summary>
        public IDigestFingerprint NewFingerprint { get; set; }

        /// <summary>
        ///     Gets a value indicating whether this instance has a plain hash digest.
        /// </summary>
        public bool HasDigest
        {
            // An empty array counts as no digest, so GetPlainHashDigest throws on it just as on
            // null.
            get { return _plainDigestCache != null && _plainDigestCache.Length != 0; }
        }

        /// <summary>
        ///     Gets or sets the encoding when converting back and forth between <see cref="string" /> and a <see cref="byte" />
        ///     array (e.g. during
        ///     cryptographic operations). Defaults to <see cref="Encoding.Unicode" />.
        /// </summary>
        public Encoding Encoding { get; set; }

        /// <summary>
        ///     Gets whether the XML declaration will be included in the XML representation.
        /// </summary>
        public bool IncludeDeclaration
        {
            get { return _includeDeclaration; }
        }

        /// <summary>
        ///     If set to <value>true</value>, the XML representation will be indented when it is saved.
        ///     By default this property is set to <value>true</value>.
        /// </summary>
        public bool Indent { get; set; }

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of <see cref="DeviceId" /> class. By default the indentation is enabled
        ///         (see <see cref="Indent" />).
        ///     </para>
        ///     <para>
        ///         The default encoding is <see cref="Encoding.Unicode" />.
        ///     </para>
        /// </summary>
        public DeviceId()
        {
            // Every instance starts with an empty list, Unicode encoding and indentation on.
            // Nothing else in the constructor depends on it.
            InitInstance();
        }

        private void InitInstance()
        {
            _fingerprints = new List<IFingerprint>();

            Encoding = Encoding.Unicode;
            Indent = true;
        }

        /// <summary>
        ///     Gets fingerprints' XML representation. It is indented unless the indentation is disabled or the given
        ///     format requests otherwise.
        /// </summary>
        public string ToString(string format)
        {
            // The message comes from a resource entry, not the parameter name.
            if (format == null)
            {
                throw new ArgumentNullException(TextResources.DeviceId_ReadString_ArgumentNullException__data);
            }

            // Indents only when Indent is on and the format is not the wildcard, compared
            // case-insensitively. With Indent true and format "x" the output is indented. With
            // Indent false, or with the format equal to FingerprintBase.Wildcard, it is not.
            if (Indent && !String.Equals(format, FingerprintBase.Wildcard, StringComparison.OrdinalIgnoreCase))
            {
                return ToString(true);
            }

            return ToString(false);
        }

        /// <summary>
        ///     <para>
        ///         Raises the <see cref="BeforeFindFingerprint" /> event.
        ///     </para>
        /// </summary>
        /// <param name="args">An object that contains the event data.</param>
        private void OnBeforeFindFingerprint(BeforeFindFingerprintArgs args)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            EventHandler<BeforeFindFingerprintArgs> handler = BeforeFindFingerprint;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Entry point DeviceRadar uses. It returns only after all handlers have run, so whatever
        /// they stored in args is visible to the caller.
        /// </summary>
        internal void RaiseBeforeFindFingerprint(BeforeFindFingerprintArgs args)
        {
            OnBeforeFindFingerprint(args);
        }

        /// <summary>
        ///     Raises the <see cref="NotFoundFingerprint" /> event.
        /// </summary>
        /// <param name="args">An object that contains the event data.</param>
        private void OnNotFoundFingerprint(NotFoundFingerprintArgs args)
        {
            // Same local-copy pattern as the other raiser, for the not-found event.
            EventHandler<NotFoundFingerprintArgs> handler = NotFoundFingerprint;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Called by DeviceRadar.FindFingerprint when the reader asks for a fingerprint by URI.
        /// Handlers answer by filling args.
        /// </summary>
        internal void RaiseNotFoundFingerprint(NotFoundFingerprintArgs args)
        {
            OnNotFoundFingerprint(args);
        }

        /// <summary>
        ///     <para>
        ///         Gets fingerprints' XML representation. The new fingerprint will be appended to the
        ///         <see cref="XDocument" />.
        ///     </para>
        /// </summary>
        /// <param name="indent">if set to <c>true</c> the XML representation will be indented.</param>
        /// <returns></returns>
        public string ToString(bool indent = true)
        {
            // Rebuilds the document with the new fingerprint on every call and overwrites the
            // cached document, so a later VerifyDigest works against this version.
            _xmlCache = CreateXmlDocument(true);

            // The declaration is written only when IncludeDeclaration is true. Encoding here
            // affects the label written in it, because the target is an in-memory string.
            var settings = new System.Xml.XmlWriterSettings
            {
                Encoding = Encoding,
                Indent = indent,
                OmitXmlDeclaration = !IncludeDeclaration
            };

            var builder = new StringBuilder();

            // A plain StringWriter reports UTF-16, which the XmlWriter would put into the
            // declaration. The wrapper reports the configured Encoding instead.
            using (var xmlWriter = System.Xml.XmlWriter.Create(new EncodedStringWriter(builder, Encoding), settings))
            {
                _xmlCache.Save(xmlWriter);
            }

            // The builder holds the full text only after the writer is disposed, which is why this
            // read comes after the using block.
            return builder.ToString();
        }

        /// <summary>
        ///     Transforms the given XML data into a device ID and its fingerprints.
        /// </summary>
        /// <param name="data">A valid XML data.</param>
        public void Read(string data)
        {
            // Only null is rejected here. Malformed XML is left to DeviceIdReader inside DoRead.
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            DoRead(data);
        }

        /// <summary>
        ///     Gets the cached fingerprints.
        /// </summary>
        public IEnumerable<IFingerprint> GetFingerprints()
        {
            // Hands out the list itself rather than a copy. A read assigns a new list, so a
            // sequence obtained earlier keeps showing the old fingerprints.
            return _fingerprints;
        }

        /// <summary>
        ///     Reads the XML data from the given stream and transforms it into a device ID and its fingerprints.
        /// </summary>
        public void Load(System.IO.Stream loadFrom)
        {
            if (loadFrom == null)
            {
                throw new ArgumentNullException("loadFrom");
            }

            // The default StreamReader decodes by byte-order mark, falling back to UTF-8, whatever
            // Encoding is set to. Disposing it also closes the caller's stream, unlike Save.
            using (var reader = new System.IO.StreamReader(loadFrom))
            {
                string data = reader.ReadToEnd();
                // Parsing runs inside the using block, but the text is already fully in memory at
                // this point.
                DoRead(data);
            }
        }

        public void Save(System.IO.Stream saveTo)
        {
            if (saveTo == null)
            {
                throw new ArgumentNullException("saveTo");
            }

            // Same rebuild as ToString: the new-fingerprint element is included and the cached
            // document is replaced.
            _xmlCache = CreateXmlDocument(true);

            // CloseOutput false leaves the caller's stream open after the writer is disposed.
            // Indent comes straight from the property here, with no format override.
            var settings = new System.Xml.XmlWriterSettings
            {
                CloseOutput = false,
                OmitXmlDeclaration = !IncludeDeclaration,
                Indent = Indent,
                Encoding = Encoding
            };

            using (var xmlWriter = System.Xml.XmlWriter.Create(saveTo, settings))
            {
                _xmlCache.WriteTo(xmlWriter);
            }
        }

        /// <summary>
        ///     Adds a cached fingerprint.
        /// </summary>
        public void AddCachedFingerprint(IFingerprint fingerprint)
        {
            if (fingerprint == null)
            {
                throw new ArgumentNullException("fingerprint");
            }

            // Matching is by instance first, then by relative file URI. A match is removed and the
            // new one appended, so a replacement moves to the end. Example: [A, B, C] plus B2 with
            // B's URI gives [A, C, B2].
            int index = FindPlainFingerprintPosition(fingerprint);
            if (index != FingerprintNotFoundIndex)
            {
                _fingerprints.RemoveAt(index);
            }

            _fingerprints.Add(fingerprint);
        }

        /// <summary>
        ///     <para>
        ///         Removes a cached fingerprint.
        ///     </para>
        /// </summary>
        /// <param name="fingerprint">
        ///     The fingerprint that will be removed. It is found either as the same instance or by its relative file URI.
        /// </param>
        /// <returns>true if the fingerprint was successfully removed; otherwise, false.</returns>
        public bool RemoveCachedFingerprint(IFingerprint fingerprint)
        {
            if (fingerprint == null)
            {
                throw new ArgumentNullException("fingerprint");
            }

            // Uses the same instance-then-URI matching as AddCachedFingerprint, and removes only
            // the first match.
            int index = FindPlainFingerprintPosition(fingerprint);
            if (index == FingerprintNotFoundIndex)
            {
                return false;
            }

            _fingerprints.RemoveAt(index);

            return true;
        }

        /// <summary>
        ///     Creates the plain hash digest of the XML document without the new fingerprint by using the new fingerprint.
        /// </summary>
        public void ComputeDigest()
        {
            // Throws InvalidOperationException when NewFingerprint is null, before any document is
            // built.
            IDigestFingerprint newFingerprint = GetNewFingerprint();
            // Built without the new-fingerprint element, because that element carries the digest
            // itself and so cannot be part of what is hashed.
            _xmlCache = CreateXmlDocument(false);

            // A plain fingerprint hashes the document's string form, which has no declaration. It
            // is fed through AddData and Complete, and the digest is then read from the
            // fingerprint.
            var plainFingerprint = newFingerprint as IPlainFingerprint;
            if (plainFingerprint != null)
            {
                plainFingerprint.AddData(_xmlCache.ToString());
                plainFingerprint.Complete();
                _plainDigestCache = plainFingerprint.Digest;
                return;
            }

            // Any other fingerprint hashes the canonicalized document, so formatting differences
            // in the text do not change the digest.
            var canonicalizer = new XmlCanonicalizer();
            _plainDigestCache = newFingerprint.CreateHash(canonicalizer.Canonicalize(_xmlCache));
        }

        /// <summary>
        ///     Verifies the plain hash digest against the XML document by using the new fingerprint.
        /// </summary>
        public bool VerifyDigest()
        {
            // Both lookups throw InvalidOperationException: the first when no new fingerprint is
            // set, the second when no document has been built or read yet.
            IDigestFingerprint newFingerprint = GetNewFingerprint();
            XDocument document = GetXmlDocument();

            var plainFingerprint = newFingerprint as IPlainFingerprint;
            if (plainFingerprint != null)
            {
                // The plain path verifies using the fingerprint's own state only. Neither the
                // document nor the stored digest is passed, so the document lookup above only
                // serves to throw when none exists.
                return plainFingerprint.Verify();
            }

            // Throws when no digest is stored, including an empty one, so a non-plain verify needs
            // ComputeDigest or a read with a digest first.
            byte[] digest = GetPlainHashDigest();
            var canonicalizer = new XmlCanonicalizer();
            // The document is canonicalized the same way ComputeDigest does. A match therefore
            // also needs the same elements, whether or not the new-fingerprint element is present.
            return newFingerprint.VerifyHash(canonicalizer.Canonicalize(document), digest);
        }

        /// <summary>
        /// Returns null, meaning nothing is appended, when no new fingerprint is set, when a plain
        /// one has an empty Uri, or when a non-plain one has no digest yet.
        /// </summary>
        private System.Xml.Linq.XElement CreateNewXElement()
        {
            if (NewFingerprint == null)
            {
                return null;
            }

            var plainFingerprint = NewFingerprint as IPlainFingerprint;
            if (plainFingerprint != null)
            {
                if (!String.IsNullOrEmpty(plainFingerprint.Uri))
                {
                    // The plain fingerprint's Uri must itself be a single XML element, or parsing
                    // throws.
                    return System.Xml.Linq.XElement.Parse(plainFingerprint.Uri);
                }

                return null;
            }

            if (_plainDigestCache == null)
            {
                return null;
            }

            // The non-plain element holds, in this order, a URI child with the relative file path,
            // whatever the fingerprint writes about itself, and the Base64 digest.
            var fingerprintUri = new System.Xml.Linq.XElement(FileFingerprint.NewFingerprintName);

            System.Xml.Linq.XElement fileUri = new System.Xml.Linq.XElement(FileFingerprint.FingerprintUriName,
                new System.Xml.Linq.XAttribute(FileFingerprint.AttributeFilePath,
                    NewFingerprint.RelativeFileUri));

            fingerprintUri.Add(fileUri);

            // The writer from CreateWriter appends into this element. Disposing it before the hash
            // is added keeps the hash as the last child.
            using (System.Xml.XmlWriter writer = fingerprintUri.CreateWriter())
            {
                WriteCore(NewFingerprint, writer);
            }

            fingerprintUri.Add(new System.Xml.Linq.XElement(FileFingerprint.FingerprintPlainHash,
                Convert.ToBase64String(_plainDigestCache)));

            return fingerprintUri;
        }

        private static void WriteCore(IDigestFingerprint fingerprint, System.Xml.XmlWriter writer)
        {
            // A fingerprint that does not implement IXmlWritable adds nothing between the URI and
            // the hash.
            var xmlSerializable = fingerprint as IXmlWritable;

            if (xmlSerializable != null)
            {
                xmlSerializable.WriteXml(writer);
            }
        }

        /// <summary>
        ///     Creates the XML document.
        /// </summary>
        private XDocument CreateXmlDocument(bool includeNew)
        {
            // The root declares the xenc prefix for EncryptedXml.XencNamespaceUrl. It declares no
            // other prefix.
            System.Xml.Linq.XNamespace xenc = System.Xml.Linq.XNamespace.Get(EncryptedXml.XencNamespaceUrl);

            var xmlDocument = new System.Xml.Linq.XDocument(
                new System.Xml.Linq.XElement(FileFingerprint.DeviceIdName,
                    new System.Xml.Linq.XAttribute(System.Xml.Linq.XNamespace.Xmlns + EncryptedXml.XmlEncryptionPrefix,
                        xenc)));

            if (IncludeDeclaration)
            {
                // A null Encoding yields an empty encoding label rather than an exception.
                // Standalone is always left empty.
                string encoding = Encoding == null ? null : Encoding.WebName;

                if (encoding == null)
                {
                    encoding = String.Empty;
                }

                xmlDocument.Declaration = new System.Xml.Linq.XDeclaration("1.0", encoding, String.Empty);
            }

            // Cached fingerprints are written in list order, so the order of adds and replacements
            // shows in the XML and in any digest over it.
            foreach (IFingerprint cachedFingerprint in _fingerprints)
            {
                System.Xml.Linq.XElement fingerprintUri = CreatePlainFingerprint(xmlDocument, cachedFingerprint);

                xmlDocument.Root.Add(fingerprintUri);
            }

            // The new-fingerprint element always goes last, after every cached fingerprint.
            if (includeNew)
            {
                System.Xml.Linq.XElement fingerprintUri = CreateNewXElement();

                if (fingerprintUri != null)
                {
                    xmlDocument.Root.Add(fingerprintUri);
                }
            }

            return xmlDocument;
        }

        /// <summary>
        /// Builds one fingerprint element. Scalar values become attributes, each written only when
        /// it has content. Child groups follow in a fixed order: components, configuration,
        /// platform, versions, included, required, then embedded files.
        /// </summary>
        private XElement CreatePlainFingerprint(System.Xml.Linq.XDocument document, IFingerprint fingerprint)
        {
            var fileUri = new System.Xml.Linq.XElement(FileFingerprint.FingerprintName);

            if (!String.IsNullOrWhiteSpace(fingerprint.RelativeFileUri))
            {
                fileUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeRelativeFilePath,
                    fingerprint.RelativeFileUri));
            }

            // Optional dates and builds are written with Utility.ToXmlString and left out entirely
            // when null.
            if (fingerprint.SinceBuild != null)
            {
                fileUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeSinceBuild,
                    Utility.ToXmlString(fingerprint.SinceBuild.Value)));
            }

            if (fingerprint.ValidFrom != null)
            {
                fileUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeValidFrom,
                    Utility.ToXmlString(fingerprint.ValidFrom.Value)));
            }

            if (fingerprint.ValidUntil != null)
            {
                fileUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeValidUntil,
                    Utility.ToXmlString(fingerprint.ValidUntil.Value)));
            }

            if (!String.IsNullOrWhiteSpace(fingerprint.FileFormat))
            {
                fileUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeFileFormat, fingerprint.FileFormat));
            }

            if (fingerprint.FileLength != null)
            {
                // Uses the literal name "Length" rather than a FileFingerprint constant.
                fileUri.Add(new System.Xml.Linq.XAttribute("Length", fingerprint.FileLength));
            }

            // Each component string goes through HardwareComponent.Parse. Name is always written,
            // while vendor, model and serial are written when non-null, so empty strings still
            // produce attributes.
            foreach (string component in fingerprint.Components)
            {
                HardwareComponent hardwareComponent = HardwareComponent.Parse(component);

                var componentUri = new System.Xml.Linq.XElement(FileFingerprint.FingerprintComponent);

                componentUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeName,
                    hardwareComponent.Name));

                if (hardwareComponent.Vendor != null)
                {
                    componentUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeVendor,
                        hardwareComponent.Vendor));
                }

                if (hardwareComponent.Model != null)
                {
                    componentUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeModel,
                        hardwareComponent.Model));
                }

                if (hardwareComponent.Serial != null)
                {
                    componentUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeSerial,
                        hardwareComponent.Serial));
                }

                fileUri.Add(componentUri);
            }

            // Configuration attributes are skipped when blank. The signature becomes a Base64
            // child element only when Utility.IsEmpty says it has content.
            if (fingerprint.Configuration != null)
            {
                IFingerprintConfiguration configuration = fingerprint.Configuration;

                var configUri = new System.Xml.Linq.XElement(FileFingerprint.FingerprintConfig);

                if (!String.IsNullOrWhiteSpace(configuration.RelativeFileUri))
                {
                    configUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeRelativeFilePath,
                        configuration.RelativeFileUri));
                }

                if (!String.IsNullOrWhiteSpace(configuration.Name))
                {
                    configUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeName, configuration.Name));
                }

                if (!String.IsNullOrWhiteSpace(configuration.Type))
                {
                    configUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeType, configuration.Type));
                }

                if (!String.IsNullOrWhiteSpace(configuration.Id))
                {
                    configUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeId, configuration.Id));
                }

                if (!String.IsNullOrWhiteSpace(configuration.Key))
                {
                    configUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeKey, configuration.Key));
                }

                if (!Utility.IsEmpty(configuration.Signature))
                {
                    configUri.Add(new System.Xml.Linq.XElement(FileFingerprint.FingerprintSignatureName,
                        Convert.ToBase64String(configuration.Signature)));
                }

                fileUri.Add(configUri);
            }

            // Platform fields follow the same skip-when-blank rule. Version is a child element,
            // not an attribute.
            if (fingerprint.Platform != null)
            {
                IFingerprintPlatform platform = fingerprint.Platform;

                var platformUri = new System.Xml.Linq.XElement(FileFingerprint.FingerprintPlatform);

                if (!String.IsNullOrWhiteSpace(platform.RelativeFileUri))
                {
                    platformUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeRelativeFilePath,
                        platform.RelativeFileUri));
                }

                if (!String.IsNullOrWhiteSpace(platform.Name))
                {
                    platformUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeName, platform.Name));
                }

                if (!String.IsNullOrWhiteSpace(platform.Vendor))
                {
                    platformUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeVendor, platform.Vendor));
                }

                if (!String.IsNullOrWhiteSpace(platform.Type))
                {
                    platformUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeType, platform.Type));
                }

                if (!String.IsNullOrWhiteSpace(platform.Architecture))
                {
                    platformUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeArchitecture,
                        platform.Architecture));
                }

                if (!String.IsNullOrWhiteSpace(platform.Version))
                {
                    platformUri.Add(new System.Xml.Linq.XElement(FileFingerprint.FingerprintVersion,
                        platform.Version));
                }

                fileUri.Add(platformUri);
            }

            // The versions element is added as soon as the collection has entries, before they are
            // filtered. All-blank entries therefore leave an empty versions element.
            if (fingerprint.Versions.Count > 0)
            {
                var versionsUri = new System.Xml.Linq.XElement(FileFingerprint.FingerprintVersions);

                fileUri.Add(versionsUri);

                foreach (string version in fingerprint.Versions)
                {
                    if (!String.IsNullOrWhiteSpace(version))
                    {
                        versionsUri.Add(new System.Xml.Linq.XElement(FileFingerprint.FingerprintVersionEntry, version));
                    }
                }
            }

            // Included files are written through an XmlWriter so that WriteFileCore can add each
            // file's own XML. FileFormat is written first, which the rewrite below relies on.
            if (fingerprint.IncludedFileUris.Count > 0)
            {
                ICollection<IFileFingerprint> fingerprints = fingerprint.IncludedFileUris;

                XElement filesUri = new System.Xml.Linq.XElement(FileFingerprint.FingerprintFiles);

                using (System.Xml.XmlWriter writer = filesUri.CreateWriter())
                {
                    foreach (IFileFingerprint reference in fingerprints)
                    {
                        writer.WriteStartElement(FileFingerprint.FingerprintFileName);

                        // This must stay the first attribute written: the loop below replaces
                        // position 0 with a namespaced copy of it.
                        writer.WriteAttributeString(FileFingerprint.AttributeFileFormat, reference.FileFormat);

                        if (!String.IsNullOrWhiteSpace(reference.RelativeFileUri))
                        {
                            writer.WriteAttributeString(FileFingerprint.AttributeRelativeFilePath,
                                reference.RelativeFileUri);
                        }

                        if (reference.ValidFrom != null)
                        {
                            writer.WriteAttributeString(FileFingerprint.AttributeValidFrom,
                                Utility.ToXmlString(reference.ValidFrom.Value));
                        }

                        WriteFileCore(reference, writer);

                        writer.WriteEndElement();
                    }
                }

                // Looks up the namespace bound to the reference prefix on the root of the document
                // being built, to qualify each file's format attribute.
                XNamespace nsp = document.Root.GetNamespaceOfPrefix(FileFingerprint.FingerprintReferencePrefix);

                // Each file element is rebuilt with its first attribute replaced by the namespaced
                // FileFormat. The other attributes keep their order.
                foreach (System.Xml.Linq.XElement element in filesUri.Elements())
                {
                    XAttribute xattr = element.Attribute(FileFingerprint.AttributeFileFormat);

                    var attributes = element.Attributes().ToList();
                    attributes[0] = new System.Xml.Linq.XAttribute(nsp + FileFingerprint.AttributeFileFormat,
                        xattr.Value);
                    element.ReplaceAttributes(attributes);
                }

                fileUri.Add(filesUri);
            }

            // Entries with a blank FileFormat are skipped, and the format is written as the name
            // attribute. Example: two entries that both have blank formats produce no
            // required-files element.
            if (fingerprint.RequireableFileUris.Count > 0)
            {
                ICollection<IRequirableFileFingerprint> requiredFiles = fingerprint.RequireableFileUris;

                XElement requiredFilesUri = new System.Xml.Linq.XElement(FileFingerprint.FingerprintReqFiles);

                foreach (IRequirableFileFingerprint requireableFile in requiredFiles)
                {
                    if (String.IsNullOrWhiteSpace(requireableFile.FileFormat))
                    {
                        continue;
                    }

                    var requiredFileUri = new System.Xml.Linq.XElement(FileFingerprint.FingerprintRequiredName);

                    if (!String.IsNullOrWhiteSpace(requireableFile.RelativeFileUri))
                    {
                        requiredFileUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeRelativeFilePath,
                            requireableFile.RelativeFileUri));
                    }

                    requiredFileUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeName,
                        requireableFile.FileFormat));

                    if (requireableFile.ValidFrom != null)
                    {
                        requiredFileUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeValidFrom,
                            Utility.ToXmlString(requireableFile.ValidFrom.Value)));
                    }

                    if (!String.IsNullOrWhiteSpace(requireableFile.Version))
                    {
                        requiredFileUri.Add(new System.Xml.Linq.XElement(FileFingerprint.FingerprintVersion,
                            requireableFile.Version));
                    }

                    // The value and the signature are Base64 child elements, each written only
                    // when Utility.IsEmpty says it has content.
                    if (!Utility.IsEmpty(requireableFile.Value))
                    {
                        requiredFileUri.Add(new System.Xml.Linq.XElement(FileFingerprint.FingerprintValueName,
                            Convert.ToBase64String(requireableFile.Value)));
                    }

                    if (!Utility.IsEmpty(requireableFile.Signature))
                    {
                        requiredFileUri.Add(new System.Xml.Linq.XElement(FileFingerprint.FingerprintSignatureName,
                            Convert.ToBase64String(requireableFile.Signature)));
                    }

                    requiredFilesUri.Add(requiredFileUri);
                }

                // The container is attached only when at least one entry survived the skip above.
                if (requiredFilesUri.Elements().Count() > 0)
                {
                    fileUri.Add(requiredFilesUri);
                }
            }

            // Embedded files follow the same rules as required files. Their Content becomes the
            // element's text, which LINQ to XML escapes when it is saved.
            if (fingerprint.EmbeddedFileUris.Count > 0)
            {
                ICollection<IEmbeddedFileFingerprint> embeddedFiles = fingerprint.EmbeddedFileUris;

                XElement embeddedFilesUri = new System.Xml.Linq.XElement(FileFingerprint.FingerprintEmbeddedFiles);

                foreach (IEmbeddedFileFingerprint embeddedFile in embeddedFiles)
                {
                    if (String.IsNullOrWhiteSpace(embeddedFile.FileFormat))
                    {
                        continue;
                    }

                    var embeddedFileUri = new System.Xml.Linq.XElement(FileFingerprint.FingerprintEmbeddedName);

                    if (!String.IsNullOrWhiteSpace(embeddedFile.RelativeFileUri))
                    {
                        embeddedFileUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeRelativeFilePath,
                            embeddedFile.RelativeFileUri));
                    }

                    embeddedFileUri.Add(new System.Xml.Linq.XAttribute(FileFingerprint.AttributeName,
                        embeddedFile.FileFormat));

                    // Null or empty Content leaves the element without text.
                    if (!String.IsNullOrEmpty(embeddedFile.Content))
                    {
                        embeddedFileUri.Value = embeddedFile.Content;
                    }

                    embeddedFilesUri.Add(embeddedFileUri);
                }

                if (embeddedFilesUri.Elements().Count() > 0)
                {
                    fileUri.Add(embeddedFilesUri);
                }
            }

            return fileUri;
        }

        /// <summary>
        /// Prefers the fingerprint's own IXmlWritable and otherwise asks FingerprintFactory. If the
        /// factory returns null, the file element keeps only its attributes.
        /// </summary>
        private void WriteFileCore(IFileFingerprint fingerprint, System.Xml.XmlWriter writer)
        {
            var xmlSerializable = (fingerprint as IXmlWritable) ??
                                  FingerprintFactory.CreateXmlSerializableFingerprint(fingerprint);

            if (xmlSerializable != null)
            {
                xmlSerializable.WriteXml(writer);
            }
        }

        /// <summary>
        ///     Parses the XML data and creates cached files based on the node names and their values.
        /// </summary>
        private void DoRead(string data)
        {
            // The radar routes the reader's fingerprint lookups back into this instance's
            // BeforeFindFingerprint and NotFoundFingerprint events, so handlers can supply
            // fingerprints while parsing.
            DeviceIdReader reader = new DeviceIdReader(new DeviceRadar(this));

            reader.Read(data);

            // Replaces the whole cache with a new list of what was read, so fingerprints added
            // before the read are dropped.
            _fingerprints = new List<IFingerprint>(reader.ReadFingerprints);
            _xmlCache = reader.ReadXml;

            // A NewFingerprint set before the read is kept over the one read. The digest below is
            // always overwritten, even with null.
            if (NewFingerprint == null)
            {
                NewFingerprint = reader.ReadNewFingerprint;
            }
            _plainDigestCache = reader.ReadDigest;
        }

        /// <summary>
        ///     Finds the specified fingerprint by its instance or by its relative file URI.
        /// </summary>
        private int FindPlainFingerprintPosition(IFingerprint fingerprint)
        {
            // Null yields not-found. Both public callers already throw on null before reaching
            // here.
            if (fingerprint == null)
            {
                return FingerprintNotFoundIndex;
            }

            // IndexOf uses the default equality comparer, so an equal instance matches first.
            // Failing that, the first entry with an ordinally equal relative URI wins.
            int lastFound = _fingerprints.IndexOf(fingerprint);
            if (lastFound != FingerprintNotFoundIndex)
            {
                return lastFound;
            }

            // A null URI skips the URI search, so such a fingerprint is found only by equality.
            if (fingerprint.RelativeFileUri != null)
            {
                for (int i = 0; i < _fingerprints.Count; ++i)
                {
                    if (_fingerprints[i].RelativeFileUri != fingerprint.RelativeFileUri)
                    {
                        continue;
                    }

                    return i;
                }
            }

            return FingerprintNotFoundIndex;
        }

        /// <summary>
        ///     Gets the new fingerprint.
        /// </summary>
        private IDigestFingerprint GetNewFingerprint()
        {
            if (NewFingerprint == null)
            {
                throw new InvalidOperationException("There is no new fingerprint set.");
            }
            return NewFingerprint;
        }

        /// <summary>
        ///     Gets the plain hash digest.
        /// </summary>
        private byte[] GetPlainHashDigest()
        {
            if (!HasDigest)
            {
                throw new InvalidOperationException("No plain hash digest available.");
            }
            return _plainDigestCache;
        }

        /// <summary>
        ///     Gets the XML document.
        /// </summary>
        private System.Xml.Linq.XDocument GetXmlDocument()
        {
            if (_xmlCache == null)
            {
                throw new InvalidOperationException("There is no XML document set.");
            }
            return _xmlCache;
        }

        /// <summary>
        /// Overrides StringWriter's fixed UTF-16 Encoding report so that XmlWriter declares the
        /// configured encoding. It does not change how characters are stored.
        /// </summary>
        private sealed class EncodedStringWriter : System.IO.StringWriter
        {
            private readonly System.Text.Encoding _encoding;

            public EncodedStringWriter(StringBuilder builder, System.Text.Encoding encoding) : base(builder)
            {
                _encoding = encoding;
            }

            public override System.Text.Encoding Encoding
            {
                get { return _encoding; }
            }
        }

        /// <summary>
        /// Adapts the reader's lookup calls into events on the owning DeviceId. Each answer is
        /// whatever the event handlers put into the args object.
        /// </summary>
        private sealed class DeviceRadar : FingerprintRadarBase, IDeviceRadar, IFileFingerprintLocator,
            IFingerprintLocator, IFingerprintResolver
        {
            private DeviceId _deviceId;

            public DeviceRadar(DeviceId deviceId)
            {
                if (deviceId == null)
                {
                    throw new ArgumentNullException("deviceId");
                }
                _deviceId = deviceId;
            }

            /// <summary>
            /// The file format is not used here. The call goes to the single-argument overload,
            /// which reaches FindFileFingerprintCore through the base class.
            /// </summary>
            public IFileFingerprint FindFileFingerprint(string relativeFileUri, string fileFormat)
            {
                return FindFileFingerprint(relativeFileUri);
            }

            /// <summary>
            /// Returns the fingerprint that handlers left in args. With no subscriber it is
            /// whatever the args object starts with.
            /// </summary>
            public override IFileFingerprint FindFileFingerprintCore(string relativeFileUri)
            {
                var args = new BeforeFindFingerprintArgs(relativeFileUri);
                _deviceId.RaiseBeforeFindFingerprint(args);
                return args.Fingerprint;
            }

            /// <summary>
            /// Raises the not-found event and returns the fingerprint handlers supplied, so a
            /// caller can provide a fallback for an unknown URI.
            /// </summary>
            public override IDigestFingerprint FindFingerprint(string relativeFileUri)
            {
                var args = new NotFoundFingerprintArgs(relativeFileUri);
                _deviceId.RaiseNotFoundFingerprint(args);
                return args.Fingerprint;
            }
        }
    }
}
#pragma warning restore 1591
