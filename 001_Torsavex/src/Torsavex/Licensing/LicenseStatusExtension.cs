using System.Resources;

namespace Torsavex.Licensing;

/// <summary> A license status extension class. </summary>
internal static class LicenseStatusExtension
{
    /// <summary> Retrieves a localized version of a languageIndependentMessage key or an empty string if one is not
    /// found. </summary>
    /// <param name="value"> A LicenseStatus to act on. </param>
    /// <returns> A string. </returns>
    public static string GetMessageKey(Torsavex.Licensing.LicenseStatus value)
    {
        switch (value)
        {
            case Torsavex.Licensing.LicenseStatus.NoPublicKey:
            case Torsavex.Licensing.LicenseStatus.NoSignature:
                return LicenseMessages.UnsignedLicense;

            case Torsavex.Licensing.LicenseStatus.InvalidSignature:
                return LicenseMessages.LicenseSignedWithInCorrectKey;
            case Torsavex.Licensing.LicenseStatus.InternalError:
                return LicenseMessages.InternalErrorMessage;
            case Torsavex.Licensing.LicenseStatus.TimeRollback:
                return LicenseMessages.DateRolledBackMessage;
            case Torsavex.Licensing.LicenseStatus.LicenseExpired:
                return LicenseMessages.LicenseExpired;
            case Torsavex.Licensing.LicenseStatus.BadLicenseFormat:
                return LicenseMessages.BadLicenseFormat;
            case Torsavex.Licensing.LicenseStatus.AssemblyNotLicensed:
                return LicenseMessages.AssemblyNotLicensed;
            case Torsavex.Licensing.LicenseStatus.AssemblyNotSigned:
                return LicenseMessages.AssemblyNotSigned;
            case Torsavex.Licensing.LicenseStatus.BadRestrictionFormat:
                return LicenseMessages.BadRestrictionFormatMessage;
            case Torsavex.Licensing.LicenseStatus.InvalidRestriction:
                return LicenseMessages.InvalidRestrictionMessage;
            case Torsavex.Licensing.LicenseStatus.RestrictionExpired:
                return LicenseMessages.RestrictionExpiredMessage;
            case Torsavex.Licensing.LicenseStatus.ComponentNotLicensed:
                return LicenseMessages.ComponentNotLicensed;
            case Torsavex.Licensing.LicenseStatus.MultipleLicenseValidationErrors:
                return LicenseMessages.MultipleLicenseValidationErrors;
            default:
                return string.Empty;
        }
    }

    /// <summary> Gets a string with the correct localized and parameterized. </summary>
    /// <param name="languageIndependentMessage"> A language independent key corresponding to a <see
    /// cref="LicenseValidationResult" />. </param>
    /// <param name="parameters"> Parameters corresponding to the localizedMessage Seach Keys Values </param>
    /// <returns> A localized translation with parameters replaced or an empty string if none was found. </returns>
    public static string GetLocalizedMessage(string languageIndependentMessage, params object[] parameters)
    {
        string LocalizedMessage = null;

        if (languageIndependentMessage == LicenseMessages.LicenseExpired) 
            LocalizedMessage = LicenseMessages.LicenseExpired;
        else if (languageIndependentMessage == LicenseMessages.ComponentNotLicensed)
            LocalizedMessage = LicenseMessages.ComponentNotLicensed;

        return LocalizedMessage == null ? string.Empty : string.Format(LocalizedMessage, parameters);
    }
}
