using System;

namespace HardwareId
{
    /// <summary>
    /// Exception relative to az approach for creating a machine specific
    /// string.
    /// </summary>
    internal class HardwareIdException : Exception
    {
        #region Public constructors

        /// <summary>
        /// Builds an exception with the specified message.
        /// </summary>
        /// <param name="message">
        /// The exception message.
        /// </param>
        public HardwareIdException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Builds a standard exception based on the specified error code.
        /// </summary>
        /// <param name="errorCode">
        /// The error code.
        /// </param>
        public HardwareIdException(int errorCode)
            : base(string.Format(@"The expected GPO value should be greater than 0. Call failed with the code {0}", errorCode))
        {
        }

        #endregion
    }

    /// <summary>
    /// Exception relative to az hardware id source which is not supported.
    /// </summary>
    internal sealed class HardwareIdNotSupportedException : HardwareIdException
    {
        #region Public constructors

        /// <summary>
        /// Builds a new instance of the
        /// <see cref="HardwareIdNotSupportedException"/> class.
        /// </summary>
        public HardwareIdNotSupportedException()
            : base(@"The specified hardware id source type is not supported.")
        {
        }

        #endregion
    }

    /// <summary>
    /// Exception relative to az hardware id source which does not exist anymore.
    /// </summary>
    internal sealed class HardwareIdSourceDoesNotExistException : HardwareIdException
    {
        #region Public constructors

        /// <summary>
        /// Builds a new instance of the <see cref="HardwareIdSourceDoesNotExistException"/> class.
        /// </summary>
        public HardwareIdSourceDoesNotExistException()
            : base(@"The specified hardware id source type has not been found in system.")
        {
        }

        #endregion
    }

    /// <summary>
    /// Exception relative to az hardware id source which could not be read.
    /// </summary>
    internal sealed class HardwareIdReadException : HardwareIdException
    {
        #region Public constructors

        /// <summary>
        /// Builds a new instance of the <see cref="HardwareIdReadException"/> class.
        /// </summary>
        public HardwareIdReadException()
            : base(@"The specified hardware id source could not be read.")
        {
        }

        #endregion
    }

    /// <summary>
    /// Exception relative to az hardware id which is not valid.
    /// </summary>
    internal sealed class HardwareIdInvalidException : HardwareIdException
    {
        #region Public constructors

        /// <summary>
        /// Builds a new instance of the <see cref="HardwareIdInvalidException"/> class.
        /// </summary>
        public HardwareIdInvalidException()
            : base(@"The specified hardware id is not valid.")
        {
        }

        #endregion
    }
}
