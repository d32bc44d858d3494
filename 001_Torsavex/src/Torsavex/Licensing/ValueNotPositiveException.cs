/*
 * Validation exception whose message is the resource text requiring a value greater than zero.
 */
namespace Torsavex.Licensing
{
    internal sealed class ValueNotPositiveException : ValueValidationException
    {
        public ValueNotPositiveException() : base(Resources.TheValueMustBeGreaterThanZero) { }
    }
}
