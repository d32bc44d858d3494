/*
 * A license bound to machine names. The stored list of authorized names is checked against the
 * names reported by the ComputerInfo service taken from the verification context, and only a match
 * lets verification continue to the base class. Getters go through ThrowIfNotOpen, and setters do
 * not.
 */
using System;
using System.Collections.Generic;

namespace HardwareId {
    internal sealed class StandardXmlComputerNameLicense: ActivationLicense {
        private string m_computerName;
        private string m_signature;

        #region Properties
        public override string Format {
            get { return StringTable.Get("", 62095); }
        }

        public string ComputerName {
            get {
                ThrowIfNotOpen(Format, StringTable.Get("", 61235));
                return this.m_computerName;
            }
            set { this.m_computerName = value; }
        }

        public string Signature {
            get {
                ThrowIfNotOpen(Format, StringTable.Get("", 57970));
                return this.m_signature;
            }
            set { this.m_signature = value; }
        }
        #endregion // Properties

        /// <summary>
        /// Throws when context is null or lacks a ComputerInfo service. Otherwise it returns 3 when
        /// a name list is stored and none of its entries match, and the base result in every other
        /// case.
        /// </summary>
        public override int VerifyLicense(ActivationLicenseContext context, Type targetType, object customData) {
            if (context == null) {
                throw new ArgumentNullException(StringTable.Get("", 61041));
            }

            ComputerInfo provider = (ComputerInfo)context.GetService(typeof(ComputerInfo));
            if (provider == null) {
                throw new InvalidOperationException(StringTable.Get("", 60405));
            }

            IEnumerable<string> systemNames = provider.ComputerNames;
            string lstring = this.m_computerName;
            // When no names are stored, or the provider reports null, the name check is skipped
            // and only the base check applies.
            if (!String.IsNullOrEmpty(lstring) && systemNames != null) {
                // Entries may be separated by commas or semicolons, and each is trimmed before a
                // case-insensitive comparison. For example, "PC1; pc2" matches a system name
                // "PC2".
                string[] authorized = lstring.Split(new char[] {',', ';'});
                string targetName = null;
                bool found = false;
                int i;
                for (i = 0; i < authorized.Length; i++) {
                    targetName = authorized[i];
                    if (targetName != null) {
                        targetName = targetName.Trim();
                        foreach (var systemName in systemNames) {
                            if (String.Equals(systemName, targetName, StringComparison.OrdinalIgnoreCase)) {
                                found = true;
                                break;
                            }
                        }

                        if (found) {
                            break;
                        }
                    }
                }

                // The loop breaks on a match while i is still below the array length. So i
                // reaching the length means every entry was tried without a match.
                if (i == authorized.Length) {
                    // none found
                    return 3;
                }
            }

            return base.VerifyLicense(context, targetType, customData);
        }
    }
}
