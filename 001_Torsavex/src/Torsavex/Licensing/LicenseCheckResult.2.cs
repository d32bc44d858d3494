/*
 * Copies a CheckLicenseResponse into read-only fields: the success flag, message, license id,
 * licensing mode, revoked flag and three optional dates, so the result holds no reference to the
 * response.
 */
namespace Torsavex.Licensing
{
    using Torsavex.Licensing.Service;
    using System;

    internal sealed class LicenseCheckResult
    {
        private readonly bool success;
        private readonly string message;
        private readonly string licenseId;
        private readonly bool revoked;
        private readonly Torsavex.Licensing.Service.LicensingMode licensingMode;
        private readonly DateTime? issuedAt;
        private readonly DateTime? expireAt;
        private readonly DateTime? supportExpireAt;

        public LicenseCheckResult(CheckLicenseResponse response)
        {
            this.success = response.Success;
            this.message = response.Message;
            this.licenseId = response.LicenseId;
            Timestamp issuedAt = response.IssuedAt;
            // An absent Timestamp stays a null DateTime? instead of turning into a default date; a
            // present one is converted with ToDateTime, and the two dates below follow the same
            // rule.
            DateTime? nullable = (issuedAt == null) ? ((DateTime?) null) : new DateTime?(issuedAt.ToDateTime());
            this.issuedAt = nullable;
            Timestamp expireAt = response.ExpireAt;
            nullable = (expireAt == null) ? ((DateTime?) null) : new DateTime?(expireAt.ToDateTime());
            this.expireAt = nullable;
            Timestamp supportExpireAt = response.SupportExpireAt;
            nullable = (supportExpireAt == null) ? ((DateTime?) null) : new DateTime?(supportExpireAt.ToDateTime());
            this.supportExpireAt = nullable;
            bool? revoked = response.Revoked;
            // A null Revoked counts as not revoked, because GetValueOrDefault on a bool? yields
            // false.
            this.revoked = revoked.GetValueOrDefault();
            this.licensingMode = response.LicensingMode;
        }
    }
}
