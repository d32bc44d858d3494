/*
 * Supplies a new StringLicenseBuilder on every GetLicenseBuilder call, so builders are never
 * shared.
 */
using System.Runtime.Versioning;

namespace Torsavex.Licensing
{
	sealed class StringLicenseBuilderProvider : ILicenseBuilderProvider<StringLicense>, ILicenseBuilderProvider
	{
		public ILicenseBuilder GetLicenseBuilder()
		{
			return new StringLicenseBuilder();
		}
	}
}
