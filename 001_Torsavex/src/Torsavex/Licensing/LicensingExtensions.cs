namespace Torsavex.Licensing
{
    /// <summary>
    /// Contains extension methods that enhance Licensing's capability.
    /// </summary>
    internal static class LicensingExtensions
    {
        /// <summary>
        /// Returns true if array is null or count equals 0
        /// </summary>
        public static bool IsNullOrEmpty<T>(this T[] input)
        {
            // A null array short-circuits before Length is read, so this never throws on null.
            return input == null || input.Length == 0;
        }
    }
}
