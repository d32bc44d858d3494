/*
 * Copies a license-check response from the service into an immutable result, turning the
 * response's optional timestamps into nullable DateTime values.
 */
using System;
using Torsavex.Licensing.Service;

namespace Torsavex.Licensing
{
    internal sealed class LicenseCheckResult
    {
        private readonly bool _success;
        private readonly string _message;
        private readonly string _licenseId;
        private readonly bool _revoked;
        private readonly LicensingMode _licensingMode;
        private readonly DateTime? _issuedAt;
        private readonly DateTime? _expireAt;
        private readonly DateTime? _supportExpireAt;

        /// <summary>
        /// The response must not be null, because the first member access would throw.
        /// </summary>
        public LicenseCheckResult(CheckLicenseResponse response)
        {
            this._success = response.Success;
            this._message = response.Message;
            this._licenseId = response.LicenseId;
            // Each timestamp stays null when the response leaves it unset; otherwise ToDateTime
            // converts it.
            this._issuedAt = response.IssuedAt != null ? response.IssuedAt.ToDateTime() : (DateTime?)null;
            this._expireAt = response.ExpireAt != null ? response.ExpireAt.ToDateTime() : (DateTime?)null;
            this._supportExpireAt = response.SupportExpireAt != null ? response.SupportExpireAt.ToDateTime() : (DateTime?)null;
            this._licensingMode = response.LicensingMode;
            // A missing Revoked flag counts as false, so only an explicit true marks the result
            // revoked.
            this._revoked = response.Revoked.GetValueOrDefault();
        }
    }
}
