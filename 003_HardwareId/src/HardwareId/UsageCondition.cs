/*
 * Limits a license key by expiration date, by days since first use, by usage count, by running
 * instances and by application run time. The usage record file is opened only when a day or usage
 * limit is set. While checking, EvaluateCore stores the smallest remaining time span and the
 * remaining usage count in instance fields. Date, day, usage, tamper and IOException failures
 * return 2. Instance and run-time limits return 3. The base evaluation runs only when every limit
 * passes.
 */
using System;
using System.IO;

namespace HardwareId
{
    /// <summary>
    /// Represents a condition which limits the usage of a license key by time, days, usages, instances and run time.
    /// </summary>
    internal sealed class UsageCondition : ProductCodeCondition
    {
        private string m_storageKey;
        private int? m_days;
        private int? m_maxInstances;
        private int? m_maxUsages;
        /// <summary>
        /// Together with m_remainingTime, this has no property setter and is written only by
        /// EvaluateCore as a result of the last evaluation.
        /// </summary>
        private int? m_remainingUsages;
        private TimeSpan? m_maxRunTime;
        private TimeSpan? m_remainingTime;

        public override string Name
        {
            get { return "usage"; }
        }

        /// <summary>
        /// Gets or sets the number of days, counted from the first use, for which the license key is valid.
        /// </summary>
        public int? Days
        {
            get
            {
                this.AssertDependentProperty(this.Name, "Days");

                return this.m_days;
            }
            set
            {
                this.m_days = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of instances that may run at the same time.
        /// </summary>
        public int? MaxInstances
        {
            get
            {
                this.AssertDependentProperty(this.Name, "MaxInstances");

                return this.m_maxInstances;
            }
            set
            {
                this.m_maxInstances = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of usages.
        /// </summary>
        public int? MaxUsages
        {
            get
            {
                this.AssertDependentProperty(this.Name, "MaxUsages");

                return this.m_maxUsages;
            }
            set
            {
                this.m_maxUsages = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum time the application may run.
        /// </summary>
        public TimeSpan? MaxRunTime
        {
            get
            {
                this.AssertDependentProperty(this.Name, "MaxRunTime");

                return this.m_maxRunTime;
            }
            set
            {
                this.m_maxRunTime = value;
            }
        }

        /// <summary>
        /// Gets or sets the key under which the usage data is stored.
        /// </summary>
        public string StorageKey
        {
            get
            {
                this.AssertDependentProperty(this.Name, "StorageKey");

                return this.m_storageKey;
            }
            set
            {
                this.m_storageKey = value;
            }
        }

        public override int EvaluateCore(ProductCodeManager codeManager, Type productType, object instanceProduct)
        {
            if (codeManager == null)
                throw new ArgumentNullException("codeManager");

            // A single timestamp is captured so that every limit is compared against the same
            // instant.
            DateTime currentDateTimeUtc = DateTime.UtcNow;

            DateTime? expirationDate = this.ExpirationDate;
            if (expirationDate.HasValue)
            {
                // ToUniversalTime treats a value of unspecified kind as local time before
                // converting it.
                DateTime expirationDateUtc = expirationDate.Value.ToUniversalTime();
                if (currentDateTimeUtc > expirationDateUtc)
                    return 2;

                this.m_remainingTime = expirationDateUtc - currentDateTimeUtc;
            }

            // The context may be null here. The instance check below skips itself in that case,
            // but the usage file path is still built with it.
            var context = (ProductContext)codeManager.GetHandle(typeof(ProductContext));

            if (this.m_maxUsages.HasValue || this.m_days.HasValue)
            {
                try
                {
                    var record = new UsageRecord(ConditionStorage.GetUsageFilePath(this, context));

                    // In strict mode, a tampered context fails the condition even when the stored
                    // counts are within limits.
                    if (codeManager.Settings != null && codeManager.Settings.StrictMode &&
                        context != null && context.IsTampered)
                        return 2;

                    DateTime firstUse = record.FirstUse;

                    if (this.m_days.HasValue)
                    {
                        // With first use at noon on day 0 and Days of 30, the key stays valid
                        // until noon on day 30.
                        DateTime lastDay = firstUse.AddDays(this.m_days.Value);
                        if (currentDateTimeUtc > lastDay)
                            return 2;

                        TimeSpan remaining = lastDay - currentDateTimeUtc;
                        // Only a smaller span replaces the current one, so the earliest deadline
                        // of expiration, days and run time wins.
                        if (!this.m_remainingTime.HasValue || this.m_remainingTime.Value > remaining)
                            this.m_remainingTime = remaining;
                    }

                    if (this.m_maxUsages.HasValue)
                    {
                        // The comparison is strictly greater, so with MaxUsages 5 a count of 5
                        // passes with 0 remaining usages, while 6 returns 2.
                        if (record.UsageCount > this.m_maxUsages.Value)
                            return 2;

                        this.m_remainingUsages = this.m_maxUsages.Value - record.UsageCount;
                    }
                }
                catch (IOException)
                {
                    // Failing to read or write the usage record counts as a failed limit instead
                    // of propagating the exception.
                    return 2;
                }
            }

            // The instance limit applies only when a context is available.
            if (this.m_maxInstances.HasValue && context != null && context.RunningInstances > this.m_maxInstances.Value)
                return 3;

            if (this.m_maxRunTime.HasValue)
            {
                // Run time is measured from ApplicationInfo.StartTimeUtc. With MaxRunTime of 2
                // hours and 90 minutes elapsed, 30 minutes remain and replace a larger remaining
                // time.
                TimeSpan runTime = currentDateTimeUtc - ApplicationInfo.StartTimeUtc;
                if (runTime > this.m_maxRunTime.Value)
                    return 3;

                TimeSpan remaining = this.m_maxRunTime.Value - runTime;
                if (!this.m_remainingTime.HasValue || this.m_remainingTime.Value > remaining)
                    this.m_remainingTime = remaining;
            }

            return base.EvaluateCore(codeManager, productType, instanceProduct);
        }
    }
}
