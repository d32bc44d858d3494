namespace Torsavex.Licensing
{
    /// <summary>
    /// Check expiration time failed exception.
    /// </summary>
    internal sealed class CheckExpirationTimeFailedException : TorsavexException
    {
        #region Constructor
        /// <summary>
        /// Initialize CheckExpirationTimeFailedException.
        /// </summary>
        public CheckExpirationTimeFailedException() :
            base("Check expiration time failed.")
        {
        }
        #endregion
    }
}
