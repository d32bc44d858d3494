/*
 * Loads a license from raw string contents by passing them to License.Create with this store's
 * license factory and signature provider.
 */
using System;
using System.IO;

namespace Torsavex.Licensing
{
	internal sealed class StringLicenseStore : LicenseStore
	{
		public override ILicense LoadLicense(string keyOrFileContents, ILicenseContext licenseContext, Type type, object instance)
		{
			return LoadLicense(this, keyOrFileContents, type, instance);
		}

		private ILicense LoadLicense(StringLicenseStore lm, string contents, Type type, object instance)
		{
			return License.Create(contents, lm.LicenseFactory, lm.SignatureProvider);
		}
	}
}
