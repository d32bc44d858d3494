/*
 * Maps a format string to a concrete license type, reader, writer or fingerprint provider. License
 * formats are matched against five StringTable entries and fingerprint formats against two.
 * Anything unmatched goes to a virtual Custom hook, which returns null here, so a subclass can add
 * formats by overriding that hook.
 */
using System;

namespace HardwareId {
    internal class StandardLicenseFactory: ILicenseFactory, ILicenseStreamFactory, IFingerprintFactory {
        /// <summary>
        /// The comparison uses ==, so format matching is ordinal and case-sensitive. A format that
        /// differs only in case falls through to CreateCustomActivationLicense.
        /// </summary>
        public virtual ActivationLicense CreateActivationLicense(string format) {
            if (format == StringTable.Get("", 59898)) {
                return new StandardXmlActivationLicense();
            }

            if (format == StringTable.Get("", 58512)) {
                return new StandardXmlComputerNameLicense();
            }

            if (format == StringTable.Get("", 59198)) {
                return new StandardXmlMacAddressLicense();
            }

            if (format == StringTable.Get("", 60657)) {
                return new StandardXmlVaultLicense();
            }

            if (format == StringTable.Get("", 60367)) {
                return new StandardXmlSubscriptionLicense();
            }

            return this.CreateCustomActivationLicense(format);
        }

        public virtual LicenseReader CreateReader(string format) {
            return new LicenseReader(format);
        }

        public virtual LicenseWriter CreateWriter(string format) {
            return new LicenseWriter(format);
        }

        public virtual FingerprintProvider CreateFingerprintProvider(string format) {
            // Unlike CreateActivationLicense, this uses OrdinalIgnoreCase, so the case of the
            // format string does not matter here.
            if (StringTable.Get("", 57629).Equals(format, StringComparison.OrdinalIgnoreCase)) {
                return new StandardFingerprintProvider();
            }

            if (StringTable.Get("", 62493).Equals(format, StringComparison.OrdinalIgnoreCase)) {
                return new LegacyFingerprintProvider();
            }

            return this.CreateCustomFingerprintProvider(format);
        }

        /// <summary>
        /// This is the fallback for unrecognised formats and returns null unless a subclass
        /// overrides it.
        /// </summary>
        public virtual ActivationLicense CreateCustomActivationLicense(string format) {
            return null;
        }

        public virtual FingerprintProvider CreateCustomFingerprintProvider(string format) {
            return null;
        }
    }
}
