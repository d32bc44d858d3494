using System;
using System.Management;

namespace Torsavex.Licensing
{
    #region WindowsException

    internal class WindowsException : Exception
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public WindowsException(string message) : base(message) { }

        #endregion
    }

    #endregion

    #region WindowsPlatformUnsupportedException

    /// <summary>
    /// The current platform is not Windows exception.
    /// </summary>
    internal sealed class WindowsPlatformUnsupportedException : WindowsException
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsPlatformUnsupportedException"/> class.
        /// </summary>
        public WindowsPlatformUnsupportedException() : base("Platform should be Windows.") { }

        #endregion
    }

    #endregion

    #region WindowsManagementException

    internal sealed class WindowsManagementException : WindowsException
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsManagementException"/> class.
        /// </summary>
        public WindowsManagementException() : base("Unable to retrieve Windows Management Instrumentation (WMI) system information.") { }

        #endregion
    }

    #endregion

    internal sealed class WindowsManagementQueryException : WindowsException
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsManagementQueryException"/> class.
        /// </summary>
        public WindowsManagementQueryException() : base("No search results were found to satisfy the management query.") { }

        #endregion
    }

    internal sealed class WindowsNoSearchResultsException : WindowsException
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsNoSearchResultsException"/> class.
        /// </summary>
        public WindowsNoSearchResultsException() : base("No search results were found.") { }

        #endregion
    }
}
