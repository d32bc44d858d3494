/*
 * Produces the bytes of an XML tree as UTF-16 text with no declaration or indentation, leaving out
 * one named child of the root and everything inside it. The tree is read through an XmlReader and
 * copied node by node. A skipping flag is kept on the instance between CopyNode calls, so one
 * instance should not run two GetBytes calls at once.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace vendor
{
	internal sealed class SignedContentWriter
	{
		private bool skipping;

		public byte[] GetBytes(XContainer container)
		{
			XmlReader xmlReader = container.CreateReader();
			try
			{
				return WriteBytes(xmlReader);
			}
			finally
			{
				xmlReader?.Dispose();
			}
		}

		private byte[] WriteBytes(XmlReader reader)
		{
			MemoryStream stream = null;
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = Encoding.Unicode;
			settings.Indent = false;
			settings.OmitXmlDeclaration = true;
			stream = new MemoryStream();
			XmlWriter writer = XmlWriter.Create(stream, settings);
			try
			{
				while (reader.Read())
				{
					CopyNode(reader, writer);
				}
			}
			finally
			{
				// Disposing the writer flushes its buffer, so ToArray has to come after this to
				// include all output.
				writer?.Dispose();
			}
			return stream.ToArray();
		}

		private void CopyNode(XmlReader reader, XmlWriter writer)
		{
			if (!skipping)
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.EndElement:
					// WriteFullEndElement always writes a separate end tag, so an element with no
					// content comes out as a start and end tag pair rather than the short
					// self-closing form.
					writer.WriteFullEndElement();
					break;
				case XmlNodeType.Element:
					// Only a match at depth 1, a direct child of the root, starts skipping.
					// Nothing is written until an end tag with that name clears the flag.
					if (reader.Depth == 1 && reader.LocalName == qqdebwev.pgnfnahx("", 63440))
					{
						skipping = true;
						break;
					}
					writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
					writer.WriteAttributes(reader, true);
					if (reader.IsEmptyElement)
					{
						writer.WriteEndElement();
					}
					break;
				case XmlNodeType.Text:
					writer.WriteString(reader.Value);
					break;
				case XmlNodeType.SignificantWhitespace:
					writer.WriteWhitespace(reader.Value);
					break;
				case XmlNodeType.CDATA:
					writer.WriteCData(reader.Value);
					break;
				case XmlNodeType.EntityReference:
					writer.WriteEntityRef(reader.Name);
					break;
				case XmlNodeType.ProcessingInstruction:
					writer.WriteProcessingInstruction(reader.Name, reader.Value);
					break;
				case XmlNodeType.DocumentType:
					writer.WriteDocType(reader.Name, reader.GetAttribute(qqdebwev.pgnfnahx("", 61876)), reader.GetAttribute(qqdebwev.pgnfnahx("", 60884)), reader.Value);
					break;
				}
			}
			else if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == qqdebwev.pgnfnahx("", 63440))
			{
				skipping = false;
			}
		}
	}
}
