using System;
using System.Diagnostics;
using System.IO;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Limits a licence by date, by days and runs counted from the first run, by running instances
    /// and by run time.
    /// </summary>
    internal sealed class TrialRestriction : Restriction
    {
        private TimeSpan? timeLeft;

        public int? ExpireDays { get; set; }

        public int? RunCount { get; set; }

        public int? RunInstances { get; set; }

        public TimeSpan? RunTime { get; set; }

        public string Terms { get; set; }

        /// <summary>
        /// The time left before the trial ends, as the last <see cref="Validate"/> found it.
        /// </summary>
        public TimeSpan? TimeLeft
        {
            get { return timeLeft; }
        }

        public override ValidationResult Validate(ILicenseContext context, Type type, object instance)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            DateTime currentDateTimeUtc = DateTime.UtcNow;

            DateTime? expireDate = ExpireDate;
            if (expireDate.HasValue)
            {
                DateTime expireDateUtc = expireDate.Value.ToUniversalTime();
                if (currentDateTimeUtc > expireDateUtc)
                    return ValidationResult.Expired;

                timeLeft = expireDateUtc - currentDateTimeUtc;
            }

            if (RunCount.HasValue || ExpireDays.HasValue)
            {
                try
                {
                    TrialUsageStore store = new TrialUsageStore(Id ?? string.Empty);

                    if (store.IsCorrupted)
                        return ValidationResult.Expired;

                    if (ExpireDays.HasValue)
                    {
                        DateTime lastDay = store.FirstRunUtc.AddDays(ExpireDays.Value);
                        if (currentDateTimeUtc > lastDay)
                            return ValidationResult.Expired;

                        TimeSpan remaining = lastDay - currentDateTimeUtc;
                        if (!timeLeft.HasValue || timeLeft.Value > remaining)
                            timeLeft = remaining;
                    }

                    if (RunCount.HasValue && store.RunCount > RunCount.Value)
                        return ValidationResult.Expired;
                }
                catch (IOException)
                {
                    return ValidationResult.Expired;
                }
            }

            var environment = (IEnvironmentInformation)context.GetService(typeof(IEnvironmentInformation));
            if (RunInstances.HasValue && environment != null && environment.InstanceCount > RunInstances.Value)
                return ValidationResult.Invalid;

            if (RunTime.HasValue)
            {
                TimeSpan runTime = currentDateTimeUtc - Process.GetCurrentProcess().StartTime.ToUniversalTime();
                if (runTime > RunTime.Value)
                    return ValidationResult.Invalid;

                TimeSpan remaining = RunTime.Value - runTime;
                if (!timeLeft.HasValue || timeLeft.Value > remaining)
                    timeLeft = remaining;
            }

            return base.Validate(context, type, instance);
        }
    }
}
