namespace Torsavex.Licensing
{
    /// <summary>
    /// Encapsulates methods useful to this licensing framework.
    /// </summary>
    internal static class LicenseHelper
    {
        /// <summary>
        /// Resolves the target of the specified <paramref name="restriction"/> for the <paramref name="environment"/>.
        /// </summary>
        /// <param name="restriction">The restriction.</param>
        /// <param name="environment">The environment.</param>
        /// <returns>The target of the restriction.</returns>
        public static string ResolveTarget(Restriction restriction, IEnvironmentInformation environment)
        {
            // The method is static, so null is passed as the instance. Arguments are passed in the
            // order restriction then environment.
            return (string)gaohjexx.ioqrfqgq(4356228, null, null, new object[] { restriction, environment });
        }
    }
}
