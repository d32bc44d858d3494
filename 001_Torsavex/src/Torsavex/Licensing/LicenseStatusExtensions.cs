/*
 * Turns license status codes into user-facing text. GetMessage maps a status to its resource
 * string, and ToString builds an "Error code: message" line from caller-supplied values, which are
 * typically a status and its GetMessage text.
 */
namespace Torsavex.Licensing
{
    internal static class LicenseStatusExtensions
    {
        /// <summary>
        /// Any status without a case here, including a numeric value cast to the enum, falls to the
        /// default and returns an empty string rather than throwing.
        /// </summary>
        public static string GetMessage(this LicenseStatus status)
        {
            switch (status)
            {
                case LicenseStatus.InternalError:
                    return AssemblyResources.License_InternalError;

                case LicenseStatus.TimeRollback:
                    return AssemblyResources.License_TimeRollback;

                case LicenseStatus.LicenseExpired:
                    return AssemblyResources.License_Expired;

                case LicenseStatus.BadLicenseFormat:
                    return AssemblyResources.License_BadFormat;

                case LicenseStatus.AssemblyNotLicensed:
                    return AssemblyResources.License_AssemblyNotLicensed;

                case LicenseStatus.AssemblyNotSigned:
                    return AssemblyResources.License_AssemblyNotSigned;

                case LicenseStatus.NoSignature:
                    return AssemblyResources.License_NoSignature;

                case LicenseStatus.NoPublicKey:
                    return AssemblyResources.License_NoPublicKey;

                case LicenseStatus.InvalidSignature:
                    return AssemblyResources.License_InvalidSignature;

                case LicenseStatus.BadRestrictionFormat:
                    return AssemblyResources.License_BadRestrictionFormat;

                case LicenseStatus.InvalidRestriction:
                    return AssemblyResources.License_InvalidRestriction;

                case LicenseStatus.RestrictionExpired:
                    return AssemblyResources.License_RestrictionExpired;

                case LicenseStatus.ComponentNotLicensed:
                    return AssemblyResources.License_UnlicensedComponent;

                case LicenseStatus.MultipleLicenseValidationErrors:
                    return AssemblyResources.License_MultipleValidationErrors;

                default:
                    return string.Empty;
            }
        }

        public static string ToString(string format, params object[] parameters)
        {
            string fmt;
            // An empty format and "G" choose the same pattern; a null or any other format string
            // returns an empty string without formatting anything.
            if (format == string.Empty)
                fmt = "Error {0:D}: {1}";
            else if (format == "G")
                fmt = "Error {0:D}: {1}";
            else
                return string.Empty;

            // The first parameter goes through the D specifier, so it must be an integer or enum.
            // For example, (5, "text") yields "Error 5: text", while fewer than two parameters
            // makes string.Format throw FormatException.
            return string.Format(fmt, parameters);
        }
    }
}
