using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Torsavex exception.
    /// </summary>
    internal class TorsavexException : Exception
    {
        #region Constructor
        /// <summary>
        /// Initialize TorsavexException with a specified error message.
        /// </summary>
        /// <param name="errorMessage">
        /// The error message that explaines the reason for exception.
        /// </param>
        public TorsavexException(string errorMessage) : base(errorMessage)
        {
        }

        /// <summary>
        /// Initialize TorsavexException with a specified error code.
        /// </summary>
        /// <param name="errorCode">
        /// The error code that indicates the reason for exception.
        /// </param>
        public TorsavexException(int errorCode) :
            base($"Licensing library returns exception with code {errorCode}")
        {
        }
        #endregion
    }
}
