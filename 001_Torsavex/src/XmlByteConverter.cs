/*
 * Produces the UTF-16 bytes of an XML tree, with no declaration or indentation, leaving out any
 * Data element that is a direct child of the root. Both public methods open a reader and pass it
 * to SerializeLicense, which copies node by node through WriteNode. The _skipping flag is instance
 * state, so every call on one instance shares it.
 */
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Torsavex.Licensing;

internal sealed class XmlByteConverter
{
	#region Public Methods
	/// <summary>
	/// Serializes the XML content to an array of bytes.
	/// </summary>
	/// <returns></returns>
	public byte[] ToBytes(XContainer container)
	{
		using (XmlReader reader = container.CreateReader())
		{
			return SerializeLicense(reader);
		}
	}
	/// <summary>
	/// Serializes the XML text to an array of bytes.
	/// </summary>
	/// <returns></returns>
	public byte[] ToBytesFromString(string content)
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		// Comments and processing instructions are dropped here, before copying starts.
		settings.IgnoreComments = true;
		settings.IgnoreProcessingInstructions = true;

		using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(content), settings))
		{
			return SerializeLicense(reader);
		}
	}
	#endregion

	#region Private Methods
	private byte[] SerializeLicense(XmlReader reader)
	{
		System.IO.MemoryStream ms;
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.OmitXmlDeclaration = true;
		settings.Indent = false;
		settings.Encoding = System.Text.Encoding.Unicode;
		using (ms = new System.IO.MemoryStream())
		{
			using (XmlWriter writer = XmlWriter.Create(ms, settings))
			{
				// The writer is disposed before ms.ToArray, which flushes its buffered output into
				// the stream so the array is complete.
				while (reader.Read())
					WriteNode(reader, writer);
			}
			// Pull out the serialized stream.
			return ms.ToArray();
		}
	}

	/// <summary>
	/// True from a depth-1 Data start tag until an end tag named Data; every node in between is
	/// dropped.
	/// </summary>
	private bool _skipping = false;
	private void WriteNode(XmlReader reader, XmlWriter writer)
	{
		if (_skipping)
		{
			if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == Strings.Data)
				_skipping = false;
			return;
		}

		switch (reader.NodeType)
		{
			case XmlNodeType.Element:
				#region Element
				// Depth 1 means a child of the root, so <License><Data>x</Data><Trial/></License>
				// is written as License holding only Trial.
				if (reader.Depth == 1 && reader.LocalName == Strings.Data)
				{
					_skipping = true;
					break;
				}
				writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
				if (reader.HasAttributes)
					writer.WriteAttributes(reader, true);
				// An empty element produces no EndElement node, so it is closed here.
				if (reader.IsEmptyElement)
					writer.WriteEndElement();
				break;
				#endregion
			case XmlNodeType.Text:
				writer.WriteString(reader.Value);
				break;
			// Plain Whitespace nodes are not matched by any case and so are not written.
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
				writer.WriteDocType(reader.Name, reader.GetAttribute(Strings.Pub), reader.GetAttribute(Strings.System), reader.Value);
				break;
			case XmlNodeType.EndElement:
				#region EndElement
				// Writes an explicit closing tag, so <a></a> keeps that form rather than
				// collapsing to a self-closing tag.
				writer.WriteFullEndElement();
				break;
				#endregion
		}
	}
	#endregion
}
