using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

internal sealed class vnydakye : vnydaktb, vnydaksu, vnydaksv, vnydaktl
{
    private vnydaktq encryptionMetadata;
    private List<vnydaksx> containers;
    private byte[] encryptedData;
    private XDocument document;
    private Encoding encoding;
    private bool includeDeclaration;
    private bool indentOutput;

    public event EventHandler<vnydakrp> rswsteyd;

    public event EventHandler<vnydakrq> rswsteye;

    public vnydaktq lwbwoknt
    {
        get { return encryptionMetadata; }
        set { encryptionMetadata = value; }
    }

    public bool lwbwoknp => encryptedData != null && encryptedData.Length > 0;

    public Encoding lwbwoknq
    {
        get { return encoding; }
        set { encoding = value; }
    }

    public bool lwbwoknr => includeDeclaration;

    public bool lwbwokns
    {
        get { return indentOutput; }
        set { indentOutput = value; }
    }

    static vnydakye()
    {
    }

    public vnydakye()
    {
        Initialize();
    }

    private void Initialize()
    {
        containers = new List<vnydaksx>();
        lwbwokns = true;
        lwbwoknq = Encoding.Unicode;
    }

    public string wfpcovzn(string apiName)
    {
        if (apiName == null)
            throw new ArgumentNullException("apiName");
        if (!lwbwokns || string.Equals(apiName, "ipush.getimei", StringComparison.OrdinalIgnoreCase))
            return ultybyea(false);
        return ultybyea(true);
    }

    public void wfpcovzo(string apiName)
    {
        if (apiName == null)
            throw new ArgumentNullException("apiName");
        Load(apiName);
    }

    private void OnEntryRequested(vnydakrp args)
    {
        EventHandler<vnydakrp> eventHandler = rswsteyd;
        if (eventHandler != null)
            eventHandler(this, args);
    }

    internal void RaiseEntryRequested(vnydakrp args)
    {
        OnEntryRequested(args);
    }

    private void OnEncryptionRequested(vnydakrq args)
    {
        EventHandler<vnydakrq> eventHandler = rswsteye;
        if (eventHandler != null)
            eventHandler(this, args);
    }

    internal void RaiseEncryptionRequested(vnydakrq args)
    {
        OnEncryptionRequested(args);
    }

    public string ultybyea(bool indent = true)
    {
        XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
        xmlWriterSettings.Indent = indent;
        xmlWriterSettings.Encoding = lwbwoknq;
        xmlWriterSettings.OmitXmlDeclaration = !lwbwoknr;
        StringBuilder stringBuilder = new StringBuilder();
        using (XmlWriter writer = XmlWriter.Create(new EncodingStringWriter(stringBuilder, lwbwoknq), xmlWriterSettings))
        {
            document = BuildDocument(true);
            document.Save(writer);
        }
        return stringBuilder.ToString();
    }

    public IEnumerable<vnydaksx> wfpcovzk()
    {
        return containers;
    }

    public void wfpcovzg(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException("stream");
        using (StreamReader streamReader = new StreamReader(stream))
        {
            string apiClientInfoXml = streamReader.ReadToEnd();
            Load(apiClientInfoXml);
        }
    }

    public void wfpcovzh(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException("stream");
        document = BuildDocument(true);
        XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
        xmlWriterSettings.Encoding = lwbwoknq;
        xmlWriterSettings.Indent = lwbwokns;
        xmlWriterSettings.CloseOutput = false;
        xmlWriterSettings.OmitXmlDeclaration = !lwbwoknr;
        using (XmlWriter writer = XmlWriter.Create(stream, xmlWriterSettings))
        {
            document.WriteTo(writer);
        }
    }

    public void wfpcovzi(vnydaksx wrapper)
    {
        if (wrapper == null)
            throw new ArgumentNullException("wrapper");
        int num = IndexOfContainer(wrapper);
        if (num != -1)
            containers.RemoveAt(num);
        containers.Add(wrapper);
    }

    public bool wfpcovzj(vnydaksx wrapper)
    {
        if (wrapper == null)
            throw new ArgumentNullException("wrapper");
        int num = IndexOfContainer(wrapper);
        if (num != -1)
        {
            containers.RemoveAt(num);
            return true;
        }
        return false;
    }

    public void wfpcovzl()
    {
        vnydaktq metadata = GetEncryptionMetadata();
        document = BuildDocument(false);
        if (metadata is vnydaksd)
        {
            vnydaksd xmlEncryption = (vnydaksd)metadata;
            xmlEncryption.dbneyktv(document.ToString());
            xmlEncryption.dbneyktw();
            encryptedData = xmlEncryption.wpyaypeb;
        }
        else
        {
            vnydakyl serializer = new vnydakyl();
            encryptedData = metadata.wdgciqhk(serializer.qadrmojb(document));
        }
    }

    public bool wfpcovzm()
    {
        vnydaktq metadata = GetEncryptionMetadata();
        XDocument currentDocument = GetDocument();
        if (metadata is vnydaksd)
        {
            return ((vnydaksd)metadata).dbneyktx();
        }
        byte[] array = GetEncryptedData();
        vnydakyl serializer = new vnydakyl();
        return metadata.wdgciqhl(serializer.qadrmojb(currentDocument), array);
    }

    private XElement BuildCryptoElement()
    {
        if (encryptionMetadata == null)
            return null;
        if (encryptionMetadata is vnydaksd xmlEncryption)
        {
            if (string.IsNullOrEmpty(xmlEncryption.wpyaypec))
                return null;
            return XElement.Parse(xmlEncryption.wpyaypec);
        }
        if (encryptedData == null)
            return null;
        XElement xElement = new XElement("crypto");
        XElement content = new XElement("parameters", new XAttribute("algorithm", encryptionMetadata.xwxgcrwa));
        xElement.Add(content);
        using (XmlWriter writer = xElement.CreateWriter())
        {
            WriteCryptoParameters(encryptionMetadata, writer);
        }
        xElement.Add(new XElement("data", Convert.ToBase64String(encryptedData)));
        return xElement;
    }

    private static void WriteCryptoParameters(vnydaktq metadata, XmlWriter writer)
    {
        if (metadata is vnydaksy serializable)
            serializable.xyexwpnk(writer);
    }

    private XDocument BuildDocument(bool includeCrypto)
    {
        XNamespace xNamespace = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
        XDocument xDocument = new XDocument(new XElement("iPushClientInfo", new XAttribute(XNamespace.Xmlns + "xsi", xNamespace)));
        if (lwbwoknr)
        {
            string encodingName = lwbwoknq?.WebName ?? string.Empty;
            xDocument.Declaration = new XDeclaration("1.0", encodingName, string.Empty);
        }
        foreach (vnydaksx item in containers)
        {
            XElement content = BuildContainerElement(xDocument, item);
            xDocument.Root?.Add(content);
        }
        if (includeCrypto)
        {
            XElement xElement = BuildCryptoElement();
            if (xElement != null)
            {
                xDocument.Root?.Add(xElement);
            }
        }
        return xDocument;
    }

    private XElement BuildContainerElement(XDocument ownerDocument, vnydaksx container)
    {
        XElement xElement = new XElement("Container");
        if (!string.IsNullOrWhiteSpace(container.lwqwbmei))
            xElement.Add(new XAttribute("wrapperVersion", container.lwqwbmei));
        if (container.lwqwbmel.HasValue)
            xElement.Add(new XAttribute("utcCreationDateTime", vnydakxx.odpbrhth(container.lwqwbmel.Value)));
        if (container.lwqwbmem.HasValue)
            xElement.Add(new XAttribute("lastUpdatedUtcDateTime", vnydakxx.odpbrhth(container.lwqwbmem.Value)));
        if (container.lwqwbmen.HasValue)
            xElement.Add(new XAttribute("lastModifiedUtcDateTime", vnydakxx.odpbrhth(container.lwqwbmen.Value)));
        if (!string.IsNullOrWhiteSpace(container.lwqwbmej))
            xElement.Add(new XAttribute("appBundleIdentifier", container.lwqwbmej));
        if (container.lwqwbmek.HasValue)
            xElement.Add(new XAttribute("xmlFormatVersionNumber", (int)container.lwqwbmek));
        foreach (string value in container.lwqwbmeq)
        {
            vnydakxh capability = vnydakxh.mnxkmfip(value);
            XElement capabilityElement = new XElement("Capability");
            capabilityElement.Add(new XAttribute("capabilityName", capability.dlqnlbbe));
            if (capability.dlqnlbbg != null)
                capabilityElement.Add(new XAttribute("capabilityVersion", capability.dlqnlbbg));
            if (capability.dlqnlbbf != null)
                capabilityElement.Add(new XAttribute("processor", capability.dlqnlbbf));
            if (capability.dlqnlbbh != null)
                capabilityElement.Add(new XAttribute("environment", capability.dlqnlbbh));
            xElement.Add(capabilityElement);
        }
        if (container.lwqwbmeo != null)
        {
            vnydaktt module = container.lwqwbmeo;
            XElement moduleElement = new XElement("ModuleInfo");
            if (!string.IsNullOrWhiteSpace(module.bucmykai))
                moduleElement.Add(new XAttribute("moduleName", module.bucmykai));
            if (!string.IsNullOrWhiteSpace(module.bucmykal))
                moduleElement.Add(new XAttribute("moduleVersion", module.bucmykal));
            if (!string.IsNullOrWhiteSpace(module.bucmykak))
                moduleElement.Add(new XAttribute("moduleShortVersion", module.bucmykak));
            if (!string.IsNullOrWhiteSpace(module.bucmykaj))
                moduleElement.Add(new XAttribute("moduleBundleIdentifier", module.bucmykaj));
            if (!string.IsNullOrWhiteSpace(module.bucmykam))
                moduleElement.Add(new XAttribute("moduleManifestUuid", module.bucmykam));
            if (!vnydakxx.odpbrhsp<byte>(module.bucmykan))
                moduleElement.Add(new XElement("moduleManifestHash", Convert.ToBase64String(module.bucmykan)));
            xElement.Add(moduleElement);
        }
        if (container.lwqwbmep != null)
        {
            vnydakul operatingSystem = container.lwqwbmep;
            XElement operatingSystemElement = new XElement("OperatingSystemInfo");
            if (!string.IsNullOrWhiteSpace(operatingSystem.eqakwswb))
                operatingSystemElement.Add(new XAttribute("platformName", operatingSystem.eqakwswb));
            if (!string.IsNullOrWhiteSpace(operatingSystem.eqakwswc))
                operatingSystemElement.Add(new XAttribute("platformVersion", operatingSystem.eqakwswc));
            if (!string.IsNullOrWhiteSpace(operatingSystem.eqakwswd))
                operatingSystemElement.Add(new XAttribute("platformUpdateRelease", operatingSystem.eqakwswd));
            if (!string.IsNullOrWhiteSpace(operatingSystem.eqakwswf))
                operatingSystemElement.Add(new XAttribute("platformBuildVersion", operatingSystem.eqakwswf));
            if (!string.IsNullOrWhiteSpace(operatingSystem.eqakwswe))
                operatingSystemElement.Add(new XAttribute("platformKernelVersion", operatingSystem.eqakwswe));
            if (!string.IsNullOrWhiteSpace(operatingSystem.eqakwswg))
                operatingSystemElement.Add(new XElement("platformTrainId", operatingSystem.eqakwswg));
            xElement.Add(operatingSystemElement);
        }
        if (container.lwqwbmer.Count > 0)
        {
            XElement driverVersionMap = new XElement("driverVersionMap");
            xElement.Add(driverVersionMap);
            foreach (string driverVersion in container.lwqwbmer)
            {
                if (!string.IsNullOrWhiteSpace(driverVersion))
                    driverVersionMap.Add(new XElement("driverVersion", driverVersion));
            }
        }
        if (container.lwqwbmeu.Count > 0)
        {
            XElement targetMap = new XElement("targetMap");
            using (XmlWriter xmlWriter = targetMap.CreateWriter())
            {
                foreach (vnydakvf entry in container.lwqwbmeu)
                {
                    xmlWriter.WriteStartElement("entry");
                    xmlWriter.WriteAttributeString("type", entry.xkxkjitk);
                    if (!string.IsNullOrWhiteSpace(entry.vvfsqebe))
                        xmlWriter.WriteAttributeString("key", entry.vvfsqebe);
                    if (entry.vvfsqebh.HasValue)
                        xmlWriter.WriteAttributeString("lookupLevel", vnydakxx.odpbrhth(entry.vvfsqebh.Value));
                    WriteTargetEntry(entry, xmlWriter);
                    xmlWriter.WriteEndElement();
                }
            }
            XNamespace namespaceOfPrefix = ownerDocument.Root?.GetNamespaceOfPrefix("xsi");
            foreach (XElement entryElement in targetMap.Elements())
            {
                XAttribute xAttribute = entryElement.Attribute("type");
                List<XAttribute> list = entryElement.Attributes().ToList();
                list[0] = new XAttribute(namespaceOfPrefix + "type", xAttribute.Value);
                entryElement.ReplaceAttributes(list);
            }
            xElement.Add(targetMap);
        }
        if (container.lwqwbmes.Count > 0)
        {
            ICollection<vnydaksp> linkedEntries = container.lwqwbmes;
            XElement linkedMap = new XElement("linkedMap");
            foreach (vnydaksp linked in linkedEntries)
            {
                if (!string.IsNullOrWhiteSpace(linked.xkxkjitk))
                {
                    XElement linkEntry = new XElement("linkEntry");
                    if (!string.IsNullOrWhiteSpace(linked.vvfsqebe))
                        linkEntry.Add(new XAttribute("key", linked.vvfsqebe));
                    linkEntry.Add(new XAttribute("type", linked.xkxkjitk));
                    if (linked.vvfsqebh.HasValue)
                        linkEntry.Add(new XAttribute("lookupLevel", vnydakxx.odpbrhth(linked.vvfsqebh.Value)));
                    if (!string.IsNullOrWhiteSpace(linked.vvfsqebg))
                        linkEntry.Add(new XElement("url", linked.vvfsqebg));
                    if (!vnydakxx.odpbrhsp<byte>(linked.vvfsqebj))
                        linkEntry.Add(new XElement("publicKey", Convert.ToBase64String(linked.vvfsqebj)));
                    if (!vnydakxx.odpbrhsp<byte>(linked.vvfsqebi))
                        linkEntry.Add(new XElement("moduleManifestHash", Convert.ToBase64String(linked.vvfsqebi)));
                    linkedMap.Add(linkEntry);
                }
            }
            if (linkedMap.Elements().Count() > 0)
                xElement.Add(linkedMap);
        }
        if (container.lwqwbmet.Count > 0)
        {
            ICollection<vnydaksq> inlineEntries = container.lwqwbmet;
            XElement inlineDataMap = new XElement("inlineDataMap");
            foreach (vnydaksq inline in inlineEntries)
            {
                if (!string.IsNullOrWhiteSpace(inline.xkxkjitk))
                {
                    XElement inlineDataEntry = new XElement("inlineDataEntry");
                    if (!string.IsNullOrWhiteSpace(inline.vvfsqebe))
                        inlineDataEntry.Add(new XAttribute("key", inline.vvfsqebe));
                    inlineDataEntry.Add(new XAttribute("type", inline.xkxkjitk));
                    if (!string.IsNullOrEmpty(inline.qvnaohhl))
                        inlineDataEntry.Value = inline.qvnaohhl;
                    inlineDataMap.Add(inlineDataEntry);
                }
            }
            if (inlineDataMap.Elements().Count() > 0)
                xElement.Add(inlineDataMap);
        }
        return xElement;
    }

    private void WriteTargetEntry(vnydakvf entry, XmlWriter writer)
    {
        vnydaksy serializable = entry as vnydaksy;
        if (serializable == null)
            serializable = vnydakyk.rjkbegpe(entry);
        if (serializable != null)
            serializable.xyexwpnk(writer);
    }

    private void Load(string xml)
    {
        vnydakyj reader = new vnydakyj(new ContainerResolver(this));
        reader.tlekjixy(xml);
        containers = new List<vnydaksx>(reader.obvqytqf);
        document = reader.obvqytqe;
        if (encryptionMetadata == null)
            encryptionMetadata = reader.obvqytqc;
        encryptedData = reader.obvqytqd;
    }

    private int IndexOfContainer(vnydaksx wrapper)
    {
        if (wrapper == null)
            return -1;
        int num = containers.IndexOf(wrapper);
        if (num == -1 && wrapper.lwqwbmei != null)
        {
            for (int i = 0; i < containers.Count; i++)
            {
                if (containers[i].lwqwbmei == wrapper.lwqwbmei)
                    return i;
            }
        }
        return num;
    }

    private vnydaktq GetEncryptionMetadata()
    {
        if (encryptionMetadata == null)
            throw new InvalidOperationException("Must have an encryptionMetadata to work with encrypted container");
        return encryptionMetadata;
    }

    private byte[] GetEncryptedData()
    {
        if (!lwbwoknp)
            throw new InvalidOperationException("No encrypted data");
        return encryptedData;
    }

    private XDocument GetDocument()
    {
        if (document == null)
            throw new InvalidOperationException("No iPushClientInfo document");
        return document;
    }

    private sealed class EncodingStringWriter : StringWriter
    {
        private readonly Encoding encoding;

        public EncodingStringWriter(StringBuilder builder, Encoding encoding)
            : base(builder)
        {
            this.encoding = encoding;
        }

        public override Encoding Encoding => encoding;
    }

    private sealed class ContainerResolver : vnydakvh, vnydakyi, vnydakto, vnydaktn, vnydaktm
    {
        private vnydakye owner;

        public ContainerResolver(vnydakye loader)
        {
            if (loader == null)
                throw new ArgumentNullException("loader");
            owner = loader;
        }

        public vnydakvf wtnhlwsw(string key, string type)
        {
            return wtnhlwsw(key);
        }

        public override vnydakvf wtnhlwsz(string key)
        {
            vnydakrp args = new vnydakrp(key);
            owner.RaiseEntryRequested(args);
            return args.lpxlhbju;
        }

        public override vnydaktq wtnhlwta(string algorithm)
        {
            vnydakrq args = new vnydakrq(algorithm);
            owner.RaiseEncryptionRequested(args);
            return args.eenppcuy;
        }
    }
}
