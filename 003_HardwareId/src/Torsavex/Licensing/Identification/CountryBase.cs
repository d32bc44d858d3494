/*
 * Exception that carries an integer error code, and optionally a Type and a value, alongside the
 * usual message and inner exception.
 */
using System;
namespace Torsavex.Licensing.Identification
{
    internal class CountryBase : Exception
    {
        private readonly int errorCode;
        private Type type;
        private object value;
        public CountryBase() {}
        public CountryBase(string message) : base(message) {}
        public CountryBase(string message, Exception innerException) : base(message, innerException) {}
        /// <summary>
        /// The message comes from Errors.GetErrorMessage for the code. The constructors that take
        /// only a string leave errorCode at its default of 0.
        /// </summary>
        public CountryBase(int errorCode)
            : base(Errors.GetErrorMessage(errorCode))
        {
            this.errorCode = errorCode;
        }
        public CountryBase(int errorCode, Exception innerException)
            : base(Errors.GetErrorMessage(errorCode), innerException)
        {
            this.errorCode = errorCode;
        }
        public CountryBase(int errorCode, string message)
            : base(message)
        {
            this.errorCode = errorCode;
        }
        /// <summary>
        /// Records the offending type and value, and sets the code to 0 explicitly.
        /// </summary>
        public CountryBase(Type type, object value, string message, Exception innerException) : base(message, innerException)
        {
            this.type = type;
            this.value = value;
            this.errorCode = 0;
        }
    }
}
