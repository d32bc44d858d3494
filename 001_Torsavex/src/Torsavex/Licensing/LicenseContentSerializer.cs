/*
 * Produces a compact byte form of XML: each GetBytes overload opens an XmlReader over its input
 * and passes it to ToBytes, which replays the nodes one at a time through CopyNode into an
 * unindented UTF-16 XmlWriter that writes no XML declaration. CopyNode copies elements,
 * attributes, text, CDATA, significant whitespace, entity references, processing instructions and
 * doctype, and drops every other node type, such as comments and plain whitespace. It also drops
 * one named element directly under the root, with all its content, by setting the skipping field
 * until that element's end tag arrives.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
	internal sealed class LicenseContentSerializer
	{
		/// <summary>
		/// Set when the excluded element starts and cleared at its end tag; it lives on the
		/// instance, so its value carries over between calls.
		/// </summary>
		private bool skipping;

		public LicenseContentSerializer()
		{
		}

		public byte[] GetBytes(XContainer container)
		{
			XmlReader xmlReader = container.CreateReader();
			try
			{
				return ToBytes(xmlReader);
			}
			finally
			{
				if (xmlReader != null)
				{
					((IDisposable)xmlReader).Dispose();
				}
			}
		}

		public byte[] GetBytes(string xml)
		{
			XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
			// Comments and processing instructions are filtered at the reader, so they never reach
			// CopyNode.
			xmlReaderSettings.IgnoreComments = true;
			xmlReaderSettings.IgnoreProcessingInstructions = true;
			XmlReader xmlReader = XmlReader.Create(new StringReader(xml), xmlReaderSettings);
			try
			{
				return ToBytes(xmlReader);
			}
			finally
			{
				if (xmlReader != null)
				{
					((IDisposable)xmlReader).Dispose();
				}
			}
		}

		private byte[] ToBytes(XmlReader reader)
		{
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
			xmlWriterSettings.Encoding = Encoding.Unicode;
			xmlWriterSettings.OmitXmlDeclaration = true;
			xmlWriterSettings.Indent = false;
			MemoryStream memoryStream = new MemoryStream();
			XmlWriter xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings);
			try
			{
				while (reader.Read())
				{
					CopyNode(reader, xmlWriter);
				}
			}
			finally
			{
				// Disposing the writer flushes its buffered output into memoryStream, which is why
				// ToArray runs only after this block.
				if (xmlWriter != null)
				{
					((IDisposable)xmlWriter).Dispose();
				}
			}
			return memoryStream.ToArray();
		}

		private void CopyNode(XmlReader reader, XmlWriter writer)
		{
			if (skipping)
			{
				// Every node is swallowed until an end tag with the excluded name arrives; that
				// end tag is dropped too, and the next node is copied normally.
				if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == efcrdmng.cwdobbgf("\u0006\u0015\u0000\u0016\u0013F/\\W@]UQ@^KABMFSw}uvm}4kg<}7|", 59618))
				{
					skipping = false;
				}
				return;
			}
			switch (reader.NodeType)
			{
			case XmlNodeType.Element:
				// Depth 1 means a direct child of the root, so elements with the same name deeper
				// in the tree are still copied.
				if (reader.Depth == 1 && reader.LocalName == efcrdmng.cwdobbgf("\u0006\u0015\u0000\u0016\u0013F/\\W@]UQ@^KABMFSw}uvm}4kg<}7|", 59618))
				{
					skipping = true;
					break;
				}
				writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
				writer.WriteAttributes(reader, defattr: true);
				// An empty element such as <a/> yields no EndElement node from the reader, so its
				// end has to be written here.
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
				// The doctype's public and system identifiers come from its pseudo-attributes, and
				// Value holds the internal subset.
				writer.WriteDocType(reader.Name, reader.GetAttribute(efcrdmng.cwdobbgf("\"+\t^]\u001e%ZK[\\[", 58839)), reader.GetAttribute(efcrdmng.cwdobbgf("!7\u0011^/62w2(6v<", 59048)), reader.Value);
				break;
			case XmlNodeType.EndElement:
				// WriteFullEndElement always writes a separate end tag, so an element that had
				// content is closed as </a> and not collapsed to <a/>.
				writer.WriteFullEndElement();
				break;
			}
		}
	}
}
