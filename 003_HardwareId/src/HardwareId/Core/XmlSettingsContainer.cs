/*
 * XmlSettingsContainer keeps a root settings container, an ordered list of version containers, the
 * last hash bytes and the last built or loaded XDocument. Saving always builds a fresh document in
 * GetXmlDocument: a root element that declares the namespace prefix, one element per version
 * container from CreateVersionElement, and optionally a hash element. Loading sends the text
 * through XmlSettingsParser. A nested callback object turns the parser's create requests into this
 * class's events, and then the versions, document and hash are replaced. Hash and VerifyHash throw
 * InvalidOperationException until a root container is set, and VerifyHash also needs a document
 * from Hash or a load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace HardwareId.Core
{
    internal sealed class XmlSettingsContainer : ISettingsDocument, ISettingsSerializer,
        ISettingsHashable, IVersionContainerHost
    {
        /// <summary>
        /// StringWriter reports UTF-16 as its Encoding, and an XmlWriter over a TextWriter takes
        /// the declared encoding from that writer rather than from XmlWriterSettings. This subclass
        /// reports the chosen encoding instead.
        /// </summary>
        private sealed class UnicodeStringWriter : StringWriter
        {
            private readonly Encoding _encoding;

            public UnicodeStringWriter(StringBuilder sb, Encoding enc)
                : base(sb)
            {
                _encoding = enc;
            }

            public override Encoding Encoding => _encoding;
        }

        /// <summary>
        /// Passed to XmlSettingsParser as its callback. Each create request becomes an event args
        /// object, is raised on the parent container, and returns whatever the handlers left in
        /// e.Result.
        /// </summary>
        private sealed class SettingsXmlReaderOrWriter : XmlSettingsCallbackBase,
                IXmlVersionContainer, IXmlHashContainer,
                IXmlReader, IXmlWriter
        {
            private XmlSettingsContainer _parent = null;

            public SettingsXmlReaderOrWriter(XmlSettingsContainer parent)
            {
                if (parent == null) { throw new ArgumentNullException(nameof(parent)); }

                _parent = parent;
            }

            /// <summary>
            /// The name argument is ignored; only the ID is forwarded.
            /// </summary>
            public ISettingsElement CreateSettingsElement(string strID, string strName)
            {
                return this.CreateSettingsElement(strID);
            }

            public override ISettingsElement CreateSettingsElement(string strID)
            {
                SettingsElementEventArgs e = new SettingsElementEventArgs(strID);
                _parent.RaiseCreateSettingsElement(e);
                return e.Result;
            }

            public override ISettingsContainer CreateHashContainer(string strID)
            {
                HashContainerEventArgs e = new HashContainerEventArgs(strID);
                _parent.RaiseCreateHashContainer(e);
                return e.Result;
            }
        }

        /// <summary>
        /// Handlers supply the settings elements the parser asks for while loading, by setting
        /// Result on the event args.
        /// </summary>
        public event EventHandler<SettingsElementEventArgs> CreateSettingsElement;
        /// <summary>
        /// Handlers supply the hash containers the parser asks for while loading.
        /// </summary>
        public event EventHandler<HashContainerEventArgs> CreateHashContainer;

        /// <summary>
        /// Set by the caller, or taken from the parser on load only while it is still null; Hash
        /// and VerifyHash require it.
        /// </summary>
        private ISettingsContainer _smsettingsRoot = null;
        /// <summary>
        /// Saved in list order, one version element each; after a load it is a new list copied from
        /// the parser.
        /// </summary>
        private List<IVersionContainer> _lstVersions = null;
        /// <summary>
        /// Written by Hash and by each load; written out as base64 in the hash element when the
        /// root is not an XmlWritableContainer.
        /// </summary>
        private byte[] _pbHash = null;
        /// <summary>
        /// Holds the document from the last Hash or load, so VerifyHash can compare against it.
        /// </summary>
        private XDocument _xdSettings = null;

        public ISettingsContainer RootElement
        {
            get { return _smsettingsRoot; }
            set { _smsettingsRoot = value; }
        }

        /// <summary>
        /// A null array and a zero-length array both count as no hash.
        /// </summary>
        public bool HashAvailable
        {
            get
            {
                return ((_pbHash != null) && (_pbHash.Length > 0));
            }
        }

        public Encoding Encoding
        {
            get { return m_encoding; }
            set { m_encoding = value; }
        }
        private Encoding m_encoding;

        public bool UseStandAloneXmlDocument
        {
            get { return m_bStandAloneXmlDocument; }
        }
        /// <summary>
        /// Read-only and set only here, so the XML declaration is omitted when saving and
        /// GetXmlDocument adds no XDeclaration.
        /// </summary>
        private readonly bool m_bStandAloneXmlDocument = false;

        public bool UseHumanReadableDocumentStructure
        {
            get { return m_bHumanReadableDocumentStructure; }
            set { m_bHumanReadableDocumentStructure = value; }
        }
        private bool m_bHumanReadableDocumentStructure = false;

        public XmlSettingsContainer()
        {
            this.InitEx();
        }

        /// <summary>
        /// Sets the defaults: an empty version list, indented output and UTF-16 encoding.
        /// </summary>
        private void InitEx()
        {
            _lstVersions = new List<IVersionContainer>();

            this.UseHumanReadableDocumentStructure = true;
            this.Encoding = Encoding.Unicode;
        }

        /// <summary>
        /// The output is indented only when the human-readable flag is on and the format does not
        /// match KeyStrings.CompactFormat, ignoring case. Any other format string, including an
        /// empty one, gives indented output under that flag.
        /// </summary>
        public string SaveToString(string strFormat)
        {
            if (strFormat == null) { throw new ArgumentNullException(nameof(strFormat)); }

            if (this.UseHumanReadableDocumentStructure &&
                !string.Equals(strFormat, KeyStrings.CompactFormat, StringComparison.OrdinalIgnoreCase))
            {
                return this.SaveToMemory(true);
            }

            return this.SaveToMemory(false);
        }

        public void LoadFromString(string strXml)
        {
            if (strXml == null) { throw new ArgumentNullException(nameof(strXml)); }

            this.InitFromDocument(strXml);
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so a handler removed between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        private void OnCreateSettingsElement(SettingsElementEventArgs e)
        {
            EventHandler<SettingsElementEventArgs> h = this.CreateSettingsElement;
            if (h != null) { h(this, e); }
        }

        /// <summary>
        /// Internal entry point for the nested callback class, which cannot raise this class's
        /// event directly.
        /// </summary>
        internal void RaiseCreateSettingsElement(SettingsElementEventArgs e)
        {
            this.OnCreateSettingsElement(e);
        }

        private void OnCreateHashContainer(HashContainerEventArgs e)
        {
            EventHandler<HashContainerEventArgs> h = this.CreateHashContainer;
            if (h != null) { h(this, e); }
        }

        internal void RaiseCreateHashContainer(HashContainerEventArgs e)
        {
            this.OnCreateHashContainer(e);
        }

        /// <summary>
        /// Builds the document with the hash element included and writes it into a StringBuilder.
        /// Disposing the writer at the end of the using block flushes it, so sb is complete before
        /// ToString. The bIndent argument decides indentation, not
        /// UseHumanReadableDocumentStructure.
        /// </summary>
        public string SaveToMemory(bool bIndent = true)
        {
            XDocument xd = this.GetXmlDocument(true);

            XmlWriterSettings xws = new XmlWriterSettings();

            xws.Indent = bIndent;
            xws.Encoding = m_encoding;
            xws.OmitXmlDeclaration = !this.UseStandAloneXmlDocument;

            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(new UnicodeStringWriter(sb, m_encoding), xws))
            {
                xd.Save(w);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so later Add and Remove calls show through
        /// it.
        /// </summary>
        public IEnumerable<IVersionContainer> GetVersionContainers()
        {
            return _lstVersions;
        }

        /// <summary>
        /// StreamReader picks the encoding from a byte order mark and otherwise reads UTF-8.
        /// Disposing it also closes sIn.
        /// </summary>
        public void LoadFromStream(Stream sIn)
        {
            if (sIn == null) { throw new ArgumentNullException(nameof(sIn)); }

            using (StreamReader sr = new StreamReader(sIn))
            {
                string strXml = sr.ReadToEnd();
                this.InitFromDocument(strXml);
            }
        }

        /// <summary>
        /// CloseOutput is false, so closing the writer in finally flushes the output but leaves
        /// sOut open for the caller. Unlike SaveToMemory, indentation follows
        /// UseHumanReadableDocumentStructure.
        /// </summary>
        public void SaveToStream(Stream sOut)
        {
            if (sOut == null) { throw new ArgumentNullException(nameof(sOut)); }

            XDocument xd = this.GetXmlDocument(true);

            XmlWriterSettings xws = new XmlWriterSettings();
            xws.CloseOutput = false;
            xws.OmitXmlDeclaration = !this.UseStandAloneXmlDocument;
            xws.Indent = m_bHumanReadableDocumentStructure;
            xws.Encoding = m_encoding;

            XmlWriter w = XmlWriter.Create(sOut, xws);
            try { xd.WriteTo(w); }
            finally { w.Close(); }
        }

        /// <summary>
        /// Parses input given in form of XML string
        /// and overwrite current instance.
        /// Callback functions are used during the parsing.
        /// </summary>
        /// <param name="strXmlDocument">XML document in form of string</param>
        private void InitFromDocument(string strXmlDocument)
        {
            // The callback object sends the parser's create requests to this instance's events, so
            // handlers must be attached before loading.
            XmlSettingsParser sp = new XmlSettingsParser(new SettingsXmlReaderOrWriter(this));
            sp.Parse(strXmlDocument);

            // Copying into a new list keeps later Add and Remove calls from changing the parser's
            // collection.
            _lstVersions = new List<IVersionContainer>(sp.VersionElements);
            _xdSettings = sp.Document;

            // An existing root is kept, so a second load does not replace it, although the
            // versions, document and hash below are still replaced.
            if (_smsettingsRoot == null)
            {
                this.RootElement = sp.RootElement;
            }

            _pbHash = sp.HashBytes;
        }

        /// <summary>
        /// A match is removed and the new container is appended, so a replaced entry moves to the
        /// end. For example, with [A "1.0", B "2.0"], adding C with version string "1.0" gives [B,
        /// C].
        /// </summary>
        public void AddVersionContainer(IVersionContainer vc)
        {
            if (vc == null) { throw new ArgumentNullException(nameof(vc)); }

            int nFindIndex = this.FindVersionContainer(vc);
            if (nFindIndex != -1)
            {
                _lstVersions.RemoveAt(nFindIndex);
            }

            _lstVersions.Add(vc);
        }

        /// <summary>
        /// Matching is the same as in AddVersionContainer: by Equals first, then by version string.
        /// Returns false when nothing matched.
        /// </summary>
        public bool RemoveVersionContainer(IVersionContainer vc)
        {
            if (vc == null)
            {
                throw new ArgumentNullException(nameof(vc));
            }

            int nFindIndex = this.FindVersionContainer(vc);

            if (nFindIndex != -1)
            {
                _lstVersions.RemoveAt(nFindIndex);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The document is built without the hash element, so the hash does not cover itself. It is
        /// kept in _xdSettings for VerifyHash. An XmlWritableContainer is fed the document text and
        /// finished, and its HashBytes are read. Any other root hashes the serialized document.
        /// </summary>
        public void Hash()
        {
            ISettingsContainer smsc = GetRootContainer();
            _xdSettings = this.GetXmlDocument(false);

            if (smsc is XmlWritableContainer)
            {
                XmlWritableContainer xwc = (XmlWritableContainer)smsc;
                xwc.HashNotify(_xdSettings.ToString());
                xwc.CompleteHash();
                _pbHash = xwc.HashBytes;
                return;
            }

            XDocumentSerializer xds = new XDocumentSerializer();
            _pbHash = smsc.HashContainer(xds.Serialize(_xdSettings));
        }

        /// <summary>
        /// GetCurrentDocument runs before the type check, so both paths throw if there has been no
        /// Hash or load. The writable path then delegates to VerifyHashNotify without using that
        /// document. The other path also needs a non-empty hash.
        /// </summary>
        public bool VerifyHash()
        {
            ISettingsContainer smsc = GetRootContainer();
            XDocument xd = GetCurrentDocument();

            if (smsc is XmlWritableContainer)
            {
                XmlWritableContainer xwc = (XmlWritableContainer)smsc;
                return xwc.VerifyHashNotify();
            }

            byte[] pbHash = GetCurrentHash();

            XDocumentSerializer xds = new XDocumentSerializer();
            return smsc.VerifyHash(xds.Serialize(xd), pbHash);
        }

        /// <summary>
        /// Returns null when there is no root. For an XmlWritableContainer it parses the
        /// container's own XmlText, or returns null if that is empty. Otherwise it returns null
        /// when there is no hash.
        /// </summary>
        private XElement GetHashElement()
        {
            if (_smsettingsRoot == null) { return null; }

            if (_smsettingsRoot is XmlWritableContainer)
            {
                XmlWritableContainer xwc = (XmlWritableContainer)_smsettingsRoot;
                if (string.IsNullOrEmpty(xwc.XmlText) == false)
                {
                    return XElement.Parse(xwc.XmlText);
                }

                return null;
            }

            if (_pbHash == null) { return null; }

            XElement xe = new XElement(KeyStrings.Hash);

            // The container element carries only the container type. The writer below is created
            // on xe, so the root's own XML is added to xe after this element.
            XElement xeContainer = new XElement(KeyStrings.Container,
                new XAttribute(KeyStrings.ContainerType, _smsettingsRoot.ContainerType));
            xe.Add(xeContainer);

            using (XmlWriter w = xe.CreateWriter())
            {
                WriteXmlContainer(_smsettingsRoot, w);
            }

            // The raw hash bytes go last, as base64 text.
            xe.Add(new XElement(KeyStrings.BinaryFormatted, Convert.ToBase64String(_pbHash)));

            return xe;
        }

        /// <summary>
        /// A container that does not implement IXmlWritable writes nothing.
        /// </summary>
        private static void WriteXmlContainer(ISettingsContainer smsc,
            XmlWriter w)
        {
            IXmlWritable c = smsc as IXmlWritable;
            if (c != null) { c.WriteXml(w); }
        }

        /// <summary>
        /// Elements that are not IXmlWritable are wrapped by XmlWritableAdapter. If that also gives
        /// null, the element's content is left empty.
        /// </summary>
        private void WriteSettingsElement(ISettingsElement se, XmlWriter w)
        {
            IXmlWritable c = se as IXmlWritable;
            if (c == null) { c = XmlWritableAdapter.Create(se); }
            if (c != null) { c.WriteXml(w); }
        }

        private ISettingsContainer GetRootContainer()
        {
            if (_smsettingsRoot == null) { throw new InvalidOperationException(); }
            return _smsettingsRoot;
        }

        /// <summary>
        /// Returns last hash attached to this container.
        /// Throws if the settings container is unhashed.
        /// </summary>
        /// <returns>Last hash the settings container has been hashed with.</returns>
        private byte[] GetCurrentHash()
        {
            if (this.HashAvailable == false) { throw new InvalidOperationException(); }
            return _pbHash;
        }

        private XDocument GetCurrentDocument()
        {
            if (_xdSettings == null) { throw new InvalidOperationException(); }
            return _xdSettings;
        }

        /// <summary>
        /// The root element name is not namespace-qualified. Only an xmlns prefix declaration is
        /// added, which CreateVersionElement later looks up to qualify the settings Key attributes.
        /// </summary>
        private XDocument GetXmlDocument(bool bIncludeHash)
        {
            XNamespace xn = XNamespace.Get(HardwareIdInfo.XmlNamespace);
            XDocument xdResult = new XDocument(
                new XElement(KeyStrings.SettingsFile, new XAttribute(XNamespace.Xmlns +
                    KeyStrings.XmlNamespacePrefix, xn)));

            if (this.UseStandAloneXmlDocument)
            {
                xdResult.Declaration = new XDeclaration(KeyStrings.XmlVersion,
                    (this.Encoding != null) ? this.Encoding.WebName : string.Empty,
                    string.Empty);
            }

            // Versions are written in list order, which AddVersionContainer changes by moving
            // replaced entries to the end.
            foreach (IVersionContainer vc in _lstVersions)
            {
                XElement xeVersion = CreateVersionElement(xdResult, vc);
                xdResult.Root.Add(xeVersion);
            }

            if (bIncludeHash)
            {
                XElement xeHash = GetHashElement();
                if (xeHash != null) { xdResult.Root.Add(xeHash); }
            }

            return xdResult;
        }

        /// <summary>
        /// Optional values that are null, empty or whitespace are left out rather than written as
        /// empty attributes. Timestamps are written through Util.SerializeUtc.
        /// </summary>
        private XElement CreateVersionElement(XDocument xdContext,
            IVersionContainer vc)
        {
            XElement xeResult = new XElement(KeyStrings.Version);

            if (string.IsNullOrWhiteSpace(vc.UnformattedVersionString) == false)
            {
                xeResult.Add(new XAttribute(KeyStrings.Name, vc.UnformattedVersionString));
            }
            if (vc.CreationTimeUtc.HasValue)
            {
                xeResult.Add(new XAttribute(KeyStrings.CreationTime, Util.SerializeUtc(vc.CreationTimeUtc.Value)));
            }
            if (vc.LastWriteTimeUtc.HasValue)
            {
                xeResult.Add(new XAttribute(KeyStrings.LastWriteTime, Util.SerializeUtc(vc.LastWriteTimeUtc.Value)));
            }
            if (vc.LastAccessTimeUtc.HasValue)
            {
                xeResult.Add(new XAttribute(KeyStrings.LastAccessTime, Util.SerializeUtc(vc.LastAccessTimeUtc.Value)));
            }

            if (string.IsNullOrWhiteSpace(vc.Key) == false)
            {
                xeResult.Add(new XAttribute(KeyStrings.Key, vc.Key));
            }
            if (vc.TransformCount != null)
            {
                xeResult.Add(new XAttribute(KeyStrings.TransformCount, vc.TransformCount.Value));
            }

            XElement xeReference = null;
            // Each reference string is parsed by FileReference.Parse. PathName is always written,
            // and Id, Size and Description only when non-null.
            foreach (string strReference in vc.FileReferences)
            {
                FileReference fr = FileReference.Parse(strReference);

                xeReference = new XElement(KeyStrings.FileReference);
                xeReference.Add(new XAttribute(KeyStrings.PathName, fr.PathName));

                if (fr.Id != null)
                {
                    xeReference.Add(new XAttribute(KeyStrings.Id, fr.Id));
                }
                if (fr.Size != null)
                {
                    xeReference.Add(new XAttribute(KeyStrings.Size, fr.Size));
                }
                if (fr.Description != null)
                {
                    xeReference.Add(new XAttribute(KeyStrings.Description, fr.Description));
                }

                xeResult.Add(xeReference);
            }

            if (vc.SecurityInfo != null)
            {
                ISecurityInfo si = vc.SecurityInfo;
                XElement xe = new XElement(KeyStrings.Security);

                if (string.IsNullOrWhiteSpace(si.Name) == false)
                {
                    xe.Add(new XAttribute(KeyStrings.Name, si.Name));
                }
                if (string.IsNullOrWhiteSpace(si.PathName) == false)
                {
                    xe.Add(new XAttribute(KeyStrings.PathName, si.PathName));
                }
                if (string.IsNullOrWhiteSpace(si.Owner) == false)
                {
                    xe.Add(new XAttribute(KeyStrings.Owner, si.Owner));
                }
                if (string.IsNullOrWhiteSpace(si.Group) == false)
                {
                    xe.Add(new XAttribute(KeyStrings.Group, si.Group));
                }
                if (string.IsNullOrWhiteSpace(si.Sddl) == false)
                {
                    xe.Add(new XAttribute(KeyStrings.Sddl, si.Sddl));
                }

                if (Util.IsNullOrEmpty(si.BinaryForm) == false)
                {
                    xe.Add(new XElement(KeyStrings.BinaryForm, Convert.ToBase64String(
                        si.BinaryForm)));
                }

                xeResult.Add(xe);
            }

            if (vc.AccountInfo != null)
            {
                IAccountInfo ai = vc.AccountInfo;
                XElement xe = new XElement(KeyStrings.Account);

                if (string.IsNullOrWhiteSpace(ai.Name) == false)
                {
                    xe.Add(new XAttribute(KeyStrings.Name, ai.Name));
                }
                if (string.IsNullOrWhiteSpace(ai.PathName) == false)
                {
                    xe.Add(new XAttribute(KeyStrings.PathName, ai.PathName));
                }
                if (string.IsNullOrWhiteSpace(ai.Id) == false)
                {
                    xe.Add(new XAttribute(KeyStrings.Id, ai.Id));
                }
                if (string.IsNullOrWhiteSpace(ai.Owner) == false)
                {
                    xe.Add(new XAttribute(KeyStrings.Owner, ai.Owner));
                }
                if (string.IsNullOrWhiteSpace(ai.Domain) == false)
                {
                    xe.Add(new XAttribute(KeyStrings.Domain, ai.Domain));
                }
                if (string.IsNullOrWhiteSpace(ai.UserName) == false)
                {
                    xe.Add(new XElement(KeyStrings.UserName, ai.UserName));
                }

                xeResult.Add(xe);
            }

            // The Custom element is added as soon as the collection is non-empty, so a list of
            // only blank strings still produces an empty Custom element.
            if (vc.CustomXmlElements.Count > 0)
            {
                XElement xeCustom = new XElement(KeyStrings.Custom);
                xeResult.Add(xeCustom);

                foreach (string strCustomElement in vc.CustomXmlElements)
                {
                    if (string.IsNullOrWhiteSpace(strCustomElement) == false)
                    {
                        xeCustom.Add(new XElement(KeyStrings.RawText, strCustomElement));
                    }
                }
            }

            if (vc.SettingsElements.Count > 0)
            {
                ICollection<ISettingsElement> icse = vc.SettingsElements;
                XElement xeSettings = new XElement(KeyStrings.Settings);

                using (XmlWriter w = xeSettings.CreateWriter())
                {
                    foreach (ISettingsElement se in icse)
                    {
                        // Key is written as the first attribute of each element. The fix-up loop
                        // below depends on that, since it replaces attribute index 0.
                        w.WriteStartElement(KeyStrings.CustomElement);
                        w.WriteAttributeString(KeyStrings.Key, se.PathName);

                        if (string.IsNullOrWhiteSpace(se.Name) == false)
                        {
                            w.WriteAttributeString(KeyStrings.Name, se.Name);
                        }

                        if (se.LastWriteTimeUtc.HasValue)
                        {
                            w.WriteAttributeString(KeyStrings.LastWriteTime,
                                Util.SerializeUtc(se.LastWriteTimeUtc.Value));
                        }

                        // The element's own XML goes inside the CustomElement, so the direct
                        // children of xeSettings are only CustomElement entries.
                        this.WriteSettingsElement(se, w);

                        w.WriteEndElement();
                    }
                }

                // Qualify the first attribute of each element with the
                // namespace declared on the document root
                XNamespace xn = xdContext.Root.GetNamespaceOfPrefix(KeyStrings.XmlNamespacePrefix);

                // ReplaceAttributes swaps the plain Key for a Key in the root's namespace and
                // keeps the order and the other attributes. For example, Key="a" Name="b" becomes
                // a prefixed Key="a" followed by Name="b".
                foreach (XElement xe in xeSettings.Elements())
                {
                    XAttribute xa = xe.Attribute(KeyStrings.Key);
                    List<XAttribute> lat = new List<XAttribute>(xe.Attributes());
                    lat[0] = new XAttribute(xn + KeyStrings.Key, xa.Value);
                    xe.ReplaceAttributes(lat);
                }

                xeResult.Add(xeSettings);
            }

            // Entries without a PathName are skipped, and the FileSecurity section is added only
            // if at least one entry remained.
            if (vc.FileSecurityDescriptors.Count > 0)
            {
                ICollection<IFileSecurityDescriptor> icsd = vc.FileSecurityDescriptors;
                XElement xeSd = new XElement(KeyStrings.FileSecurity);

                foreach (IFileSecurityDescriptor sd in icsd)
                {
                    if (string.IsNullOrWhiteSpace(sd.PathName) == false)
                    {
                        XElement xeFileSd = new XElement(KeyStrings.FileSecurityEntry);

                        if (string.IsNullOrWhiteSpace(sd.Name) == false)
                        {
                            xeFileSd.Add(new XAttribute(KeyStrings.Name, sd.Name));
                        }
                        xeFileSd.Add(new XAttribute(KeyStrings.PathName, sd.PathName));
                        if (sd.LastWriteTimeUtc.HasValue)
                        {
                            xeFileSd.Add(new XAttribute(KeyStrings.LastWriteTime, Util.SerializeUtc(
                                sd.LastWriteTimeUtc.Value)));
                        }

                        if (string.IsNullOrWhiteSpace(sd.UserName) == false)
                        {
                            xeFileSd.Add(new XElement(KeyStrings.UserName, sd.UserName));
                        }
                        if (Util.IsNullOrEmpty(sd.AttributeBytes) == false)
                        {
                            xeFileSd.Add(new XElement(KeyStrings.Attributes,
                                Convert.ToBase64String(sd.AttributeBytes)));
                        }
                        if (Util.IsNullOrEmpty(sd.SecurityDescriptorBytes) == false)
                        {
                            xeFileSd.Add(new XElement(KeyStrings.BinaryForm,
                                Convert.ToBase64String(sd.SecurityDescriptorBytes)));
                        }

                        xeSd.Add(xeFileSd);
                    }
                }

                if (xeSd.Elements().Count() > 0)
                {
                    xeResult.Add(xeSd);
                }
            }

            if (vc.RegistryKeySecurityDescriptors.Count > 0)
            {
                ICollection<IRegistryKeySecurityDescriptor> icsd = vc.RegistryKeySecurityDescriptors;
                XElement xeSd = new XElement(KeyStrings.RegistryKeySecurity);

                foreach (IRegistryKeySecurityDescriptor sd in icsd)
                {
                    if (string.IsNullOrWhiteSpace(sd.PathName) == false)
                    {
                        XElement xeKeySd = new XElement(KeyStrings.RegistryKeySecurityEntry);

                        if (string.IsNullOrWhiteSpace(sd.Name) == false)
                        {
                            xeKeySd.Add(new XAttribute(KeyStrings.Name, sd.Name));
                        }
                        xeKeySd.Add(new XAttribute(KeyStrings.PathName, sd.PathName));

                        // IsNullOrEmpty is used here, so whitespace-only text is kept, while the
                        // other fields treat whitespace as absent.
                        if (string.IsNullOrEmpty(sd.TextForm) == false)
                        {
                            xeKeySd.Value = sd.TextForm;
                        }

                        xeSd.Add(xeKeySd);
                    }
                }

                // As with file security, the section is dropped when every entry lacked a
                // PathName.
                if (xeSd.Elements().Count() > 0)
                {
                    xeResult.Add(xeSd);
                }
            }

            return xeResult;
        }

        /// <summary>
        /// IndexOf looks for a match by Equals first. If that fails and the version string is
        /// non-null, it returns the first entry whose UnformattedVersionString is equal by ordinal
        /// comparison. A container with a null version string is matched only through IndexOf.
        /// </summary>
        private int FindVersionContainer(IVersionContainer vc)
        {
            if (vc == null) { return -1; }

            int nResult = _lstVersions.IndexOf(vc);
            if (nResult == -1)
            {
                // A user could have changed properties of the
                // IVersionContainer, so also search for duplicated
                // but not identical version containers
                if (vc.UnformattedVersionString != null)
                {
                    for (int nTrySearchForEntries = 0;
                        nTrySearchForEntries < _lstVersions.Count;
                        nTrySearchForEntries++)
                    {
                        if (_lstVersions[nTrySearchForEntries].UnformattedVersionString ==
                            vc.UnformattedVersionString)
                        {
                            return nTrySearchForEntries;
                        }
                    }
                }
            }

            return nResult;
        }
    }
}
