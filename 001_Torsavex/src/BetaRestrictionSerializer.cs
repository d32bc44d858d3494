/*
 * Reads and writes a BetaRestriction's fields as XML, leaving shared restriction attributes to the
 * base ReadRestrictionAttribute. Read scans every element to the end of the reader. On one named
 * element, each attribute the base class does not claim can fill BuildType, and another element's
 * text becomes RecentChanges.
 */
using System.Xml;
using Torsavex.Licensing;

internal sealed class BetaRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
{
	private readonly BetaRestriction restriction;

	public BetaRestrictionSerializer(BetaRestriction restriction)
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
			if (xmlReader.Name == iiykpqeg.cpuhcaaz("", 61551))
			{
				int i = 0;
				while (i < xmlReader.AttributeCount)
				{
					xmlReader.MoveToAttribute(i);
					if (!ReadRestrictionAttribute(xmlReader))
					{
						if (xmlReader.Name == iiykpqeg.cpuhcaaz("", 62410))
						{
							restriction.BuildType = xmlReader.Value;
						}
					}
					i++;
				}
			}
			else if (xmlReader.Name == iiykpqeg.cpuhcaaz("", 59967))
			{
				restriction.RecentChanges = ReadElementText(xmlReader);
			}
		}
	}

	public void Write(object target)
	{
		XmlWriter xmlWriter = target as XmlWriter;
		while (xmlWriter != null)
		{
			// The attribute is written before the element because XmlWriter only accepts
			// attributes while the start tag is still open.
			if (!efcrdmct.uqpgoenj(restriction.BuildType))
			{
				xmlWriter.WriteAttributeString(iiykpqeg.cpuhcaaz("", 59236), restriction.BuildType);
			}
			if (!efcrdmct.uqpgoenj(restriction.RecentChanges))
			{
				xmlWriter.WriteElementString(iiykpqeg.cpuhcaaz("", 63330), restriction.RecentChanges);
			}
			break;
		}
	}
}
