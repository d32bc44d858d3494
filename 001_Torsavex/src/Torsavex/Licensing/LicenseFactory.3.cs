namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides a default implementation of an <see cref="ILicenseFactory" />.
    /// </summary>
    internal partial class LicenseFactory : ILicenseFactory, ISignatureProviderFactory, IRestrictionFactory
    {
        /// <summary>
        /// Gets a restriction for the given name.
        /// </summary>
        /// <param name="name">The name of the restriction.</param>
        /// <returns>Always null in this implementation.</returns>
        public virtual Restriction GetRestriction(string name)
        {
          // Returning null means no restriction is known for this name. Derived factories override
          // this method to supply one.
          return null;
        }

        /// <summary>
        /// Gets a signature provider for the given name.
        /// </summary>
        /// <param name="name">The name of the signature provider.</param>
        /// <returns>Always null in this implementation.</returns>
        public virtual ISignatureProvider GetSignatureProvider(string name)
        {
          // Returning null means no signature provider is known for this name. Derived factories
          // override this method to supply one.
          return null;
        }
    }
}
