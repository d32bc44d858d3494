/*
 * Maps one qqdebwch entity to and from XML: three integer attributes and one duration attribute on
 * a named element, plus a text child. Reading walks the reader forward to the end of input.
 * Writing adds the attributes and the child to the element the writer has open. The caller must
 * therefore start that element and call this before writing other content, because XmlWriter
 * rejects attributes after content.
 */
using System.Xml;

#pragma warning disable 1591

namespace vendor
{
	internal sealed class NumericEntityXmlSerializer : XmlEntitySerializer, qqdebwal
	{
		private readonly qqdebwch entity;

		public NumericEntityXmlSerializer(qqdebwch entity)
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
			do
			{
				if (reader.NodeType == XmlNodeType.Element && !(reader.Name != qqdebwev.pgnfnahx("", 59009)))
				{
					for (int i = 0; i < reader.AttributeCount; i++)
					{
						reader.MoveToAttribute(i);
						if (!ReadCommonAttribute(reader))
						{
							string name = reader.Name;
							if (name == qqdebwev.pgnfnahx("", 57415))
							{
								entity.sdrebxph = XmlConvert.ToInt32(reader.Value);
							}
							else if (name == qqdebwev.pgnfnahx("", 62898))
							{
								entity.sdrebxpi = XmlConvert.ToInt32(reader.Value);
							}
							else if (name == qqdebwev.pgnfnahx("", 60913))
							{
								entity.sdrebxpj = XmlConvert.ToInt32(reader.Value);
							}
							else if (name == qqdebwev.pgnfnahx("", 58529))
							{
								// XmlConvert.ToTimeSpan expects an ISO 8601 duration, so PT1H30M
								// gives 1 hour 30 minutes; other text throws FormatException.
								entity.sdrebxpk = XmlConvert.ToTimeSpan(reader.Value);
							}
						}
					}
				}
				else if (reader.NodeType == XmlNodeType.Element && !(reader.Name != qqdebwev.pgnfnahx("", 60857)))
				{
					entity.sdrebxpl = ReadElementText(reader);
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
			// Only nullable values that are set are written, so an unset value round-trips as an
			// absent attribute rather than as zero.
			if (entity.sdrebxph.HasValue)
			{
				writer.WriteAttributeString(qqdebwev.pgnfnahx("", 61251), XmlConvert.ToString(entity.sdrebxph.Value));
			}
			if (entity.sdrebxpi.HasValue)
			{
				writer.WriteAttributeString(qqdebwev.pgnfnahx("", 57597), XmlConvert.ToString(entity.sdrebxpi.Value));
			}
			if (entity.sdrebxpj.HasValue)
			{
				writer.WriteAttributeString(qqdebwev.pgnfnahx("", 60134), XmlConvert.ToString(entity.sdrebxpj.Value));
			}
			if (entity.sdrebxpk.HasValue)
			{
				writer.WriteAttributeString(qqdebwev.pgnfnahx("", 63148), XmlConvert.ToString(entity.sdrebxpk.Value));
			}
			if (!qqdebwdb.mvdudcas(entity.sdrebxpl))
			{
				writer.WriteElementString(qqdebwev.pgnfnahx("", 60596), entity.sdrebxpl);
			}
		}
	}
}
