namespace Torsavex.Licensing
{
    /// <summary>
    /// Returns string license builder objects.
    /// </summary>
    internal sealed class StringLicenseBuilderProvider : ILicenseBuilderProvider<StringLicense>
    {
        /// <summary>
        /// Returns an instance of the <see cref="StringLicenseBuilder"/>.
        /// </summary>
        public ILicenseBuilder GetLicenseBuilder()
        {
            // Returns a new builder on every call, so callers never share builder state.
            return new StringLicenseBuilder();
        }
    }
}
