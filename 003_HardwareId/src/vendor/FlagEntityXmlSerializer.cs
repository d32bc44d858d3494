/*
 * Maps one qqdebwci entity to and from XML. Reading scans forward from the reader's current node,
 * taking attributes from one named element and text from another. Writing adds attributes and a
 * child element to whatever element the writer has open. Attributes the base class recognises are
 * consumed there first.
 */
using System.Xml;

#pragma warning disable 1591

namespace vendor
{
	internal sealed class FlagEntityXmlSerializer : XmlEntitySerializer, qqdebwal
	{
		private readonly qqdebwci entity;

		public FlagEntityXmlSerializer(qqdebwci entity)
			: base(entity)
		{
			this.entity = entity;
		}

		public void vedbmswr(object source)
		{
			XmlReader reader = source as XmlReader;
			if (reader == null)
			{
				return;
			}
			// The do-while tests the current node before the first Read, so a reader already
			// sitting on the entity element is not skipped.
			do
			{
				if (reader.NodeType == XmlNodeType.Element && !(reader.Name != qqdebwev.pgnfnahx("", 59981)))
				{
					for (int i = 0; i < reader.AttributeCount; i++)
					{
						reader.MoveToAttribute(i);
						if (!ReadCommonAttribute(reader))
						{
							string name = reader.Name;
							if (name == qqdebwev.pgnfnahx("", 58825))
							{
								// XmlConvert.ToBoolean accepts only true, false, 1 or 0 and throws
								// FormatException on anything else.
								entity.hkaidoqo = XmlConvert.ToBoolean(reader.Value);
							}
							else if (name == qqdebwev.pgnfnahx("", 62147))
							{
								entity.hkaidoqo = XmlConvert.ToBoolean(reader.Value);
							}
							else if (name == qqdebwev.pgnfnahx("", 57761))
							{
								entity.hkaidoqm = reader.Value;
							}
						}
					}
				}
				else if (reader.NodeType == XmlNodeType.Element && !(reader.Name != qqdebwev.pgnfnahx("", 59132)))
				{
					entity.hkaidoqn = ReadElementText(reader);
				}
			}
			while (reader.Read());
		}

		public void vedbmsws(object target)
		{
			XmlWriter writer = target as XmlWriter;
			if (writer == null)
			{
				return;
			}
			if (!qqdebwdb.mvdudcas(entity.hkaidoqm))
			{
				writer.WriteAttributeString(qqdebwev.pgnfnahx("", 61065), entity.hkaidoqm);
			}
			if (entity.hkaidoqo.HasValue)
			{
				writer.WriteAttributeString(qqdebwev.pgnfnahx("", 58756), XmlConvert.ToString(entity.hkaidoqo.Value));
			}
			if (!qqdebwdb.mvdudcas(entity.hkaidoqn))
			{
				writer.WriteElementString(qqdebwev.pgnfnahx("", 62972), entity.hkaidoqn);
			}
		}
	}
}
