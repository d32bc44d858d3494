namespace Torsavex.Licensing
{
    /// <summary>
    /// Converts license documents to byte arrays
    /// </summary>
    internal sealed class LicenseDocumentEncoder
    {
        /// <summary>
        /// Starts as false in every new encoder.
        /// </summary>
        private bool _encoded;

        public LicenseDocumentEncoder()
        {
        }
    }
}
