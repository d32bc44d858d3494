/*
 * A trial-style license with optional limits: an expiration date, days valid from first use,
 * maximum days used, maximum usage count and maximum run time. VerifyLicense checks each limit
 * that has a value against one captured UTC time and returns early on the first failure. Along the
 * way it records the smallest remaining time and the remaining days. The base check runs only when
 * every set limit passes.
 */
using System;
using System.IO;

namespace HardwareId {
    internal sealed class StandardXmlVaultLicense: ActivationLicense {
        private string m_publicKey;
        private int? m_daysValid;
        private int? m_maximumUses;
        private int? m_maximumDaysUsed;
        /// <summary>
        /// This field and m_timeRemaining are filled in by VerifyLicense, not by property setters.
        /// </summary>
        private int? m_daysRemaining;
        private TimeSpan? m_maximumRunTime;
        private TimeSpan? m_timeRemaining;

        public override string Format {
            get {
                return StringTable.Get("", 60283);
            }
        }

        public string PublicKey {
            get {
                this.ThrowIfNotOpen(this.Format, StringTable.Get("", 61533));
                return this.m_publicKey;
            }

            set {
                this.m_publicKey = value;
            }
        }

        public int? DaysValid {
            get {
                this.ThrowIfNotOpen(this.Format, StringTable.Get("", 59599));
                return this.m_daysValid;
            }

            set {
                this.m_daysValid = value;
            }
        }

        public int? MaximumUses {
            get {
                this.ThrowIfNotOpen(this.Format, StringTable.Get("", 62821));
                return this.m_maximumUses;
            }

            set {
                this.m_maximumUses = value;
            }
        }

        public int? MaximumDaysUsed {
            get {
                this.ThrowIfNotOpen(this.Format, StringTable.Get("", 62520));
                return this.m_maximumDaysUsed;
            }

            set {
                this.m_maximumDaysUsed = value;
            }
        }

        public TimeSpan? MaximumRunTime {
            get {
                this.ThrowIfNotOpen(this.Format, StringTable.Get("", 57600));
                return this.m_maximumRunTime;
            }

            set {
                this.m_maximumRunTime = value;
            }
        }

        public override int VerifyLicense(ActivationLicenseContext context, Type targetType, object customData) {
            if (context == null) {
                throw new ArgumentNullException(StringTable.Get("", 58914));
            }

            // One UTC time is captured so that every limit is compared against the same moment.
            DateTime now = DateTime.UtcNow;

            //
            // Verify expiration
            //
            if (this.m_expiration.HasValue) {
                // The expiration is converted to UTC to match now. For example, an expiration ten
                // days ahead gives a remaining time of ten days.
                DateTime expiration = this.m_expiration.Value.ToUniversalTime();
                if (now > expiration) {
                    return 2;
                }

                this.m_timeRemaining = new TimeSpan?(expiration - now);
            }

            IStandardHardwareID hwIdobj = (IStandardHardwareID)context.GetService(typeof(IStandardHardwareID));

            // Usage storage is read only when a day-based limit is set. An IOException while
            // reading it returns 2, and other exceptions propagate.
            if (this.m_maximumDaysUsed.HasValue || this.m_daysValid.HasValue) {
                try {
                    TrialUsage usage = new TrialUsage(TrialStorage.ReadUsage(this, hwIdobj));

                    // The partial-fingerprint rejection is checked only inside this day-based
                    // branch, so a license without day limits does not apply it.
                    if (context.UnsafeFlags != null && context.UnsafeFlags.RejectPartialFingerprintMatch) {
                        if (hwIdobj != null && hwIdobj.PartialCommonFingerprintMatch) {
                            return 2;
                        }
                    }

                    DateTime firstUse = usage.FirstUseDate;
                    if (this.m_daysValid.HasValue) {
                        DateTime end = firstUse.AddDays(this.m_daysValid.Value);
                        if (now > end) {
                            return 2;
                        }

                        TimeSpan delta = end - now;
                        // Keeps the smaller remaining time. For example, an expiration in 10 days
                        // with first use 5 days ago and DaysValid 30 (end in 25 days) leaves 10
                        // days.
                        if (!this.m_timeRemaining.HasValue || this.m_timeRemaining.Value > delta) {
                            this.m_timeRemaining = new TimeSpan?(delta);
                        }
                    }

                    if (this.m_maximumDaysUsed.HasValue) {
                        // The comparison is strict, so DaysUsed equal to the maximum still passes.
                        // For example, 4 days used of 7 gives 3 days remaining, while 8 days used
                        // returns 2.
                        if (usage.DaysUsed > this.m_maximumDaysUsed.Value) {
                            return 2;
                        }

                        this.m_daysRemaining = new int?(this.m_maximumDaysUsed.Value - usage.DaysUsed);
                    }
                }
                catch (IOException) {
                    return 2;
                }
            }

            if (this.m_maximumUses.HasValue) {
                // Without a hardware ID service, the usage count limit is not enforced.
                if (hwIdobj != null && hwIdobj.UsageCount > this.m_maximumUses.Value) {
                    return 3;
                }
            }

            if (this.m_maximumRunTime.HasValue) {
                // Run time is measured from LicensingRuntime.StartTime. For example, a 2 hour
                // limit after 30 minutes leaves 1.5 hours, which again replaces any larger
                // remaining time.
                TimeSpan elapsed = now - LicensingRuntime.StartTime;
                if (elapsed > this.m_maximumRunTime.Value) {
                    return 3;
                }

                TimeSpan timeDelta = this.m_maximumRunTime.Value - elapsed;
                if (!this.m_timeRemaining.HasValue || this.m_timeRemaining.Value > timeDelta) {
                    this.m_timeRemaining = new TimeSpan?(timeDelta);
                }
            }

            return base.VerifyLicense(context, targetType, customData);
        }
    }
}
