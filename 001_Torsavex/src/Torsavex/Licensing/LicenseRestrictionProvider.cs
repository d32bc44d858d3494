namespace Torsavex.Licensing
{
    /// <summary>
    ///     License restriction provider class.
    /// </summary>
    internal abstract class LicenseRestrictionProvider
    {
        /// <summary>
        ///     Returns restriction value object for specific key.
        /// </summary>
        /// <param name="restriction">Name of restriction to retrieve</param>
        /// <param name="type">Type of licensed object</param>
        /// <param name="instance">License object instance</param>
        public abstract Restriction GetLicenseRestriction(string restriction, System.Type type, object instance);
    }
}
