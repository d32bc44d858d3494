namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides an <see cref="ILicenseBuilderProvider" /> for a string based licenses.
    /// </summary>
    internal sealed class StringLicenseBuilderProvider : ILicenseBuilderProvider<StringLicense>, ILicenseBuilderProvider
    {
        /// <summary>
        /// Creates a license builder for a string based license.
        /// </summary>
        /// <returns>A license builder for a string based license.</returns>
        public ILicenseBuilder GetLicenseBuilder()
        {
          // Each call returns a new builder, so no builder state is shared between callers.
          return new StringLicenseBuilder();
        }
    }
}
