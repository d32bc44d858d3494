/*
 * Reads and writes XML for three owner types, and holds the data of a license. Each proxy takes
 * its owner in the constructor and also passes it to the shared base. Its ReadXml walks an
 * XmlReader and copies values onto the owner, and its WriteXml writes the owner's values back; if
 * the argument is not an XmlReader or XmlWriter, both methods return without doing anything. The
 * first proxy keeps the raw markup inside a container element as one string, the second maps
 * attributes of HardwareID elements, and the third stores two EDID blocks. LicenseData is a
 * property bag whose collections are created once and edited in place.
 */
namespace HardwareID
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;
    using HardwareID.Core;

    /// <summary>
    /// Generic helper class that allows the implementation of custom <see cref="IXmlSerializable"/> interfaces in a separate class
    /// </summary>
    internal sealed class XmlSerializableProxy : XmlSerializableProxyBase, IXmlSerializable
    {
        /// <summary>
        /// The same owner instance is also handed to the base constructor, so the base and this
        /// proxy work on one shared object.
        /// </summary>
        private readonly XmlSerializableOwner _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlSerializableProxy"/> class.
        /// </summary>
        /// <param name="owner">Owner of the instance</param>
        public XmlSerializableProxy(XmlSerializableOwner owner)
            : base(owner)
        {
            this._owner = owner;
        }

        /// <summary>
        /// Copies everything between the XmlSerializableElements start and end tags into the
        /// owner's InnerXml. For example, reading &lt;XmlSerializableElements
        /// a="1"&gt;&lt;X&gt;1&lt;/X&gt;tail&lt;/XmlSerializableElements&gt; gives
        /// "&lt;X&gt;1&lt;/X&gt;tail", and attribute a goes to ReadAttribute.
        /// </summary>
        public void ReadXml(object _r)
        {
            // True only while the reader is inside the container element; it gates which nodes are
            // captured.
            bool flag = false;
            XmlNodeType nodeType;

            XmlReader reader = _r as XmlReader;
            if (reader == null)
            {
                return;
            }

            // All captured fragments are collected in this one buffer, in document order.
            StringBuilder builder = new StringBuilder();
            while (reader.Read())
            {
                nodeType = reader.NodeType;

                if (nodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "XmlSerializableElements")
                    {
                        flag = true;

                        // Each attribute of the container is handed to the base ReadAttribute
                        // while the reader is positioned on that attribute.
                        for (int i = 0; i < reader.AttributeCount; i++)
                        {
                            reader.MoveToAttribute(i);
                            this.ReadAttribute(reader);
                        }

                        // The reader returns to the element, so the next Read goes on to the
                        // container's children and not past its attributes.
                        reader.MoveToElement();
                        continue;
                    }

                    // Elements outside the container are skipped, but the loop still reads into
                    // them, and their text is not captured because the flag is false.
                    if (!flag)
                    {
                        continue;
                    }

                    // A new writer is created for each child element and appends to the shared
                    // builder. OmitXmlDeclaration keeps an XML declaration from appearing between
                    // fragments.
                    using (StringWriter sw = new StringWriter(builder))
                    using (XmlWriter writer = XmlWriter.Create(sw, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    using (XmlReader subtree = reader.ReadSubtree())
                    {
                        // The whole subtree is copied, so elements nested inside it are never seen
                        // by this loop. Once the subtree reader is disposed, the main reader is on
                        // the child's end tag, so the next Read moves on to the following sibling.
                        writer.WriteNode(subtree, true);
                    }

                    continue;
                }

                if (nodeType == XmlNodeType.EndElement)
                {
                    if (reader.Name == "XmlSerializableElements")
                    {
                        flag = false;
                    }

                    continue;
                }

                // Text and any other non-whitespace node directly inside the container adds its
                // Value. Whitespace-only nodes are dropped.
                if (flag && reader.NodeType != XmlNodeType.Whitespace)
                {
                    builder.Append(reader.Value);
                }
            }

            // Assigned even when no container was found, so any earlier InnerXml is replaced with
            // an empty string.
            _owner.InnerXml = builder.ToString();
        }

        public void WriteXml(object _o)
        {
            XmlWriter writer = _o as XmlWriter;
            if (writer == null)
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(_owner.InnerXml))
            {
                // WriteRaw writes the stored markup without escaping it. A null, empty or
                // whitespace-only value writes nothing.
                writer.WriteRaw(_owner.InnerXml);
            }
        }
    }

    /// <summary>
    /// Wrapper class for XML serialization/deserialization
    /// </summary>
    internal sealed class XmlAdvSerializableProxy : XmlSerializableProxyBase, IXmlSerializable
    {
        private readonly XmlAdvSerializableOwner _owner;

        public XmlAdvSerializableProxy(XmlAdvSerializableOwner owner)
            : base(owner)
        {
            this._owner = owner;
        }

        /// <summary>
        /// Every HardwareID element in the stream is handled, so an attribute that appears on a
        /// later element overwrites the value set from an earlier one.
        /// </summary>
        public void ReadXml(object _r)
        {
            XmlReader reader = _r as XmlReader;
            if (reader == null)
            {
                return;
            }

            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element ||
                    reader.Name != "HardwareID")
                {
                    continue;
                }

                for (int i = 0; i < reader.AttributeCount; i++)
                {
                    reader.MoveToAttribute(i);
                    // When the base ReadAttribute returns true, the attribute is treated as
                    // handled and the name switch below is skipped.
                    if (this.ReadAttribute(reader))
                    {
                        continue;
                    }

                    string name = reader.Name;
                    switch (name)
                    {
                        case "DisableEdidChecksumCheck":
                            _owner.DisableEdidChecksumCheck = reader.Value;
                            break;

                        // The HexByte02 attribute is stored in the same property as CheckEdidOnly,
                        // so whichever of the two appears last on the element wins.
                        case "HexByte02":
                            _owner.CheckEdidOnly = reader.Value;
                            break;

                        case "CheckEdidOnly":
                            _owner.CheckEdidOnly = reader.Value;
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes attributes only, so the writer must be positioned on an open start tag with no
        /// content written yet; otherwise XmlWriter rejects the call. Blank values are left out,
        /// and reading them back then leaves the owner's properties unchanged.
        /// </summary>
        public void WriteXml(object _o)
        {
            XmlWriter writer = _o as XmlWriter;
            if (writer == null)
            {
                return;
            }

            if (!StringUtil.IsNullOrWhiteSpace(_owner.DisableEdidChecksumCheck))
            {
                writer.WriteAttributeString("DisableEdidChecksumCheck", _owner.DisableEdidChecksumCheck);
            }

            if (!StringUtil.IsNullOrWhiteSpace(_owner.CheckEdidOnly))
            {
                writer.WriteAttributeString("CheckEdidOnly", _owner.CheckEdidOnly);
            }
        }
    }

    /// <summary>
    /// Wrapper class for XML serialization/deserialization
    /// </summary>
    internal sealed class XmlDatSerializableProxy : XmlSerializableProxyBase, IXmlSerializable
    {
        private readonly XmlDatSerializableOwner _owner;

        public XmlDatSerializableProxy(XmlDatSerializableOwner owner)
            : base(owner)
        {
            this._owner = owner;
        }

        /// <summary>
        /// Attributes of HardwareID go to the base ReadAttribute, and EdidBlock0 and EdidBlock1
        /// elements are read as text. Any other element is ignored, and a repeated block element
        /// overwrites the earlier one.
        /// </summary>
        public void ReadXml(object _r)
        {
            XmlReader reader = _r as XmlReader;
            if (reader == null)
            {
                return;
            }

            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                switch (reader.Name)
                {
                    case "HardwareID":
                        for (int i = 0; i < reader.AttributeCount; i++)
                        {
                            reader.MoveToAttribute(i);
                            this.ReadAttribute(reader);
                        }

                        break;

                    case "EdidBlock0":
                        _owner.EdidBlock0 = ReadElementString(reader);
                        break;

                    case "EdidBlock1":
                        // The text is Base64, which WriteXml produces. Input that is not valid
                        // Base64 makes Convert.FromBase64String throw a FormatException. Blank
                        // text leaves EdidBlock1 as it was.
                        string blk1 = ReadElementString(reader);
                        if (!StringUtil.IsNullOrWhiteSpace(blk1))
                        {
                            _owner.EdidBlock1 = Convert.FromBase64String(blk1);
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        public void WriteXml(object _o)
        {
            XmlWriter writer = _o as XmlWriter;
            if (writer == null)
            {
                return;
            }

            if (!StringUtil.IsNullOrWhiteSpace(_owner.EdidBlock0))
            {
                writer.WriteElementString("EdidBlock0", _owner.EdidBlock0);
            }

            // A null or zero-length array writes no element, so it round-trips as "unchanged" and
            // not as an empty array.
            if (_owner.EdidBlock1 != null &&
                _owner.EdidBlock1.Length > 0)
            {
                writer.WriteElementString("EdidBlock1", Convert.ToBase64String(_owner.EdidBlock1));
            }
        }
    }

    /// <summary>
    /// Holds the data of a license
    /// </summary>
    internal sealed class LicenseData : ILicenseData
    {
        private string _id;

        private DateTime? _activationDate;

        private DateTime? _releaseDate;

        private DateTime? _expirationDate;

        private string _customer;

        private int? _maximumUsers;

        private string _licenseKey;

        private Mode _type;

        private License _licensing;

        private ICollection<string> _notIgnoreSignatureDisabled;

        private ICollection<string> _enumeratePciBusDevices;

        private ICollection<FeatureOverride> _featureOverrides;

        private ICollection<FeatureFlag> _featureFlags;

        private XmlTags _xmlTags;

        /// <summary>
        /// Set in UTC when the instance is constructed, before either constructor body runs.
        /// </summary>
        private DateTime _createdUtc = DateTime.UtcNow;

        /// <summary>
        /// Starts with an empty license key. The internal constructor stores the key it is given,
        /// which may be null.
        /// </summary>
        public LicenseData()
        {
            this._licenseKey = string.Empty;
            this.Init();
        }

        internal LicenseData(string _licenseKey)
        {
            this._licenseKey = _licenseKey;
            this.Init();
        }

        /// <summary>
        /// Both constructors call this method, so the Id and all collections are non-null from the
        /// start. Customer, the dates, MaximumUsers and Licensing stay null, and Type keeps its
        /// enum default, until they are set.
        /// </summary>
        private void Init()
        {
            this._id = string.Empty;
            this._enumeratePciBusDevices = new List<string>();
            this._notIgnoreSignatureDisabled = new List<string>();
            this._featureFlags = new List<FeatureFlag>();
            this._featureOverrides = new List<FeatureOverride>();
            // The tag holder gets a reference back to this instance and is later exposed as
            // FeatureFlagsContainers.
            this._xmlTags = new XmlTags(this);
        }

        ~LicenseData()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// The finalizer is the only caller shown; it clears the license key whatever the flag is.
        /// </summary>
        private void Dispose(bool _disposing)
        {
            this._licenseKey = null;
        }

        public string LicenseKey
        {
            get
            {
                return this._licenseKey;
            }
        }

        public string Id
        {
            get
            {
                return this._id;
            }

            set
            {
                this._id = value;
            }
        }

        public string Customer
        {
            get
            {
                return this._customer;
            }

            set
            {
                this._customer = value;
            }
        }

        public int? MaximumUsers
        {
            get
            {
                return this._maximumUsers;
            }

            set
            {
                this._maximumUsers = value;
            }
        }

        public DateTime? ActivationDate
        {
            get
            {
                return this._activationDate;
            }

            set
            {
                this._activationDate = value;
            }
        }

        public DateTime? ReleaseDate
        {
            get
            {
                return this._releaseDate;
            }

            set
            {
                this._releaseDate = value;
            }
        }

        public DateTime? ExpirationDate
        {
            get
            {
                return this._expirationDate;
            }

            set
            {
                this._expirationDate = value;
            }
        }

        public Mode Type
        {
            get
            {
                return this._type;
            }

            set
            {
                this._type = value;
            }
        }

        public License Licensing
        {
            get
            {
                return this._licensing;
            }

            set
            {
                this._licensing = value;
            }
        }

        /// <summary>
        /// The collection properties below have no setters. Callers change the lists in place
        /// through the returned reference, and those changes are seen by everyone holding this
        /// instance.
        /// </summary>
        public ICollection<string> NotIgnoreSignatureDisabled
        {
            get
            {
                return this._notIgnoreSignatureDisabled;
            }
        }

        public ICollection<string> EnumeratePCIBusDevices
        {
            get
            {
                return this._enumeratePciBusDevices;
            }
        }

        public ICollection<FeatureOverride> FeatureOverrides
        {
            get
            {
                return this._featureOverrides;
            }
        }

        public ICollection<FeatureFlag> FeatureFlags
        {
            get
            {
                return this._featureFlags;
            }
        }

        /// <summary>
        /// Returns the XmlTags object built in Init, typed as a collection of
        /// FeatureFlagsContainer. There is no separate list field for it.
        /// </summary>
        public ICollection<FeatureFlagsContainer> FeatureFlagsContainers
        {
            get
            {
                return this._xmlTags;
            }
        }
    }
}
