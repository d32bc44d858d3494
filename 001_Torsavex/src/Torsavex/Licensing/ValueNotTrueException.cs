/*
 * Validation exception whose message is the resource text requiring the value to be true.
 */
namespace Torsavex.Licensing
{
    internal sealed class ValueNotTrueException : ValueValidationException
    {
        public ValueNotTrueException() : base(Resources.TheValueMustBeTrue) { }
    }
}
