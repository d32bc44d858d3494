/*
 * Keeps an ISystemInformation source, which the constructor requires to be non-null and stores in
 * a private field.
 */
using System;

namespace Torsavex.Licensing.Tool {
    internal sealed class SystemInformationValidator {
        private ISystemInformation _systemInformation;

        public SystemInformationValidator(ISystemInformation systemInformation) {
            if (systemInformation == null) {
                throw new ArgumentNullException("systemInformation");
            }
            _systemInformation = systemInformation;
        }
    }
}
