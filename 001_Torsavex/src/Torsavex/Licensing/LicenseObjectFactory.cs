/*
 * Default object factory whose custom restriction and signature provider hooks return null unless
 * a subclass overrides them.
 */
namespace Torsavex.Licensing
{
	partial class LicenseObjectFactory : ILicenseFactory, ISignatureProviderFactory, IRestrictionFactory
	{

		public virtual Restriction CreateCustomRestriction(string name)
		{
			return null;
		}

		public virtual ISignatureProvider CreateCustomSignatureProvider(string publicKey)
		{
			return null;
		}

		public LicenseObjectFactory()
		{
		}

	}
}
