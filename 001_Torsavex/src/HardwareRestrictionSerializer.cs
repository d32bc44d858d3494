/*
 * Reads and writes a HardwareRestriction's HardwareKey and Data as XML child elements, with Data
 * carried as base64 text. Read walks every element to the end of the reader. It passes each
 * attribute of one named element to the base occskxrq and takes element text through occskxrr.
 */
using System;
using System.Xml;
using Torsavex.Licensing;

internal sealed class HardwareRestrictionSerializer : iiykppuy, ILicenseSerializable
{
	private readonly HardwareRestriction restriction;

	public HardwareRestrictionSerializer(HardwareRestriction restriction)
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
			if (xmlReader.Name == iiykpqeg.cpuhcaaz("", 60351))
			{
				for (int i = 0; i < xmlReader.AttributeCount; i++)
				{
					xmlReader.MoveToAttribute(i);
					occskxrq(xmlReader);
				}
			}
			else if (xmlReader.Name == iiykpqeg.cpuhcaaz("", 58477))
			{
				restriction.HardwareKey = occskxrr(xmlReader);
			}
			else if (xmlReader.Name == iiykpqeg.cpuhcaaz("", 57819))
			{
				string text = occskxrr(xmlReader);
				if (!iiykppup.jpftyrob(text))
				{
					// Text that is not valid base64 makes Convert.FromBase64String throw a
					// FormatException out of Read.
					restriction.Data = Convert.FromBase64String(text);
				}
			}
		}
	}

	public void Write(object target)
	{
		XmlWriter xmlWriter = target as XmlWriter;
		while (xmlWriter != null)
		{
			if (!iiykppup.jpftyrob(restriction.HardwareKey))
			{
				xmlWriter.WriteElementString(iiykpqeg.cpuhcaaz("", 62384), restriction.HardwareKey);
			}
			// Null and empty Data are both skipped, so reading the output back leaves Data
			// unassigned rather than set to an empty array.
			if (restriction.Data != null && restriction.Data.Length != 0)
			{
				xmlWriter.WriteElementString(iiykpqeg.cpuhcaaz("", 61389), Convert.ToBase64String(restriction.Data));
			}
			break;
		}
	}
}
