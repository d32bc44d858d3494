/*
 * Provides XML license builders through the non-generic builder-provider interface.
 */
namespace Torsavex.Licensing
{
    /// <summary>
    /// Represents a license builder.
    /// </summary>
    internal sealed class XmlLicenseBuilderProvider : ILicenseBuilderProvider<XmlLicense>, ILicenseBuilderProvider
    {
        #region ILicenseBuilderProvider

        /// <summary>
        /// Each call creates a new XmlLicenseBuilder, so two callers never get the same builder
        /// instance.
        /// </summary>
        public ILicenseBuilder GetLicenseBuilder()
        {
            return new XmlLicenseBuilder();
        }

        #endregion

    }
}
