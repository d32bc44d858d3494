/*
 * Checks a string value against the current machine: the constructor requires and keeps an
 * ISystemInformation, and Verify passes the value with this instance to MSRStorage.Property and
 * casts the outcome to bool.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class HardwareVerifier
    {
        private ISystemInformation _systemInformation;

        public HardwareVerifier(ISystemInformation systemInformation)
        {
            // A null source fails here, at construction, rather than later inside Verify.
            if (systemInformation == null) throw new ArgumentNullException(StringStorage.Get(41772));
            _systemInformation = systemInformation;
        }

        public bool Verify(string value)
        {
            var a = new object[] {value};
            return (bool) MSRStorage.Property(4468893, null, this, a);
        }
    }
}
