/*
 * Base validation exception built either from a ready message or from an integer formatted into
 * the out-of-range resource text.
 */
using System;

namespace Torsavex.Licensing
{
    internal class ValueValidationException : Exception
    {
        public ValueValidationException(string message) : base(message) { }
        
        public ValueValidationException(int value) : base(string.Format(Resources.NumericValueIsOutsideOfRangeFormat, value)){}
    }
}
