/*
 * Reads and writes the domain and role settings of a DomainRestriction as XML attributes. Read
 * walks every element of the reader but acts only on elements named DomainRestriction. It offers
 * each attribute to the base class's ReadRestrictionAttribute first and maps the rest onto the
 * restriction. Write adds domain and role attributes to whatever element the caller has open.
 */
using System;
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class DomainRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
    {
        private readonly DomainRestriction restriction;
        public DomainRestrictionSerializer(DomainRestriction restriction) : base(restriction)
        {
            this.restriction = restriction;
        }
        public void Read(Object source)
        {
            XmlReader reader = source as XmlReader;
            // Anything other than an XmlReader leaves the restriction untouched.
            if (reader is null) return;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name != "DomainRestriction") { }
                    else
                    {
                        // Attributes are visited by index, and unrecognised names fall through
                        // every branch and are ignored.
                        for (Int32 i = 0x00; i < reader.AttributeCount; ++i)
                        {
                            reader.MoveToAttribute(i);
                            if (ReadRestrictionAttribute(reader)) continue;
                            String name = reader.Name;
                            if (name == "domain")
                                this.restriction.Domain = reader.Value;
                            else if (name == "namespace")
                                this.restriction.Role = reader.Value;
                            else if (name == "role")
                                this.restriction.Role = reader.Value;
                        }
                    }
                }
            }
        }
        public void Write(Object target)
        {
            XmlWriter writer = target as XmlWriter;
            if (writer is null) return;
            // Each attribute is written only when efcrdmct.uqpgoenj returns false for its value.
            // Both attributes must come before any child content the caller writes afterwards.
            if (!efcrdmct.uqpgoenj(this.restriction.Domain))
            {
                writer.WriteAttributeString("domain", this.restriction.Domain);
            }
            if (!efcrdmct.uqpgoenj(this.restriction.Role))
            {
                writer.WriteAttributeString("role", this.restriction.Role);
            }
        }
    }
}
