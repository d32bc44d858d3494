/*
 * Parses license XML into ILicense objects for ILicenseParser. As state it keeps the LicenseReader
 * supplied at construction, the raw bytes, the parsed XDocument, a signature provider and a list
 * of unsigned licenses. Public members take license text, and private helpers take an XDocument or
 * XElement and either return parsed objects or fill a collection supplied by the caller. Signature
 * handling uses a provider created by name and initialized from an XmlReader. Each method runs
 * through VirtualMachine.Invoke with this instance, except the static ones, which pass null
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
	internal sealed class XmlLicenseParser : ILicenseParser
	{
		public ISignatureProvider SignatureProvider
		{
			get
			{
				return (ISignatureProvider)VirtualMachine.Invoke(4630535, null, this, null);
			}
		}

		public byte[] RawData
		{
			get
			{
				return (byte[])VirtualMachine.Invoke(4630886, null, this, null);
			}
		}

		public XDocument LicenseDocument
		{
			get
			{
				return (XDocument)VirtualMachine.Invoke(4632131, null, this, null);
			}
		}

		/// <summary>
		/// Rejects a null reader up front. The unsigned list is created here, so it is never null
		/// after construction, while data, document and provider stay null until something assigns
		/// them.
		/// </summary>
		public XmlLicenseParser(LicenseReader licenseReader)
		{
			if (licenseReader == null)
			{
				throw new ArgumentNullException("licenseReader");
			}
			this.unsigned = new List<ILicense>();
			this.reader = licenseReader;
		}

		/// <summary>
		/// Signed is public on the class, whereas Unsigned can be read only through an
		/// ILicenseParser reference. Both getters pass their own MethodBase.
		/// </summary>
		public IList<ILicense> Signed
		{
			get
			{
				return (IList<ILicense>)VirtualMachine.Invoke(4632495, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
			}
		}

		IEnumerable<ILicense> ILicenseParser.Unsigned
		{
			get
			{
				return (IEnumerable<ILicense>)VirtualMachine.Invoke(4631689, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
			}
		}

		/// <summary>
		/// The text goes in a one-element argument array. Because nothing is returned, any outcome
		/// shows only through the properties, the parser's state or an exception.
		/// </summary>
		public void Dispatch(string text)
		{
			object[] array = new object[] { text };
			VirtualMachine.Invoke(4631868, null, this, array);
		}

		/// <summary>
		/// Takes both the parsed document and the original text, so later steps can use either
		/// form.
		/// </summary>
		private void ParseDocument(XDocument document, string text)
		{
			object[] array = new object[] { document, text };
			VirtualMachine.Invoke(4632763, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, array);
		}

		private XmlLicense ReadLicense(XElement element, string text)
		{
			object[] array = new object[] { element, text };
			return (XmlLicense)VirtualMachine.Invoke(4634488, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, array);
		}

		private void ReadLicenseProperties(XElement element, XmlLicense license)
		{
			object[] array = new object[] { element, license };
			VirtualMachine.Invoke(4635316, null, this, array);
		}

		private void ReadLicenseContent(XElement element, XmlLicense license)
		{
			object[] array = new object[] { element, license };
			VirtualMachine.Invoke(4636258, null, this, array);
		}

		/// <summary>
		/// A null result unboxes into DateTime? as null rather than throwing, so callers see an
		/// absent date as a null value.
		/// </summary>
		private DateTime? ReadDate(XElement element, string name)
		{
			object[] array = new object[] { element, name };
			return (DateTime?)VirtualMachine.Invoke(4635569, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, array);
		}

		/// <summary>
		/// Returns nothing; any values read reach the caller through the collection it supplies.
		/// ReadStringValues works the same way.
		/// </summary>
		private void ReadStringItems(XElement element, ICollection<string> items)
		{
			object[] array = new object[] { element, items };
			VirtualMachine.Invoke(4676589, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, array);
		}

		private void ReadStringValues(XElement element, ICollection<string> items)
		{
			object[] array = new object[] { element, items };
			VirtualMachine.Invoke(4717801, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, array);
		}

		/// <summary>
		/// Follows the same fill-the-caller's-collection pattern as the string readers, here for
		/// restrictions, fields and features.
		/// </summary>
		private void ReadRestrictions(XElement element, ICollection<Restriction> items)
		{
			object[] array = new object[] { element, items };
			VirtualMachine.Invoke(4654603, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, array);
		}

		private void ReadFields(XElement element, ICollection<Field> items)
		{
			object[] array = new object[] { element, items };
			VirtualMachine.Invoke(4654498, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, array);
		}

		private void ReadFeatures(XElement element, ICollection<Feature> items)
		{
			object[] array = new object[] { element, items };
			VirtualMachine.Invoke(4655148, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, array);
		}

		/// <summary>
		/// Returns a single Restriction. The cast accepts null or any type derived from
		/// Restriction.
		/// </summary>
		private Restriction ReadRestriction(XElement element)
		{
			object[] array = new object[] { element };
			return (Restriction)VirtualMachine.Invoke(4657041, null, this, array);
		}

		/// <summary>
		/// Static and public, so it can be used without a parser instance. It passes null as the
		/// instance.
		/// </summary>
		public static XElement StripWhitespace(XElement element)
		{
			object[] array = new object[] { element };
			return (XElement)VirtualMachine.Invoke(4656328, null, null, array);
		}

		private void VerifySignature(XDocument document)
		{
			object[] array = new object[] { document };
			VirtualMachine.Invoke(4656605, null, this, array);
		}

		private void ReadSignature(XElement element)
		{
			object[] array = new object[] { element };
			VirtualMachine.Invoke(4658013, null, this, array);
		}

		private ISignatureProvider CreateSignatureProvider(string name)
		{
			object[] array = new object[] { name };
			return (ISignatureProvider)VirtualMachine.Invoke(4657230, null, this, array);
		}

		/// <summary>
		/// Static: it receives the provider and reader explicitly and passes no parser instance.
		/// </summary>
		private static void InitializeProvider(ISignatureProvider signatureProvider, XmlReader xmlReader)
		{
			object[] array = new object[] { signatureProvider, xmlReader };
			VirtualMachine.Invoke(4657518, null, null, array);
		}

		/// <summary>
		/// Backing state for the properties. The constructor sets only reader and unsigned, so the
		/// other fields start out null.
		/// </summary>
		private ISignatureProvider provider;

		private LicenseReader reader;

		private List<ILicense> unsigned;

		private byte[] data;

		private XDocument document;
	}
}
