namespace Torsavex.Licensing
{
    /// <summary>
    /// RSA key mismatch exception.
    /// </summary>
    internal sealed class RsaKeyMismatchException : TorsavexException
    {
        #region Constructor
        /// <summary>
        /// Initialize RsaKeyMismatchException.
        /// </summary>
        public RsaKeyMismatchException() :
            base("The RSA key is mismatch.")
        {
        }
        #endregion
    }
}
