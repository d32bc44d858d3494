/*
 * Three adapters read and write Torsavex.Licensing restrictions as XML, and a provider hands out a
 * new XmlLicenseBuilder on each request. Each adapter keeps the restriction passed to it and
 * writes parsed values straight into that instance. Read and Write take an object and do nothing
 * unless it is an XmlReader or XmlWriter. Read walks every remaining node to the end of the
 * reader. It takes attributes from the restriction's own element and text from named child
 * elements. Write emits attributes before child elements, so the element those attributes belong
 * on must be open in the writer when Write is called.
 */
using System;
using System.Security.Cryptography;
using System.Xml;
using Torsavex.Licensing;

namespace Torsavex.Licensing_Nuget
{
    internal sealed class BetaRestriction : Restriction, ILicenseSerializable
    {
        /// <summary>
        /// The same instance that is handed to the base constructor; Read changes it in place.
        /// </summary>
        private readonly global::Torsavex.Licensing.BetaRestriction _restriction;

        public BetaRestriction(global::Torsavex.Licensing.BetaRestriction restriction)
            : base(restriction)
        {
            _restriction = restriction;
        }

        public void Read(object reader)
        {
            var xmlReader = reader as XmlReader;
            if (xmlReader == null) return;

            // Reading continues until the reader is exhausted, so any later Beta or RecentChanges
            // element in the same reader also updates this restriction.
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                if (xmlReader.Name == "Beta")
                {
                    for (var i = 0; i < xmlReader.AttributeCount; ++i )
                    {
                        xmlReader.MoveToAttribute(i);
                        // Attributes for which _IfEmpty returns true are skipped, and attributes
                        // other than buildType are ignored.
                        if (_IfEmpty(xmlReader)) { continue; }

                        if (xmlReader.Name == "buildType")
                        {
                            _restriction.BuildType = xmlReader.Value;
                        }
                    }
                }
                else if (xmlReader.Name == "RecentChanges")
                {
                    // RecentChanges is taken from the element's content rather than from an
                    // attribute.
                    _restriction.RecentChanges = _ReadContent(xmlReader);
                }
            }
        }

        public void Write(object writer)
        {
            var xmlWriter = writer as XmlWriter;
            if (xmlWriter == null) return;

            // Null or empty values are not written. Because Read leaves a property unchanged when
            // its attribute or element is absent, such values stay unset after a round trip.
            if (!string.IsNullOrEmpty(_restriction.BuildType))
            {
                xmlWriter.WriteAttributeString("buildType", _restriction.BuildType);
            }
            // The order matters: once a child element has been written, the open element can no
            // longer take attributes.
            if (!string.IsNullOrEmpty(_restriction.RecentChanges))
            {
                xmlWriter.WriteElementString("RecentChanges", _restriction.RecentChanges);
            }
        }
    }

    internal sealed class DomainRestriction : Restriction, ILicenseSerializable
    {
        private readonly global::Torsavex.Licensing.DomainRestriction _restriction;

        public DomainRestriction(global::Torsavex.Licensing.DomainRestriction restriction)
            : base(restriction)
        {
            _restriction = restriction;
        }

        public void Read(object reader)
        {
            var xmlReader = reader as XmlReader;
            if (xmlReader == null) return;

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                if (xmlReader.Name == "Domain")
                {
                    for (var i = 0; i < xmlReader.AttributeCount; ++i)
                    {
                        xmlReader.MoveToAttribute(i);
                        if (_IfEmpty(xmlReader)) { continue; }

                        // Both "role" and "Role" set Role, but Write emits only the lowercase
                        // form; attributes with other names are ignored.
                        switch (xmlReader.Name)
                        {
                            case "domain":
                                _restriction.Domain = xmlReader.Value;
                                break;
                            case "role":
                                _restriction.Role = xmlReader.Value;
                                break;
                            case "Role":
                                _restriction.Role = xmlReader.Value;
                                break;
                        }
                    }  
                }
            }
        }

        public void Write(object writer)
        {
            var xmlWriter = writer as XmlWriter;
            if (xmlWriter == null) return;

            if (!string.IsNullOrEmpty(_restriction.Domain))
            {
                xmlWriter.WriteAttributeString("domain", _restriction.Domain);
            }
            if (!string.IsNullOrEmpty(_restriction.Role))
            {
                xmlWriter.WriteAttributeString("role", _restriction.Role);
            }
        }
    }

    internal sealed class HardwareRestriction : Restriction, ILicenseSerializable
    {
        private readonly global::Torsavex.Licensing.HardwareRestriction _restriction;

        public HardwareRestriction(global::Torsavex.Licensing.HardwareRestriction restriction)
            : base(restriction)
        {
            _restriction = restriction;
        }

        public void Read(object reader)
        {
            var xmlReader = reader as XmlReader;
            if (xmlReader == null) return;

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                if (xmlReader.Name == "Hardware")
                {
                    for (var i = 0; i < xmlReader.AttributeCount; ++i)
                    {
                        xmlReader.MoveToAttribute(i);
                        _IfEmpty(xmlReader);
                    }
                }
                else if (xmlReader.Name == "HardwareKey")
                {
                    _restriction.HardwareKey = _ReadContent(xmlReader);
                }
                else if (xmlReader.Name == "CustomData")
                {
                    // CustomData holds base64 text. Empty content leaves Data unchanged, and text
                    // that is not valid base64 makes Convert.FromBase64String throw a
                    // FormatException out of Read.
                    var base64 = _ReadContent(xmlReader);
                    if (!string.IsNullOrEmpty(base64))
                    {
                        _restriction.Data = Convert.FromBase64String(base64);
                    }
                }
            }
        }

        public void Write(object writer)
        {
            var xmlWriter = writer as XmlWriter;
            if (xmlWriter == null) return;

            if (!string.IsNullOrEmpty(_restriction.HardwareKey))
            {
                xmlWriter.WriteElementString("HardwareKey", _restriction.HardwareKey);
            }
            // Data is written only when it is non-empty, which matches Read ignoring empty
            // content. For example, the bytes {1, 2, 3} are written as "AQID".
            if (_restriction.Data != null && _restriction.Data.Length > 0)
            {
                xmlWriter.WriteElementString("CustomData", Convert.ToBase64String(_restriction.Data));
            }
        }
    }

    /// <summary>
    /// Each call returns a new builder, so builder state is never shared between callers.
    /// </summary>
    internal sealed class XmlLicenseBuilderProvider : ILicenseBuilderProvider<global::Torsavex.Licensing.XmlLicense>, ILicenseBuilderProvider
    {
        public ILicenseBuilder GetLicenseBuilder()
        {
            return new XmlLicenseBuilder();
        }
    }
}
