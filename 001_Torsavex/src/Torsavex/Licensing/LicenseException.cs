/*
 * Base exception for licensing failures, built from a message, a message and inner exception, or a
 * number.
 */
using System;

namespace Torsavex.Licensing
{
    internal class LicenseException : Exception
    {
        public LicenseException(string message)
            : base(message)
        {
        }

        public LicenseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The number is put into a format template read from StringUtil.
        /// </summary>
        public LicenseException(int message)
            : base(string.Format(StringUtil.Get(24263), message))
        {
        }
    }
}
