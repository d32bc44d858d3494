/*
 * A license tied to network adapters. Verification asks the context for a
 * NetworkInformationProvider and lets MacAddressComparer check the stored MAC string against it
 * before deferring to the base class. Getters call ThrowIfNotOpen, and setters just store the
 * value.
 */
using System;

namespace HardwareId {
    internal sealed class StandardXmlMacAddressLicense: ActivationLicense {
        private string m_macAddress;
        private byte[] m_macAddressAsBytes;

        public override string Format {
            get {
                return StringTable.Get("", 62407);
            }
        }

        public string MacAddress {
            get {
                this.ThrowIfNotOpen(this.Format, StringTable.Get("", 62916));
                return this.m_macAddress;
            }
            set {
                this.m_macAddress = value;
            }
        }


        public byte[] MacAddressAsBytes {
            get {
                this.ThrowIfNotOpen(this.Format, StringTable.Get("", 60993));
                return this.m_macAddressAsBytes;
            }
            set {
                this.m_macAddressAsBytes = value;
            }
        }

        /// <summary>
        /// Throws on a null context or a missing provider. When no address matches it returns 3 and
        /// skips the base check. Only the string form m_macAddress is consulted here, not
        /// MacAddressAsBytes.
        /// </summary>
        public override int VerifyLicense(ActivationLicenseContext context, Type targetType, object customData) {
            if (context == null) {
                throw new ArgumentNullException(StringTable.Get("", 63343));
            }

            NetworkInformationProvider provider = (NetworkInformationProvider)context.GetService(typeof(NetworkInformationProvider));
            if (provider == null) {
                throw new InvalidOperationException(StringTable.Get("", 59853));
            }

            MacAddressComparer comparer = new MacAddressComparer(provider);
            if (!comparer.MatchesAnyMacAddress(this.m_macAddress)) {
                // No MAC address matched.
                return 3;
            }

            return base.VerifyLicense(context, targetType, customData);
        }
    }
}
