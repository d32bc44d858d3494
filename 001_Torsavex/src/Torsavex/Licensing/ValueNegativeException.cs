/*
 * Validation exception whose message is the resource text requiring a value of zero or more.
 */
namespace Torsavex.Licensing
{
    internal sealed class ValueNegativeException : ValueValidationException
    {
        public ValueNegativeException() : base(Resources.TheValueMustBeGreaterThanOrEqualToZero) { }
    }
}
