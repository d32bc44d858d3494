/*
 * Holds the outcome of one license check as an integer code, plus an optional license id,
 * restriction details and exception. It turns that outcome into a TorsavexLicenseException or a
 * LicenseValidationResult. Code 1 alone means valid; GetState maps codes 2–13 to LicenseStatus
 * values, and any other code, such as 0, becomes InternalError. The factory methods build states
 * from restriction results or exceptions, while ValidationStates holds shared instances for fixed
 * outcomes.
 */
namespace Torsavex.Licensing
{
    using System;

    internal sealed class ValidationState
    {
        /// <summary>
        /// Codes follow GetState: 1 valid, 5 bad restriction format, 7 invalid restriction, 11
        /// restriction expired, and so on.
        /// </summary>
        private int state;

        private string licenseId;

        private string restrictionId;
        private string restrictionName;

        private Exception exception;

        public string LicenseId
        {
            get { return licenseId; }
            set { licenseId = value; }
        }

        public string RestrictionId
        {
            set { restrictionId = value; }
        }

        public string RestrictionName
        {
            get { return restrictionName; }
            set { restrictionName = value; }
        }

        public Exception Exception
        {
            get { return exception; }
            set { exception = value; }
        }

        /// <summary>
        /// Code 7 with the restriction name set means GetLicenseException uses this exception's
        /// message as the error text.
        /// </summary>
        public static ValidationState CreateException(Restriction restriction, Exception ex)
        {
            return new ValidationState(7)
            {
                RestrictionId = restriction.Id,
                RestrictionName = restriction.Name,
                Exception = ex
            };
        }

        /// <summary>
        /// Valid returns the shared instance with no restriction data. BadFormat gives 5, Expired
        /// 11 and Invalid 7; any other result throws before the restriction is touched. The second
        /// switch covers the same three cases, so every new state also gets the name and exception.
        /// </summary>
        public static ValidationState Create(Restriction restriction, global::Torsavex.Licensing.ValidationResult result, Exception exception = null)
        {
            if (result == global::Torsavex.Licensing.ValidationResult.Valid)
            {
                return ValidationStates.Valid;
            }

            ValidationState state = null;

            switch (result)
            {
                case global::Torsavex.Licensing.ValidationResult.BadFormat:
                    state = new ValidationState(5);
                    break;

                case global::Torsavex.Licensing.ValidationResult.Expired:
                    state = new ValidationState(11);
                    break;

                case global::Torsavex.Licensing.ValidationResult.Invalid:
                    state = new ValidationState(7);
                    break;

                default:
                    throw new ArgumentException("Result");
            }

            state.RestrictionId = restriction.Id;
            switch (result)
            {
                case global::Torsavex.Licensing.ValidationResult.BadFormat:
                case global::Torsavex.Licensing.ValidationResult.Expired:
                case global::Torsavex.Licensing.ValidationResult.Invalid:
                    state.RestrictionName = restriction.Name;
                    state.Exception = exception;
                    break;

                default:
                    break;
            }

            return state;
        }

        /// <summary>
        /// Code 0 has no case in GetState, so it reports InternalError. The exception field is set
        /// directly and no restriction name is set.
        /// </summary>
        public static ValidationState CreateException(Exception ex)
        {
            return new ValidationState(0)
            {
                exception = ex,
            };
        }

        public ValidationState(int state)
        {
            this.state = state;
        }

        /// <summary>
        /// A null license id becomes an empty string, and the restriction name is carried into the
        /// result.
        /// </summary>
        public global::Torsavex.Licensing.LicenseValidationResult GetValidationResult()
        {
            var id = this.licenseId ?? string.Empty;
            var vex = this.GetLicenseException();
            return new global::Torsavex.Licensing.LicenseValidationResult(id, vex)
            {
                Restriction = restrictionName
            };
        }

        internal bool IsValid()
        {
            return state == 1;
        }

        /// <summary>
        /// An explicit inner exception wins and pairs with the status alone. With a restriction
        /// name set, InvalidRestriction uses the stored exception's message or a generic text, and
        /// RestrictionExpired gives a fixed text; for example, code 11 with name "Trial" gives
        /// "Restriction 'trial' has been expired." Other cases wrap the stored exception, or else
        /// only the status.
        /// </summary>
        public Exception GetLicenseException(Exception innerException = null)
        {
            if (innerException != null)
            {
                return new TorsavexLicenseException(GetState(), innerException);
            }

            var state = GetState();
            if (!string.IsNullOrEmpty(restrictionName))
            {
                switch (state)
                {
                    case global::Torsavex.Licensing.LicenseStatus.InvalidRestriction:
                        if (this.exception != null)
                        {
                            return new TorsavexLicenseException(this.exception.Message);
                        }

                        return new TorsavexLicenseException(
                            string.Format("Restriction '{0}' is not valid.", restrictionName.ToLowerInvariant()));
                    case global::Torsavex.Licensing.LicenseStatus.RestrictionExpired:
                        return new TorsavexLicenseException(
                            string.Format("Restriction '{0}' has been expired.", restrictionName.ToLowerInvariant()));
                }
            }

            if (exception != null)
            {
                return new TorsavexLicenseException(GetState(), exception);
            }

            // innerException is always null at this point, since a non-null value returned
            // earlier.
            return new TorsavexLicenseException(state, innerException);
        }

        /// <summary>
        /// Code 1 has no case, so a Valid state asked for an exception reports InternalError.
        /// </summary>
        private global::Torsavex.Licensing.LicenseStatus GetState()
        {
            switch (state)
            {
                case 2:
                    return global::Torsavex.Licensing.LicenseStatus.AssemblyNotLicensed;

                case 3:
                    return global::Torsavex.Licensing.LicenseStatus.AssemblyNotSigned;

                case 4:
                    return global::Torsavex.Licensing.LicenseStatus.BadLicenseFormat;

                case 5:
                    return global::Torsavex.Licensing.LicenseStatus.BadRestrictionFormat;

                case 6:
                    return global::Torsavex.Licensing.LicenseStatus.ComponentNotLicensed;

                case 7:
                    return global::Torsavex.Licensing.LicenseStatus.InvalidRestriction;

                case 8:
                    return global::Torsavex.Licensing.LicenseStatus.InvalidSignature;

                case 9:
                    return global::Torsavex.Licensing.LicenseStatus.LicenseExpired;

                case 12:
                    return global::Torsavex.Licensing.LicenseStatus.NoSignature;

                case 10:
                    return global::Torsavex.Licensing.LicenseStatus.NoPublicKey;

                case 11:
                    return global::Torsavex.Licensing.LicenseStatus.RestrictionExpired;

                case 13:
                    return global::Torsavex.Licensing.LicenseStatus.TimeRollback;

                default:
                    return global::Torsavex.Licensing.LicenseStatus.InternalError;
            }
        }
    }
}
