/*
 * Turns licensing status values into fixed English messages and builds two keyed, formatted
 * strings. A status that is not listed and a key that is not recognized both produce an empty
 * string, not null or an exception.
 */
using Torsavex.Licensing;

internal static class LicenseMessages
{
    public static string GetStatusMessage(LicenseStatus status)
    {
        switch (status)
        {
            case LicenseStatus.InternalError:
                return "Internal error.";
            case LicenseStatus.TimeRollback:
                return "System time-rollback detected.";
            case LicenseStatus.LicenseExpired:
                return "License expired.";
            case LicenseStatus.BadLicenseFormat:
                return "Bad license format.";
            case LicenseStatus.AssemblyNotLicensed:
                return "Component not licensed.";
            case LicenseStatus.AssemblyNotSigned:
                return "Component is not strongly signed.";
            case LicenseStatus.NoSignature:
                return "No license file signature found.";
            case LicenseStatus.NoPublicKey:
                return "No signature public key found.";
            case LicenseStatus.InvalidSignature:
                return "Signature verification failed.";
            case LicenseStatus.BadRestrictionFormat:
                return "Bad restriction format.";
            case LicenseStatus.InvalidRestriction:
                return "Invalid restriction.";
            case LicenseStatus.RestrictionExpired:
                return "Restriction expired.";
            case LicenseStatus.ComponentNotLicensed:
                return "Assemblies belonging to the application were not found in the license file.";
            case LicenseStatus.MultipleLicenseValidationErrors:
                return "Multiple License Validation errors were found.";
            // Callers can treat an empty result as meaning there is no message text for that
            // status.
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Only "SerialNumber" and "Runtime" are recognized, matched exactly and case-sensitively; for
    /// example, FormatMessage("Runtime", "4.0") returns "Runtime version 4.0".
    /// </summary>
    public static string FormatMessage(string key, params object[] args)
    {
        string format = null;
        if (key == "SerialNumber")
            format = "{0}";
        else if (key == "Runtime")
            format = "Runtime version {0}";
        // Both recognized formats reference {0}, so calling either key with no arguments makes
        // string.Format throw a FormatException, while an unrecognized key never reaches
        // string.Format.
        return format == null ? string.Empty : string.Format(format, args);
    }
}
