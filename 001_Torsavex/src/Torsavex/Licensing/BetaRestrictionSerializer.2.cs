/*
 * Reads and writes the beta-specific parts of a restriction as XML. Read scans the whole reader,
 * taking buildType from the BetaRestriction element's attributes and text from any recentChanges
 * element. Write emits a buildType attribute and then a recentChanges element. Attributes that the
 * base class's ReadRestrictionAttribute accepts are handled there first.
 */
using System;
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class BetaRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
    {
        private readonly BetaRestriction restriction;
        public BetaRestrictionSerializer(BetaRestriction restriction) : base(restriction)
        {
            this.restriction = restriction;
        }
        public void Read(Object source)
        {
            XmlReader reader = source as XmlReader;
            // A source that is not an XmlReader is ignored, leaving the restriction unchanged.
            if (reader is null) return;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "BetaRestriction")
                    {
                        for (Int32 i = 0x00; i < reader.AttributeCount; ++i)
                        {
                            reader.MoveToAttribute(i);
                            // Base attributes take precedence, and any other name except buildType
                            // is skipped.
                            if (ReadRestrictionAttribute(reader)) continue;
                            if (reader.Name != "buildType") { }
                            else this.restriction.BuildType = reader.Value;
                        }
                    }
                    else if (reader.Name == "recentChanges")
                    {
                        this.restriction.RecentChanges = ReadElementText(reader);
                    }
                }
            }
        }
        public void Write(Object target)
        {
            XmlWriter writer = target as XmlWriter;
            if (writer is null) return;
            // The attribute must be written before the element, since XmlWriter rejects attributes
            // once child content has been written.
            if (!efcrdmct.uqpgoenj(this.restriction.BuildType))
            {
                writer.WriteAttributeString("buildType", this.restriction.BuildType);
            }
            if (!efcrdmct.uqpgoenj(this.restriction.RecentChanges))
            {
                writer.WriteElementString("recentChanges", this.restriction.RecentChanges);
            }
        }
    }
}
