/*
 * Default implementation of the license, signature-provider and restriction factory interfaces.
 * Every member is virtual and returns null, so a subclass overrides only what it supplies and
 * callers must handle null results.
 */
namespace Torsavex.Licensing
{
    internal class LicenseFactoryBase : ILicenseFactory, ISignatureProviderFactory, IRestrictionFactory
    {
        public virtual Restriction CreateRestriction(string restrictionType)
        {
            return null;
        }

        public virtual Feature CreateFeature(string featureType)
        {
            return null;
        }

        public virtual Field CreateField(string fieldType)
        {
            return null;
        }

        public virtual Restriction GetRestriction(string restrictionType)
        {
            return null;
        }

        public virtual ISignatureProvider CreateSignatureProvider(string providerType)
        {
            return null;
        }

        public virtual ISignatureProvider GetSignatureProvider(string providerType)
        {
            return null;
        }
    }
}
