/*
 * Shared ValidationState instances for outcomes that need no per-call data, plus a helper that
 * throws for any state that is not valid. Codes 5, 7 and 11 are absent, because restriction
 * failures are built per restriction by ValidationState.Create.
 */
namespace Torsavex.Licensing
{
    internal sealed class ValidationStates
    {
        public static ValidationState Valid = new ValidationState(1);
        public static ValidationState LicenseAssemblyNotLicensed = new ValidationState(2);
        public static ValidationState AssemblyNotSigned = new ValidationState(3);
        public static ValidationState BadLicenseFormat = new ValidationState(4);
        public static ValidationState ComponentNotLicensed = new ValidationState(6);
        public static ValidationState InvalidSig = new ValidationState(8);
        public static ValidationState LicenseExpired = new ValidationState(9);
        public static ValidationState NoPubKey = new ValidationState(10);
        public static ValidationState NoSig = new ValidationState(12);
        public static ValidationState SystemTimeRollback = new ValidationState(13);

        /// <summary>
        /// A valid state returns silently; any other state throws its GetLicenseException result
        /// with no inner exception.
        /// </summary>
        public static void ThrowIfNotValid(ValidationState state)
        {
            if (!state.IsValid())
            {
                throw state.GetLicenseException();
            }
        }
    }
}
