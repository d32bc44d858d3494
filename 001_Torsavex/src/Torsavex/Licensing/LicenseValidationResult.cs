using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// The failure of one licence among several that were checked.
    /// </summary>
    internal sealed class LicenseValidationResult
    {
        private readonly string licenseId;
        private readonly Exception exception;

        public LicenseValidationResult(string licenseId, Exception exception)
        {
            this.licenseId = licenseId;
            this.exception = exception;
        }

        public string LicenseId
        {
            get { return licenseId; }
        }

        public Exception Exception
        {
            get { return exception; }
        }

        public string Restriction { get; set; }
    }
}
