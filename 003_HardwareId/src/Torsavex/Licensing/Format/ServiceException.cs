/*
 * Carries a service failure message with an integer code, read through Code, and an optional inner
 * exception.
 */
using System;

namespace Torsavex.Licensing.Format {
    internal sealed class ServiceException : Exception {
        private readonly int _code;

        public ServiceException(string message, int code, Exception innerException = null)
            : base(message, innerException) {
            _code = code;
        }

        public int Code => _code;
    }
}
