using System;
using System.Xml;

namespace Torsavex.Licensing.Utils
{
    /// <summary>
    /// Represents an LicenseProvider exception.
    /// </summary>
    internal sealed class XmlProviderException : Exception
    {
        /// <summary>
        /// Stays 0 when the constructor takes no line number, and Message uses that value to leave
        /// the line text out.
        /// </summary>
        private int _lineNumber;

        /// <summary>
        /// Gets the line number where the exception occurred in the Xml document.
        /// </summary>
        /// <value>The line number where the exception occurred in the Xml document.</value>
        public int LineNumber
        {
            get
            {
                return _lineNumber;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlProviderException"/> class.
        /// </summary>
        /// <param name="message">The <see cref="String"/> that describes the error.</param>
        public XmlProviderException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlProviderException"/> class.
        /// </summary>
        /// <param name="message">The <see cref="String"/> that describes the error.</param>
        /// <param name="lineNumber">The line number where the error occurred. This value is one-based. That is, the first line starts with 1.</param>
        public XmlProviderException(string message,int lineNumber)
            : base(message)
        {
            _lineNumber = lineNumber;
        }

        /// <summary>
        /// Gets a message that describes the current exception.
        /// </summary>
        /// <value>The message that describes the error, with the line number if  it is available.</value>
        public override string Message
        {
            get
            {
                // Only positive line numbers are reported, since the value is one-based and 0 or
                // less means unknown.
                if (LineNumber > 0)
                {
                    return base.Message + "\n" + String.Format("The line number of the error within the xml document is {0}.", LineNumber);
                }
                else
                {
                    return base.Message;
                }
            }
        }
    }
}
