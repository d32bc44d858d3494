namespace Torsavex.Licensing
{
    /// <summary>
    /// System clock overflow exception.
    /// </summary>
    internal sealed class SystemClockOverflowException : TorsavexException
    {
        #region Constructor
        /// <summary>
        /// Initialize SystemClockOverflowException.
        /// </summary>
        public SystemClockOverflowException() :
            base("System clock is overflow.")
        {
        }
        #endregion
    }
}
