/*
 * Captures the outcome of a license check by copying the fields of a CheckLicenseResponse into
 * read-only fields when constructed, so the values cannot change afterwards. The nullable
 * timestamps are converted to DateTime values only when the response supplies them.
 */
namespace Torsavex.Licensing
{
    using System;

    using Torsavex.Licensing.Service;

    /// <summary>
    /// The license event check results.
    /// </summary>
    internal sealed class LicenseCheckResultArgs
    {
        private readonly bool success;
        private readonly string message;
        private readonly string licenseId;
        private readonly bool revoked;
        private readonly Torsavex.Licensing.Service.LicensingMode licensingMode;
        private readonly DateTime? issuedAt;
        private readonly DateTime? expireAt;
        private readonly DateTime? supportExpireAt;

        /// <summary>
        /// Initializes a new instance of the LicenseCheckResultArgs.
        /// </summary>
        /// <param name="checkLicenseResponse"></param>
        public LicenseCheckResultArgs(CheckLicenseResponse checkLicenseResponse)
        {
            this.licenseId = checkLicenseResponse.LicenseId;
            this.message = checkLicenseResponse.Message;
            this.success = checkLicenseResponse.Success;
            // Revoked is nullable on the response, so a missing value is recorded as false (not
            // revoked).
            this.revoked = checkLicenseResponse.Revoked.GetValueOrDefault();
            this.licensingMode = checkLicenseResponse.LicensingMode;

            // A null timestamp stays null here instead of having ToDateTime called on it; expireAt
            // and supportExpireAt follow the same rule.
            this.issuedAt = checkLicenseResponse.IssuedAt == null ? (DateTime?)null : checkLicenseResponse.IssuedAt.ToDateTime();
            this.expireAt = checkLicenseResponse.ExpireAt == null ? (DateTime?)null : checkLicenseResponse.ExpireAt.ToDateTime();
            this.supportExpireAt = checkLicenseResponse.SupportExpireAt == null ? (DateTime?)null : checkLicenseResponse.SupportExpireAt.ToDateTime();
        }
    }
}
