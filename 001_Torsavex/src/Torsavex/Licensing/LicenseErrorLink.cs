/*
 * Links licenses to exceptions through two static calls: AttachError hands an exception and a
 * license to kqbemosj.uivysoxr, and GetLicense passes an exception and casts the reply to
 * ILicense.
 */
namespace Torsavex.Licensing
{
    using System;
    internal static class LicenseErrorLink
    {

        public static void AttachError(Exception exceptionToAssign, ILicense license)
        {
            var args = new object[] { exceptionToAssign, license };
            kqbemosj.uivysoxr(3276827, null, null, args);
        }

        public static ILicense GetLicense(Exception exceptionSource)
        {
            var args = new object[] { exceptionSource };
            return (ILicense)kqbemosj.uivysoxr(3276904, null, null, args);
        }
    }
}
