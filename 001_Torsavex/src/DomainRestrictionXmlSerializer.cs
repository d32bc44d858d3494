/*
 * Maps a DomainRestriction to and from XML. Read scans a reader for the restriction's element and
 * copies its attributes into the restriction. Write emits Domain and Role as attributes of the
 * element the caller already has open, and skips any that are empty.
 */
using System.Xml;
using Torsavex.Licensing;

internal sealed class DomainRestrictionXmlSerializer : RestrictionSerializerBase, ILicenseSerializable {
	private readonly DomainRestriction restriction;
	public DomainRestrictionXmlSerializer(DomainRestriction domainRestriction) : base(domainRestriction) {
		restriction = domainRestriction;
	}

	public void Read(object context) {
		XmlReader reader = context as XmlReader;
		// A context that is not an XmlReader makes the cast yield null, so nothing is read.
		while (reader != null) {
			while (reader.Read()) {
				if (reader.NodeType != XmlNodeType.Element || reader.Name != StringLookup.Get("", 61671)) {
					continue;
				}
				for (int index = 0; index < reader.AttributeCount; index++) {
					reader.MoveToAttribute(index);
					// The base class sees each attribute first; only attributes it does not claim
					// are matched here.
					if (ReadLicenseAttributes(reader)) {
						continue;
					}
					string name = reader.Name;
					if (name == StringLookup.Get("", 58617)) {
						restriction.Domain = reader.Value;
					} else if (name == StringLookup.Get("", 59927)) {
						restriction.Role = reader.Value;
					} else if (name == StringLookup.Get("", 57512)) {
						restriction.Role = reader.Value;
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
			if (!ArrayCheck.IsNullOrEmpty(restriction.Domain)) {
				output.WriteAttributeString(StringLookup.Get("", 58617), restriction.Domain);
			}
			if (!ArrayCheck.IsNullOrEmpty(restriction.Role)) {
				output.WriteAttributeString(StringLookup.Get("", 59927), restriction.Role);
			}
			break;
		}
	}
}
