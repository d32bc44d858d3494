/*
 * Holds the outcome of one license check as an integer status code, with optional restriction
 * details and a captured exception, and converts it into public results. FromResult maps a
 * restriction's ValidationResult to a code, and FromException wraps a thrown error under code 0.
 * ToValidationResult and ToException turn the code into a LicenseStatus through GetStatus. Only
 * code 1 counts as valid, and kubsfloj keeps shared instances for the fixed codes.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class kubsfloi
    {
        /// <summary>
        /// Status code read by IsValid and GetStatus; it is set only by the constructor.
        /// </summary>
        int status;
        string id;
        string name;
        string restriction;
        Exception licenseException;

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string Name
        {
            set
            {
                name = value;
            }
        }

        public string Restriction
        {
            get
            {
                return restriction;
            }
            set
            {
                restriction = value;
            }
        }

        public Exception LicenseException
        {
            get
            {
                return licenseException;
            }
            set
            {
                licenseException = value;
            }
        }

        public static kubsfloi FromResult(Restriction restriction, ValidationResult result)
        {
            kubsfloi validation;

            switch (result)
            {
                case ValidationResult.Valid:
                    // A valid result reuses the shared kubsfloj.Valid instance, so no restriction
                    // details are copied onto it.
                    return kubsfloj.Valid;

                case ValidationResult.BadFormat:
                    // BadFormat becomes 5 (BadRestrictionFormat), Expired becomes 11
                    // (RestrictionExpired) and Invalid becomes 7 (InvalidRestriction); any other
                    // enum value throws ArgumentException.
                    validation = new kubsfloi(5);
                    break;

                case ValidationResult.Expired:
                    validation = new kubsfloi(11);
                    break;

                case ValidationResult.Invalid:
                    validation = new kubsfloi(7);
                    break;

                default:
                    throw new ArgumentException(kubsflzz.faodgjsb("Unexpected validation result.", 62964));
            }

            // The restriction's Id is stored in the write-only Name and its Name in Restriction.
            // Id stays unset on this path, so ToValidationResult reports an empty id for these
            // results.
            validation.Name = restriction.Id;
            validation.Restriction = restriction.Name;
            return validation;
        }

        public static kubsfloi FromException(Exception exception)
        {
            // Code 0 has no case in GetStatus, so an error wrapped here is reported with
            // LicenseStatus.InternalError.
            return new kubsfloi(0)
            {
                LicenseException = exception
            };
        }

        public kubsfloi(int status)
        {
            this.status = status;
        }

        public LicenseValidationResult ToValidationResult()
        {
            // A null Id is replaced by an empty string before the LicenseValidationResult is
            // built. The result always carries an exception object from ToException, whatever the
            // code.
            var id = Id;

            if (id == null)
            {
                id = string.Empty;
            }

            return new LicenseValidationResult(id, ToException())
            {
                Restriction = Restriction
            };
        }

        internal bool IsValid()
        {
            return status == 1;
        }

        /// <summary>
        /// An explicit inner exception takes precedence over the stored LicenseException. With
        /// neither, the last return passes a null inner exception, because the argument is null
        /// there.
        /// </summary>
        public Exception ToException(Exception exception = null)
        {
            if (exception != null)
            {
                return new TorsavexLicenseException(GetStatus(), exception);
            }

            if (LicenseException != null)
            {
                return new TorsavexLicenseException(GetStatus(), LicenseException);
            }

            return new TorsavexLicenseException(GetStatus(), exception);
        }

        /// <summary>
        /// Codes 1, 0 and any unlisted value fall to InternalError. Code 9 yields LicenseExpired,
        /// while 11 yields RestrictionExpired.
        /// </summary>
        LicenseStatus GetStatus()
        {
            switch (status)
            {
                case 2:
                    return LicenseStatus.AssemblyNotLicensed;
                case 3:
                    return LicenseStatus.AssemblyNotSigned;
                case 4:
                    return LicenseStatus.BadLicenseFormat;
                case 5:
                    return LicenseStatus.BadRestrictionFormat;
                case 6:
                    return LicenseStatus.ComponentNotLicensed;
                case 7:
                    return LicenseStatus.InvalidRestriction;
                case 8:
                    return LicenseStatus.InvalidSignature;
                case 9:
                    return LicenseStatus.LicenseExpired;
                case 12:
                    return LicenseStatus.NoSignature;
                case 10:
                    return LicenseStatus.NoPublicKey;
                case 11:
                    return LicenseStatus.RestrictionExpired;
                case 13:
                    return LicenseStatus.TimeRollback;
                default:
                    return LicenseStatus.InternalError;
            }
        }
    }
}
