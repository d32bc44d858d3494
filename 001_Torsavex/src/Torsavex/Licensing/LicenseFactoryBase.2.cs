namespace Torsavex.Licensing
{
    /// <summary>
    /// Base class for licensing factory implementations.
    /// </summary>
    internal class LicenseFactoryBase : ILicenseFactory, ISignatureProviderFactory, IRestrictionFactory
    {
        /// <summary>
        /// Creates the restriction associated with the specified <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The name of the restriction.</param>
        /// <returns>The restriction associated with the <paramref name="name"/>.</returns>
        public virtual Restriction CreateRestriction(string name)
        {
            // Virtual so that derived factories can replace each creation step independently.
            return (Restriction)gaohjexx.ioqrfqgq(4357772, null, this, new object[] { name });
        }
        /// <summary>
        /// Creates the feature associated with the specified <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The name of the feature.</param>
        /// <returns>The feature associated with the <paramref name="name"/>.</returns>
        public virtual Feature CreateFeature(string name)
        {
            return (Feature)gaohjexx.ioqrfqgq(4358126, null, this, new object[] { name });
        }
        /// <summary>
        /// Creates the field associated with the specified <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        /// <returns>The field associated with the <paramref name="name"/>.</returns>
        public virtual Field CreateField(string name)
        {
            return (Field)gaohjexx.ioqrfqgq(4357321, null, this, new object[] { name });
        }
        /// <summary>
        /// Creates the signature provider associated with the specified <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The name of the signature provider.</param>
        /// <returns>The signature provider associated with the <paramref name="name"/>.</returns>
        public virtual ISignatureProvider CreateSignatureProvider(string name)
        {
            return (ISignatureProvider)gaohjexx.ioqrfqgq(4353667, null, this, new object[] { name });
        }
        /// <summary>
        /// Creates the default restriction for the specified <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The name of the restriction.</param>
        /// <returns>Always null.</returns>
        public virtual Restriction CreateDefaultRestriction(string name)
        {
            // The base never supplies a default restriction. Callers must handle null, and derived
            // factories override this to provide one.
            return null;
        }
        /// <summary>
        /// Creates the default signature provider for the specified <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The name of the signature provider.</param>
        /// <returns>Always null.</returns>
        public virtual ISignatureProvider CreateDefaultSignatureProvider(string name)
        {
            // Like CreateDefaultRestriction, this returns null in the base. Callers must treat
            // null as "no default provider".
            return null;
        }
    }
}
