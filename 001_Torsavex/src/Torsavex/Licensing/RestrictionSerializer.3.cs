/*
 * Base for restriction serializers. It keeps the Restriction it was built with as model, and its
 * static Create obtains an ILicenseSerializable for a restriction through VirtualMachine.Invoke.
 * CanRead and ReadValue hand an XmlReader and this instance to the same call.
 */
using System.Xml;

namespace Torsavex.Licensing
{
	internal class RestrictionSerializer
	{
		public static ILicenseSerializable Create(Restriction restriction)
		{
			object[] array = new object[] { restriction };
			return (ILicenseSerializable)VirtualMachine.Invoke(4658704, null, null, array);
		}

		public RestrictionSerializer(Restriction restriction)
		{
			this.model = restriction;
		}

		public bool CanRead(XmlReader reader)
		{
			object[] array = new object[] { reader };
			return (bool)VirtualMachine.Invoke(4658276, null, this, array);
		}

		public string ReadValue(XmlReader reader)
		{
			object[] array = new object[] { reader };
			return (string)VirtualMachine.Invoke(4660041, null, this, array);
		}

		private readonly Restriction model;
	}
}
