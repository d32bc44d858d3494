/*
 * Reads and writes a usage restriction as XML, following the same pattern as the trial serializer.
 * Read scans the whole reader, taking the common and usage attributes from the restriction element
 * and the process list from a child element's text. Write adds the usage and virtual-environment
 * attributes and then the process-list element, skipping any value that is unset.
 */
using System.Xml;

namespace Torsavex.Licensing
{
	internal sealed class UsageRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
	{
		private readonly UsageRestriction usageRestriction;

		public UsageRestrictionSerializer(UsageRestriction usageRestriction)
			: base(usageRestriction)
		{
			this.usageRestriction = usageRestriction;
		}

		public void Read(object source)
		{
			XmlReader xmlReader = source as XmlReader;
			if (xmlReader == null)
			{
				return;
			}
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				if (xmlReader.Name == efcrdmng.cwdobbgf("\u000e;;5$", 60385))
				{
					for (int i = 0; i < xmlReader.AttributeCount; i++)
					{
						xmlReader.MoveToAttribute(i);
						if (ReadRestrictionAttribute(xmlReader))
						{
							continue;
						}
						string name = xmlReader.Name;
						// This name and the next both set CanRunInVirtualEnvironment, so when both
						// appear the one read last wins.
						if (name == efcrdmng.cwdobbgf("\u001c750+ ~h`6", 63534))
						{
							// XmlConvert.ToBoolean accepts "true", "false", "1" and "0" and throws
							// on anything else.
							usageRestriction.CanRunInVirtualEnvironment = XmlConvert.ToBoolean(xmlReader.Value);
						}
						else if (name == efcrdmng.cwdobbgf("?\",5'<24<%=k~o\u007fzpqz", 62461))
						{
							usageRestriction.CanRunInVirtualEnvironment = XmlConvert.ToBoolean(xmlReader.Value);
						}
						else if (name == efcrdmng.cwdobbgf("%%*22%co|it?;?bbc_", 60085))
						{
							usageRestriction.Usage = xmlReader.Value;
						}
					}
				}
				else if (xmlReader.Name == efcrdmng.cwdobbgf("", 61904))
				{
					usageRestriction.ProcessList = ReadElementText(xmlReader);
				}
			}
		}

		public void Write(object target)
		{
			XmlWriter xmlWriter = target as XmlWriter;
			if (xmlWriter != null)
			{
				if (!efcrdmct.uqpgoenj(usageRestriction.Usage))
				{
					xmlWriter.WriteAttributeString(efcrdmng.cwdobbgf("7/95?<0/", 59869), usageRestriction.Usage);
				}
				if (usageRestriction.CanRunInVirtualEnvironment.HasValue)
				{
					// XmlConvert writes the lowercase "true" or "false", which ToBoolean accepts
					// when the value is read back.
					xmlWriter.WriteAttributeString(efcrdmng.cwdobbgf("67. /&17", 58254), XmlConvert.ToString(usageRestriction.CanRunInVirtualEnvironment.Value));
				}
				if (!efcrdmct.uqpgoenj(usageRestriction.ProcessList))
				{
					// The process list is written as a child element after all attributes, because
					// attributes cannot follow element content.
					xmlWriter.WriteElementString(efcrdmng.cwdobbgf("7<=-2.+<5#", 61545), usageRestriction.ProcessList);
				}
			}
		}
	}
}
