/*
 * Validation exception whose message is the resource text requiring the value to be false.
 */
namespace Torsavex.Licensing
{
    internal sealed class ValueNotFalseException : ValueValidationException
    {
        public ValueNotFalseException() : base(Resources.TheValueMustBeFalse) { }
    }
}
