/*
 * Reads the given string as XML and lets this store's license factory build the license from the
 * reader.
 */
using System;
using System.IO;
using System.Xml;

namespace Torsavex.Licensing
{
	internal sealed class XmlLicenseStore : LicenseStore
	{
		public override ILicense LoadLicense(string keyOrFileContents, ILicenseContext licenseContext, Type type, object instance)
		{
			return LoadLicense(this, keyOrFileContents, type, instance);
		}

		private ILicense LoadLicense(XmlLicenseStore lm, string licenseAsString, Type type, object instance)
		{
			using (var xtr = new XmlTextReader(new StringReader(licenseAsString)))
			{
				// With DTDs refused and no resolver set, the reader fetches no external entities
				// or documents.
				xtr.DtdProcessing = DtdProcessing.Prohibit;
				xtr.XmlResolver = null;
				var detectedLicense = lm.LicenseFactory.CreateFromXml(xtr);
				return detectedLicense;
			}
		}
	}
}
