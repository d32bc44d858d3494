namespace Torsavex.Licensing
{
    /// <summary>
    /// Invaild parameter exception.
    /// </summary>
    internal sealed class InvalidParameterException : TorsavexException
    {
        #region Constructor
        /// <summary>
        /// Initialize InvalidParameterException.
        /// </summary>
        public InvalidParameterException() :
            base("There is at least one invalid parameter.")
        {
        }
        #endregion
    }
}
