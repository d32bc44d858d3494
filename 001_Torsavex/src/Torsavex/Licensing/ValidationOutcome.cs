using System;

namespace Torsavex.Licensing
{
    /// <summary>
    ///     Contains the result of a license validation.
    /// </summary>
    internal sealed class ValidationOutcome
    {
        /// <summary>
        /// Set only by the constructor, so AuthenticationResult never changes for an instance.
        /// </summary>
        private int status;

        private string hardwareId;
        private string hardwareMac;
        private Exception error;
        private ILicense license;

        /// <summary>
        ///     Gets the authentication result.
        /// </summary>
        public int AuthenticationResult
        {
            get => status;
        }

        /// <summary>
        ///     Gets or sets a string that represents the hardware that generated this result.
        /// </summary>
        public string HardwareId
        {
            get => hardwareId;
            set => hardwareId = value;
        }

        /// <summary>
        ///     Gets or sets a string that represents the hashed message authentication code of the hardware that
        ///     generated this result.
        /// </summary>
        public string HardwareMac
        {
            get => hardwareMac;
            set => hardwareMac = value;
        }

        /// <summary>
        ///     Gets or sets the <see cref="Exception" /> instance that represents the result of the validation.
        /// </summary>
        public Exception ValidationResult
        {
            get => error;
            set => error = value;
        }

        /// <summary>
        ///     Gets or sets the license associated with the result.
        /// </summary>
        public ILicense License
        {
            get => license;

            set => license = value;
        }

        /// <summary>
        ///     Creates a result for a restriction from an exception.
        /// </summary>
        public static ValidationOutcome SetCustomStatus(Restriction license, Exception result, ILicense hostLicense = null)
        {
            // The overload is chosen by the static type of the second argument: Exception here,
            // ValidationResult below.
            var args = new object[] { license, result, hostLicense };
            return (ValidationOutcome)kqbemosj.uivysoxr(3277381, null, null, args);
        }

        /// <summary>
        ///     Creates a result for a restriction from a <see cref="Torsavex.Licensing.ValidationResult" />.
        /// </summary>
        public static ValidationOutcome SetCustomStatus(Restriction license, ValidationResult result, ILicense hostLicense = null, Exception ex = null)
        {
            var args = new object[] { license, result, hostLicense, ex };
            return (ValidationOutcome)kqbemosj.uivysoxr(3278823, null, null, args);
        }

        /// <summary>
        /// Builds an outcome from an exception alone, with no Restriction. hostLicense defaults to
        /// null.
        /// </summary>
        public static ValidationOutcome CreateFailure(Exception result, ILicense hostLicense = null)
        {
            var args = new object[] { result, hostLicense };
            return (ValidationOutcome)kqbemosj.uivysoxr(3283764, null, null, args);
        }

        public ValidationOutcome(int status)
        {
            this.status = status;
        }

        /// <summary>
        ///     Verifies that the specified license is valid.
        /// </summary>
        /// <param name="hostLicense">
        ///     An instance of <see cref="ILicense" />.
        /// </param>
        public ValidationOutcome Verify(ILicense hostLicense)
        {
            var args = new object[] { hostLicense };
            // Passes only hostLicense. The returned outcome may be this instance or another one;
            // callers should use the return value.
            return (ValidationOutcome)kqbemosj.uivysoxr(3405970, null, this, args);
        }

        /// <summary>
        ///     Returns the result of the authentication as a <see cref="LicenseValidationResult"/>.
        /// </summary>
        public LicenseValidationResult ToLicenseValidationResult()
        {
            return (LicenseValidationResult)kqbemosj.uivysoxr(3376916, null, this, null);
        }

        internal bool IsValid()
        {
            // Unboxing to bool throws NullReferenceException if the callee returns null.
            return (bool)kqbemosj.uivysoxr(3362125, null, this, null);
        }

        public Exception ResolveError(Exception exceptionToAssign = null)
        {
            var args = new object[] { exceptionToAssign };
            // exceptionToAssign defaults to null and is passed through as a null element.
            return (Exception)kqbemosj.uivysoxr(3358868, null, this, args);
        }

        private void SetError(Exception exceptionToAssign)
        {
            var args = new object[] { exceptionToAssign };
            kqbemosj.uivysoxr(3358840, null, this, args);
        }

        private LicenseStatus EnsureLicenseStatus()
        {
            return (LicenseStatus)kqbemosj.uivysoxr(3360169, null, this, null);
        }
    }
}
