/*
 * Holds shared ValidationOutcome instances under fixed names in public static fields, plus a
 * static Handle method that forwards one outcome to kqbemosj.uivysoxr.
 */
namespace Torsavex.Licensing
{
    internal sealed class ValidationOutcomes
    {
        /// <summary>
        /// These fields are not readonly, so any code that can see the class may reassign them, and
        /// reads return null until a field is assigned.
        /// </summary>
        public static ValidationOutcome Valid;

        public static ValidationOutcome Invalid;

        public static ValidationOutcome NotValidated;

        public static ValidationOutcome Undetermined;

        public static ValidationOutcome Activation;

        public static ValidationOutcome DisallowedType;

        public static ValidationOutcome CommunicationError;

        public static ValidationOutcome KeyMismatch;

        public static ValidationOutcome ReturnedFromFile;

        public static ValidationOutcome InvalidFeature;

        /// <summary>
        /// Runs once, before the first access to any static member. If its forwarded call throws,
        /// every later access raises TypeInitializationException.
        /// </summary>
        static ValidationOutcomes()
        {
            kqbemosj.uivysoxr(3360588, null, null, null);
        }

        /// <summary>
        ///     Handles a validation result.
        /// </summary>
        /// <param name="validationResult">
        ///     The validation result to handle.
        /// </param>
        public static void Handle(ValidationOutcome validationResult)
        {
            var args = new object[] { validationResult };
            kqbemosj.uivysoxr(3360002, null, null, args);
        }
    }
}
