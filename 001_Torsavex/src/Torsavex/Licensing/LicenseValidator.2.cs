using System;
using Torsavex.Licensing.Properties;
using Microsoft.Win32;
using System.Management;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Validates a hardware identifier; the system information source is required at construction
    /// even though the check below does not read it.
    /// </summary>
    internal sealed class LicenseValidator
    {
        private ISystemInformation systemInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseValidator"/> class.
        /// </summary>
        /// <param name="systemInformation">The system information source.</param>
        public LicenseValidator(ISystemInformation systemInformation)
        {
            if (systemInformation == null)
                throw new ArgumentNullException(Resources.HardwareId_ctor_systemInformation);

            this.systemInformation = systemInformation;
        }

        /// <summary>
        /// Checks whether the given hardware identifier is valid.
        /// </summary>
        /// <param name="hardwareId">The hardware identifier.</param>
        /// <returns>
        /// <c>true</c> if the hardware identifier is valid; otherwise <c>false</c>.
        /// </returns>
        public bool IsValidLicense(string hardwareId)
        {
            // Any exception from the check is swallowed and reported as an invalid identifier, so
            // callers only ever see true or false.
            try
            {
                return HardwareId.IsValid(hardwareId);
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
