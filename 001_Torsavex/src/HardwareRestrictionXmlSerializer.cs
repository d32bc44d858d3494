/*
 * Maps a HardwareRestriction to and from XML child elements. Write emits the hardware key as text
 * and Data as Base64, each only when non-empty. Read walks every following element, passes the
 * restriction element's attributes to the base class and restores those two values.
 */
using System;
using System.Xml;
using Torsavex.Licensing;

internal sealed class HardwareRestrictionXmlSerializer : RestrictionSerializerBase, ILicenseSerializable {
	private readonly HardwareRestriction restriction;
	public HardwareRestrictionXmlSerializer(HardwareRestriction hardwareRestriction) : base(hardwareRestriction) {
		restriction = hardwareRestriction;
	}

	public void Read(object context) {
		XmlReader reader = context as XmlReader;
		while (reader != null) {
			// Reading runs to the end of the reader, so a later element with a matching name
			// overwrites an earlier value.
			while (reader.Read()) {
				if (reader.NodeType != XmlNodeType.Element) {
					continue;
				}
				if (reader.Name == StringLookup.Get("", 61671)) {
					for (int index = 0; index < reader.AttributeCount; index++) {
						reader.MoveToAttribute(index);
						ReadLicenseAttributes(reader);
					}
					continue;
				}
				if (reader.Name == StringLookup.Get("", 59818)) {
					restriction.HardwareKey = ReadTextContent(reader);
				} else if (reader.Name == StringLookup.Get("", 58585)) {
					string data = ReadTextContent(reader);
					// An empty element leaves Data unchanged; non-empty text must be valid Base64,
					// or Convert.FromBase64String throws a FormatException.
					if (!ArrayCheck.IsNullOrEmpty(data)) {
						restriction.Data = Convert.FromBase64String(data);
					}
				}
			}
			break;
		}
	}

	public void Write(object context) {
		XmlWriter writer = context as XmlWriter;
		while (writer != null) {
			XmlWriter output = writer;
			if (!ArrayCheck.IsNullOrEmpty(restriction.HardwareKey)) {
				output.WriteElementString(StringLookup.Get("", 59818), restriction.HardwareKey);
			}
			if (restriction.Data != null && restriction.Data.Length != 0) {
				output.WriteElementString(StringLookup.Get("", 58585), Convert.ToBase64String(restriction.Data));
			}
			break;
		}
	}
}
