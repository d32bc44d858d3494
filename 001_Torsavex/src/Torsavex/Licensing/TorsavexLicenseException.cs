using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Thrown when a licence fails validation.
    /// </summary>
    internal class TorsavexLicenseException : LicenseException
    {
        private readonly LicenseStatus status;

        public TorsavexLicenseException(LicenseStatus status)
            : this(status, LicenseStatusUtility.GetDefaultLicenseStatusDetails(status), null)
        {
        }

        public TorsavexLicenseException(string message)
            : this(LicenseStatus.InternalError, message, null)
        {
        }

        public TorsavexLicenseException(LicenseStatus status, string message)
            : this(status, message, null)
        {
        }

        public TorsavexLicenseException(LicenseStatus status, Exception innerException)
            : this(status, LicenseStatusUtility.GetDefaultLicenseStatusDetails(status), innerException)
        {
        }

        private TorsavexLicenseException(LicenseStatus status, string message, Exception innerException)
            : base(message, innerException)
        {
            this.status = status;
        }

        public LicenseStatus Status
        {
            get { return status; }
        }
    }
}
