/*
 * Copies one license-check response into read-only fields when the object is built, so later
 * changes to the response do not reach it. Optional protobuf timestamps become nullable DateTime
 * values.
 */
namespace Torsavex.Licensing {
    internal sealed class ActivationResult {
        private readonly bool _success;
        private readonly string _message;
        private readonly string _licenseId;
        private readonly bool _revoked;
        private readonly Torsavex.Licensing.Service.LicensingMode _licensingMode;
        private readonly System.Nullable<System.DateTime> _issuedAt;
        private readonly System.Nullable<System.DateTime> _expireAt;
        private readonly System.Nullable<System.DateTime> _supportExpireAt;

        /// <summary>
        /// The response must not be null, since its members are read directly.
        /// </summary>
        public ActivationResult(Torsavex.Licensing.Service.CheckLicenseResponse response) {
            _success = response.Success;
            _message = response.Message;
            _licenseId = response.LicenseId;

            // A missing Timestamp becomes a null DateTime rather than a default date. A present
            // one is converted with ToDateTime, which yields UTC.
            Google.Protobuf.WellKnownTypes.Timestamp issuedAt = response.IssuedAt;
            _issuedAt = issuedAt == null ? default(System.Nullable<System.DateTime>) : new System.Nullable<System.DateTime>(issuedAt.ToDateTime());

            Google.Protobuf.WellKnownTypes.Timestamp expireAt = response.ExpireAt;
            _expireAt = expireAt == null ? default(System.Nullable<System.DateTime>) : new System.Nullable<System.DateTime>(expireAt.ToDateTime());

            Google.Protobuf.WellKnownTypes.Timestamp supportExpireAt = response.SupportExpireAt;
            _supportExpireAt = supportExpireAt == null ? default(System.Nullable<System.DateTime>) : new System.Nullable<System.DateTime>(supportExpireAt.ToDateTime());

            _licensingMode = response.LicensingMode;
            // Revoked may be absent from the response; GetValueOrDefault turns that into false, so
            // no answer counts as not revoked.
            _revoked = response.Revoked.GetValueOrDefault();
        }
    }
}
