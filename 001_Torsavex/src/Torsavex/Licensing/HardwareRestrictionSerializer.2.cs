/*
 * Reads and writes a HardwareRestriction as XML. Attributes on the HardwareRestriction element go
 * to the base class through ReadRestrictionAttribute, a HardwareKey element supplies the key text,
 * and a Data element carries the byte payload as Base64. Write emits these two child elements in
 * that order and omits Data when it is null or empty.
 */
using System;
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class HardwareRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
    {
        private readonly HardwareRestriction restriction;
        public HardwareRestrictionSerializer(HardwareRestriction restriction) : base(restriction)
        {
            this.restriction = restriction;
        }
        public void Read(Object source)
        {
            XmlReader reader = source as XmlReader;
            if (reader is null) return;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "HardwareRestriction")
                    {
                        for (Int32 i = 0x00; i < reader.AttributeCount; ++i)
                        {
                            reader.MoveToAttribute(i);
                            // Only base attributes are recognised here, and every other attribute
                            // is ignored.
                            if (ReadRestrictionAttribute(reader)) continue;
                        }
                    }
                    else if (reader.Name == "HardwareKey")
                    {
                        this.restriction.HardwareKey = ReadElementText(reader);
                    }
                    else if (reader.Name == "Data")
                    {
                        String data = ReadElementText(reader);
                        // Convert.FromBase64String throws FormatException for text that is not
                        // valid Base64, which ends the read with an exception.
                        if (!efcrdmct.uqpgoenj(data))
                            this.restriction.Data = Convert.FromBase64String(data);
                    }
                }
            }
        }
        public void Write(Object target)
        {
            XmlWriter writer = target as XmlWriter;
            if (writer is null) return;
            if (!efcrdmct.uqpgoenj(this.restriction.HardwareKey))
            {
                writer.WriteElementString("HardwareKey", this.restriction.HardwareKey);
            }
            // Null and zero-length arrays both produce no Data element, so reading the output back
            // leaves Data at whatever value it already had.
            if (this.restriction.Data is not null && this.restriction.Data.Length != 0x00)
            {
                writer.WriteElementString("Data", Convert.ToBase64String(this.restriction.Data));
            }
        }
    }
}
