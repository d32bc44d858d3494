using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Turns the errors met while reading a licence into licence exceptions.
    /// </summary>
    internal static class LicenseExceptionExtensions
    {
        public static TorsavexLicenseException TranslateException(this Exception exception)
        {
            TorsavexLicenseException licenseException = exception as TorsavexLicenseException;
            return licenseException ?? new TorsavexLicenseException(LicenseStatus.BadLicenseFormat, exception);
        }
    }
}
