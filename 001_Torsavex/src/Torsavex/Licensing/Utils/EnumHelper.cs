/*
 * Turns license statuses into fixed display strings and formats messages, returning the format
 * untouched when no arguments are passed.
 */
using System;

namespace Torsavex.Licensing.Utils
{
    using Torsavex.Licensing;

    internal static class EnumHelper
    {
        public static string GetDescription(LicenseStatus status)
        {
            switch (status)
            {
                case LicenseStatus.Invalid:
                    return "Invalid";
                case LicenseStatus.Valid:
                    return "Valid";
                case LicenseStatus.Expired:
                    return "Expired";
            }

            // Any value outside the three listed cases, such as an undefined number cast to the
            // enum, reaches this throw.
            throw new ArgumentException("The status is not supported.");
        }

        public static string Format(string format, params object[] args)
        {
            // So Format("{0}") returns "{0}" instead of throwing FormatException.
            if (args == null || args.Length == 0)
                return format;

            return String.Format(format, args);
        }
    }
}
