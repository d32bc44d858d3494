using System.Dynamic;
using System.Net.Http;
using System.Security.Cryptography;
using Formatting = Newtonsoft.Json.Formatting;

namespace Torsavex.Licensing
{
	/// <summary>
	/// Provides a new instance of <see cref="StringLicenseBuilder"/>
	/// </summary>
	internal sealed class StringLicenseBuilderProvider : ILicenseBuilderProvider<StringLicense>
	{
		/// <summary>
		/// Returns a new instance of <see cref="StringLicenseBuilder"/>
		/// </summary>
		/// <returns>returns a new instance of <see cref="StringLicenseBuilder"/></returns>
		public ILicenseBuilder GetLicenseBuilder()
		{
			// Each call yields a separate builder, so no builder state is shared between the
			// licences built from this provider.
			return new StringLicenseBuilder();
		}
	}
}
