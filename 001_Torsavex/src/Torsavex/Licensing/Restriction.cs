using System;
using System.IO;

namespace Torsavex.Licensing
{
    /// <summary>
    /// A condition a licence sets on its use; the base checks the restriction's expiry date.
    /// </summary>
    internal abstract class Restriction
    {
        public string Id { get; set; }

        public DateTime? ExpireDate { get; set; }

        public virtual string Name
        {
            get { return GetType().Name; }
        }

        public virtual ValidationResult Validate(ILicenseContext context, Type type, object instance)
        {
            DateTime? expireDate = ExpireDate;
            if (expireDate.HasValue)
            {
                try
                {
                    if (context.Settings != null && context.Settings.CheckSystemTimeRoollback && ((IEnvironmentInformation)context.GetService(typeof(IEnvironmentInformation)))?.IsSystemClockRollback == true)
                    {
                        return ValidationResult.Expired;
                    }
                    efcrdmeh expirationTracker = new efcrdmeh(Id ?? string.Empty);
                    if (expirationTracker.qclpgpax || expirationTracker.qclpgpaz.ToUniversalTime() > expireDate.Value.ToUniversalTime())
                    {
                        return ValidationResult.Expired;
                    }
                }
                catch (IOException)
                {
                    if (DateTime.UtcNow > expireDate.Value.ToUniversalTime())
                    {
                        return ValidationResult.Expired;
                    }
                }
            }
            return ValidationResult.Ok;
        }
    }
}
