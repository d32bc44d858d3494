namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides a default Torsavex license context.
    /// </summary>
    sealed class DefaultLicenseContext : TorsavexLicenseContext
    {
        /// <summary>
        /// Gets the context name, which is always "Torsavex".
        /// </summary>
        public override string ContextName => "Torsavex";
    }
}
