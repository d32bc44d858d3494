/*
 * Base for the per-entity XML serializers. Create picks a serializer by the entity's runtime type
 * and returns null for any other type. The instance methods let subclasses read the attributes
 * every entity shares and the text content of an element.
 */
using System;
using System.Text;
using System.Xml;

#pragma warning disable 1591

namespace vendor
{
	internal class XmlEntitySerializer
	{
		private readonly qqdebwcb entity;

		public static qqdebwal Create(qqdebwcb entity)
		{
			if (entity is qqdebwce)
			{
				return new qqdebwdc((qqdebwce)entity);
			}
			if (entity is qqdebwcf)
			{
				return new qqdebwdd((qqdebwcf)entity);
			}
			if (entity is qqdebwcg)
			{
				return new qqdebwde((qqdebwcg)entity);
			}
			if (entity is qqdebwch)
			{
				return new NumericEntityXmlSerializer((qqdebwch)entity);
			}
			if (entity is qqdebwci)
			{
				return new FlagEntityXmlSerializer((qqdebwci)entity);
			}
			return null;
		}

		public XmlEntitySerializer(qqdebwcb entity)
		{
			this.entity = entity;
		}

		public bool ReadCommonAttribute(XmlReader reader)
		{
			string text = reader.Name;
			if (text == qqdebwev.pgnfnahx("", 59141))
			{
				entity.vsvjbpek = reader.Value;
				return true;
			}
			if (text == qqdebwev.pgnfnahx("", 57349))
			{
				// Only the DateTime part of the parsed value is kept, so 10:00+02:00 is stored as
				// 10:00 with the offset dropped.
				entity.vsvjbpen = XmlConvert.ToDateTimeOffset(reader.Value).DateTime;
				return true;
			}
			return false;
		}

		public string ReadElementText(XmlReader reader)
		{
			reader.MoveToElement();
			if (reader.NodeType == XmlNodeType.Element)
			{
				if (reader.IsEmptyElement)
				{
					return string.Empty;
				}
				if (!reader.Read())
				{
					throw new InvalidOperationException(qqdebwev.pgnfnahx("", 59694));
				}
				if (reader.NodeType == XmlNodeType.EndElement)
				{
					return string.Empty;
				}
			}
			// Adjacent text, CDATA and whitespace nodes are joined. The loop stops at the first
			// other node and leaves the reader there, so a child element ends the collected text.
			StringBuilder stringBuilder = new StringBuilder();
			while (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA || reader.NodeType == XmlNodeType.SignificantWhitespace || reader.NodeType == XmlNodeType.Whitespace)
			{
				stringBuilder.Append(reader.Value);
				if (!reader.Read())
				{
					break;
				}
			}
			return stringBuilder.ToString();
		}
	}
}
