/*
 * Defines the licensing exception types. LicensingException can carry a numeric error code, and
 * its message text is then looked up through ErrorMessages. LicenseValidationException always
 * passes code 13 and also keeps the validation errors that caused it.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;

namespace G3
{
    internal sealed class LicenseValidationException : LicensingException
    {
        private IEnumerable<ValidationError> errors;

        /// <summary>
        /// A null errors sequence is rejected before anything is stored. Message comes from
        /// ErrorMessages.GetMessageText(13).
        /// </summary>
        public LicenseValidationException(IEnumerable<ValidationError> errors) : base(13)
        {
            if (errors == null)
                throw new ArgumentNullException(StringTable.Get("", 62930));

            this.errors = errors;
        }
    }
    internal class LicensingException : Exception
    {
        /// <summary>
        /// Stays 0 unless a constructor that takes a code sets it.
        /// </summary>
        private readonly int exceptionErrorCode;
        private Type type;
        private object value;

        public LicensingException()
        { }

        public LicensingException(string message)
            : base(message)
        {
        }

        public LicensingException(string message, Exception inner)
            : base(message, inner)
        { }

        public LicensingException(int exceptionCode)
            : base(ErrorMessages.GetMessageText(exceptionCode))
        {
            this.exceptionErrorCode = exceptionCode;
        }

        public LicensingException(int exceptionCode, Exception inner)
            : base(ErrorMessages.GetMessageText(exceptionCode), inner)
        {
            this.exceptionErrorCode = exceptionCode;
        }

        /// <summary>
        /// Ties the failure to a type and instance. The message is used as given rather than looked
        /// up, and the code is set to 0.
        /// </summary>
        public LicensingException(Type type, object instance, string message, Exception inner)
            : base(message, inner)
        {
            this.type = type;
            this.exceptionErrorCode = 0;
            this.value = instance;
        }
    }
}
