/*
 * Turns licensing outcomes into default English text. One method maps each LicenseStatus value to
 * a fixed sentence. The other picks a message template by string key and fills it with arguments
 * from the caller. Both return string.Empty rather than null for input they do not recognise, so
 * callers can show the result directly.
 */
namespace Torsavex.Licensing
{
    internal static class LicenseStatusUtility
    {
        /// <summary>
        /// Each listed status gets a fixed sentence; any value without a case falls to the default
        /// and yields string.Empty.
        /// </summary>
        public static string GetDefaultLicenseStatusDetails(LicenseStatus licenseStatus)
        {
            switch (licenseStatus)
            {
                case LicenseStatus.InternalError:
                    return "An internal licensing error has occurred.";
                case LicenseStatus.TimeRollback:
                    return "A time rollback has been detected.";
                case LicenseStatus.LicenseExpired:
                    return "Could not find a license that has not expired.";
                case LicenseStatus.BadLicenseFormat:
                    return "The license has a bad format.";
                case LicenseStatus.AssemblyNotLicensed:
                    return "Could not find a license that applies to the assembly.";
                case LicenseStatus.AssemblyNotSigned:
                    return "The assembly is not strongly-named.";
                case LicenseStatus.NoSignature:
                    return "The license does not contain a signature.";
                case LicenseStatus.NoPublicKey:
                    return "The license's public key could not be validated.";
                case LicenseStatus.InvalidSignature:
                    return "The license's signature could not be validated.";
                case LicenseStatus.BadRestrictionFormat:
                    return "A license restriction has a bad format.";
                case LicenseStatus.InvalidRestriction:
                    return "A license restriction could not be interpreted.";
                case LicenseStatus.RestrictionExpired:
                    return "A license restriction expired.";
                case LicenseStatus.ComponentNotLicensed:
                    return "Could not find a license that applies to the specified component.";
                case LicenseStatus.MultipleLicenseValidationErrors:
                    return "Multiple license validation errors occurred.";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only two keys are recognised; any other key, null included, returns string.Empty without
        /// reading args.
        /// </summary>
        public static string GetDefaultRestrictionStatusMessage(string messageFormatKey, params object[] args)
        {
            string format = null;
            
            if (messageFormatKey == "IDS_RESTRICTIONSTATUS_INFO_TIME_RESTRICTION_VALID")
            {
                // args[0] is inserted twice, between the expiry sentence and the warning, so it
                // works as a separator the caller chooses; one argument is enough for this key.
                format = "This license will never expire.{0}{0}" +
                    "*** WARNING *** It is a violation of the license agreement to redistribute " +
                    "or resell code linked to this assembly. If you expects to use this assembly " +
                    "outside of an application you distribute, please contact Torsavex to obtain " +
                    "an appropriate distribution license.";
            }
            else if (messageFormatKey == "IDS_RESTRICTIONSTATUS_INFO_TIME_RESTRICTION_WARNING_EXPIRING_IN_DAYS")
            {
                // Only index 1 is read, so the day count must be the second argument: args (x, 30)
                // gives "This license will expire in 30 days.", while a single argument makes
                // string.Format throw FormatException.
                format = "This license will expire in {1} days.";
            }

            // An unknown key leaves format null, and returning here keeps string.Format from
            // throwing on a null format.
            if (format == null)
            {
                return string.Empty;
            }

            return string.Format(format, args);
        }
    }
}
