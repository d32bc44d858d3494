namespace Torsavex.Licensing
{
    /// <summary>
    /// An implementation of <see cref="ILicenseBuilderProvider{StringLicense}"/> which acts as a factory
    /// for <see cref="StringLicenseBuilder"/> instances.
    /// </summary>
    internal sealed class StringLicenseBuilderProvider : ILicenseBuilderProvider<StringLicense>, ILicenseBuilderProvider
    {
        #region ILicenseBuilderProvider<StringLicense> Members
        /// <summary>
        /// Creates a new license builder for the type <see cref="StringLicense"/>.
        /// </summary>
        /// <returns>A new <see cref="StringLicenseBuilder"/>.</returns>
        public ILicenseBuilder GetLicenseBuilder()
        {
            // A new builder is returned on every call and none is shared, so builders can be used
            // independently.
            return new StringLicenseBuilder();
        }
        #endregion ILicenseBuilderProvider<StringLicense> Members
    }
}
