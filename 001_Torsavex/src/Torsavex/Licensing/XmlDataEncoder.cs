/*
 * Turns XML into byte arrays. The public GetBytes overloads accept an XContainer or an XML string,
 * and a private overload accepts an XmlReader. CopyNodes moves nodes from a reader to a writer.
 * Each call delegates to VirtualMachine.Invoke, and readPastEnd is the only instance state.
 */
using System.Xml;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
	internal sealed class XmlDataEncoder
	{
		public XmlDataEncoder()
		{
		}

		public byte[] GetBytes(XContainer container)
		{
			object[] array = new object[] { container };
			return (byte[])VirtualMachine.Invoke(4660002, null, this, array);
		}

		public byte[] GetBytes(string xml)
		{
			object[] array = new object[] { xml };
			return (byte[])VirtualMachine.Invoke(4659557, null, this, array);
		}

		private byte[] GetBytes(XmlReader reader)
		{
			object[] array = new object[] { reader };
			return (byte[])VirtualMachine.Invoke(4661024, null, this, array);
		}

		private void CopyNodes(XmlReader reader, XmlWriter writer)
		{
			object[] array = new object[] { reader, writer };
			VirtualMachine.Invoke(4653294, null, this, array);
		}

		private bool readPastEnd;
	}
}
