/*
 * Defines the license server exception family. The base class takes a message, or a numeric code
 * that is formatted into a fixed template. Four sealed subclasses each carry their own fixed
 * message, and HttpClientJsonExtensions raises three of them for mapped service error codes.
 */
#pragma warning disable
using System;

namespace Torsavex.Licensing
{
    internal class LicenseServerException : Exception
    {
        public LicenseServerException(string message) : base(message) { }

        /// <summary>
        /// string.Format puts the code into the stored template, so the template decides where the
        /// number appears.
        /// </summary>
        public LicenseServerException(int code) : this(string.Format(lmsfghmz.obehuwys(6137), code)) { }
    }

    internal sealed class ServerFailureException : LicenseServerException
    {
        public ServerFailureException() : base(lmsfghmz.obehuwys(6093)) { }
    }

    internal sealed class AccountNotFoundException : LicenseServerException
    {
        public AccountNotFoundException() : base(lmsfghmz.obehuwys(5782)) { }
    }

    internal sealed class AccountDisabledException : LicenseServerException
    {
        public AccountDisabledException() : base(lmsfghmz.obehuwys(5740)) { }
    }

    internal sealed class UsageApprovalException : LicenseServerException
    {
        public UsageApprovalException() : base(lmsfghmz.obehuwys(5678)) { }
    }
}
