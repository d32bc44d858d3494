/*
 * Creates licensing objects from a type key. Features and fields come from fixed switches.
 * Restrictions and signature providers come from virtual Find lookups, which return null in this
 * base class. As a result, the base class throws LicenseKeyNotFoundException for every restriction
 * or signature provider request, so a derived class must override the Find methods or the Create
 * methods.
 */
using System;

namespace Torsavex.Licensing
{
    internal class LicenseFactory : ILicenseFactory, ISignatureProviderFactory, IRestrictionFactory
    {
        public virtual Restriction CreateRestriction(string type)
        {
            Restriction restriction;

            // A null result from the lookup is turned into LicenseKeyNotFoundException, so callers
            // never receive a null restriction.
            if ((restriction = this.FindRestriction(type)) == null)
                throw new LicenseKeyNotFoundException("The specified restriction, '{0}', is not found in the store.", type);

            return restriction;
        }

        public virtual Feature CreateFeature(string type)
        {
            // Only the exception-handling feature is known here. Any other key, including null,
            // throws NotSupportedException.
            switch (type)
            {
                case Constants.Features.ExceptionHandling:
                    return new ExceptionHandlingFeature();

                default:
                    throw new NotSupportedException();
            }
        }

        public virtual Field CreateField(string type)
        {
            switch (type)
            {
                case Constants.Fields.Banner:
                    return new BannerField();

                default:
                    throw new NotSupportedException();
            }
        }

        public virtual ISignatureProvider CreateSignatureProvider(string type)
        {
            ISignatureProvider signatureProvider;

            if ((signatureProvider = this.FindSignatureProvider(type)) == null)
                throw new LicenseKeyNotFoundException("The specified signature provider, '{0}', is not found in the store.", type);

            return signatureProvider;
        }

        /// <summary>
        /// The base store is empty. Derived classes override this method to supply restrictions.
        /// </summary>
        public virtual Restriction FindRestriction(string type)
        {
            return null;
        }

        public virtual ISignatureProvider FindSignatureProvider(string type)
        {
            return null;
        }
    }
}
