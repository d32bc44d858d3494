/*
 * Turns license validation outcomes into short text. GetStatusMessage maps each listed
 * LicenseStatus value to a fixed lowercase phrase. FormatMessage recognizes two exact
 * initialization-failure format strings and swaps in a different message template before
 * formatting it with the caller's arguments. An unrecognized status or format yields an empty
 * string.
 */
using Torsavex.Licensing;

/// <summary>
/// Messages for LicenseStatus values.
/// </summary>
internal static class LicenseMessages
{
    public static string GetStatusMessage(LicenseStatus status)
    {
        // Statuses with no case here fall through to the empty string returned below.
        switch (status)
        {
            case LicenseStatus.InternalError:
                return "internal error";

            case LicenseStatus.TimeRollback:
                return "time rollback detected";

            case LicenseStatus.LicenseExpired:
                return "license expired";

            case LicenseStatus.BadLicenseFormat:
                return "invalid license syntax";

            case LicenseStatus.AssemblyNotLicensed:
                return "assembly not licensed";

            case LicenseStatus.AssemblyNotSigned:
                return "assembly not signed";

            case LicenseStatus.NoSignature:
                return "integrity signature not found for license";

            case LicenseStatus.NoPublicKey:
                return "embedded public key not found";

            case LicenseStatus.InvalidSignature:
                return "invalid integrity signature, license tampered with";

            case LicenseStatus.BadRestrictionFormat:
                return "invalid restriction syntax";

            case LicenseStatus.InvalidRestriction:
                return "invalid restriction";

            case LicenseStatus.RestrictionExpired:
                return "restriction expired";

            case LicenseStatus.ComponentNotLicensed:
                return "component not licensed";

            case LicenseStatus.MultipleLicenseValidationErrors:
                return "multiple license validation errors";
        }
        return string.Empty;
    }

    /// <summary>
    /// Matching uses whole-string ordinal equality, so a format that differs by one character
    /// returns empty. The incoming format only selects between the two templates and is never
    /// formatted itself.
    /// </summary>
    public static string FormatMessage(string format, params object[] args)
    {
        const string invalidLicense1 = "License initialization failed (detail={0}).";
        const string invalidLicense2 = "License initialization failed (status={0}, detail={1}).";

        string message;
        // string.Format fills the replacement template, not the incoming format, with args, so
        // argument positions follow this template's placeholders.
        if (format == invalidLicense1)
            message = "Babelcom License: Error occured during licensing. License: InvalidLicense, RestrictionValues, {1}";
        else if (format == invalidLicense2)
            message = "Babelcom License: Error occured during licensing. License: InvalidLicense, {0}, {1}";
        else
            return string.Empty;

        return string.Format(message, args);
    }
}
