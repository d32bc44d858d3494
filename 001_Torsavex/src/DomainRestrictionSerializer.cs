/*
 * Reads and writes a DomainRestriction's Domain and Role as XML attributes, letting the base
 * ReadRestrictionAttribute try each attribute first. A source that is not an XmlReader, or a
 * target that is not an XmlWriter, is ignored without error.
 */
using System.Xml;
using Torsavex.Licensing;

internal sealed class DomainRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
{
	private readonly DomainRestriction restriction;

	public DomainRestrictionSerializer(DomainRestriction restriction)
		: base(restriction)
	{
		this.restriction = restriction;
	}

	public void Read(object source)
	{
		XmlReader xmlReader = source as XmlReader;
		while (xmlReader != null && xmlReader.Read())
		{
			if (xmlReader.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			if (xmlReader.Name == iiykpqeg.cpuhcaaz("", 62549))
			{
				int i = 0;
				while (i < xmlReader.AttributeCount)
				{
					xmlReader.MoveToAttribute(i);
					if (!ReadRestrictionAttribute(xmlReader))
					{
						string name = xmlReader.Name;
						// One attribute name sets Domain, and either of two other names sets Role,
						// so when both Role names appear the later attribute wins.
						if (!(name == iiykpqeg.cpuhcaaz("", 62564)))
						{
							if (!(name == iiykpqeg.cpuhcaaz("", 59243)))
							{
								if (name == iiykpqeg.cpuhcaaz("", 60501))
								{
									restriction.Role = xmlReader.Value;
								}
							}
							else
							{
								restriction.Role = xmlReader.Value;
							}
						}
						else
						{
							restriction.Domain = xmlReader.Value;
						}
					}
					i++;
				}
			}
		}
	}

	public void Write(object target)
	{
		XmlWriter xmlWriter = target as XmlWriter;
		// The loop runs at most once and acts as a null guard. The writer must already have an
		// open start tag to take these attributes.
		while (xmlWriter != null)
		{
			if (!efcrdmct.uqpgoenj(restriction.Domain))
			{
				xmlWriter.WriteAttributeString(iiykpqeg.cpuhcaaz("", 60811), restriction.Domain);
			}
			if (!efcrdmct.uqpgoenj(restriction.Role))
			{
				xmlWriter.WriteAttributeString(iiykpqeg.cpuhcaaz("", 60947), restriction.Role);
			}
			break;
		}
	}
}
