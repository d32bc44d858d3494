using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides a unique set of hardware information.
    /// </summary>
    internal sealed class SystemInformation
    {
        private readonly ISystemInformation _systemInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemInformation"/> class.
        /// </summary>
        /// <param name="information">The information.</param>
        /// <exception cref="System.ArgumentNullException">The hardware pass-in must not be null.</exception>
        public SystemInformation(ISystemInformation information)
        {
            // A null source is rejected here, so the readonly field is always set after
            // construction.
            if (information == null)
            {
                // The reported parameter name differs from the actual parameter name.
                throw new ArgumentNullException("hardware");
            }

            _systemInformation = information;
        }
    }
}
