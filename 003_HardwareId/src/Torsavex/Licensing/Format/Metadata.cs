/*
 * Declares plain data shapes for license, activation, deactivation and validation messages. The
 * request types expose write-only properties that fill private fields, and HardwareId is the only
 * one that can be read back. The response and info types expose get-only properties that nothing
 * in these classes assigns, so a new instance holds defaults such as null, zero and false. Time
 * values use Timestamp, and AssemblyCompanyValue has no members.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Torsavex.Licensing.Format {
    /// <summary>
    /// These analyzer suppressions attach to LicenseData only, since attributes apply to the
    /// declaration that follows them.
    /// </summary>
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
    internal sealed class LicenseData {
        private string _provider;
        private string _productId;
        private string _fromTime;
        private string _untilTime;

        /// <summary>
        /// Setters only, so the stored values can't be read back through this type.
        /// </summary>
        public string Provider   { set => _provider = value; }
        public string ProductId  { set => _productId = value; }
        public string FromTime   { set => _fromTime = value; }
        public string UntilTime  { set => _untilTime = value; }
    }

    internal sealed class Timeout {
        public string Unit  { get; }
        public int    Total { get; }
        public int    Extra { get; }
    }

    internal sealed class ActivationRequest {
        private string _licenseKey;
        private string _productId;
        private string _hardwareId;
        private string _clientVersion;

        public string LicenseKey    { set => _licenseKey = value; }
        public string ProductId     { set => _productId = value; }
        /// <summary>
        /// Unlike the other members, HardwareId can be read as well as written.
        /// </summary>
        public string HardwareId    { get => _hardwareId; set => _hardwareId = value; }
        public string ClientVersion { set => _clientVersion = value; }
    }

    internal sealed class ActivationResponse {
        public string    LicenseKey       { get; }
        public Timestamp Expires          { get; }
        public int       Installations    { get; }
        public int       MaxInstallations { get; }
        public Lifetime  Lifetime         { get; }
    }

    internal sealed class DeactivationRequest {
        private string _licenseKey;
        private string _productId;
        private string _hardwareId;
        private string _clientVersion;

        public string LicenseKey    { set => _licenseKey = value; }
        public string ProductId     { set => _productId = value; }
        /// <summary>
        /// Same pattern as ActivationRequest: only HardwareId can be read back.
        /// </summary>
        public string HardwareId    { get => _hardwareId; set => _hardwareId = value; }
        public string ClientVersion { set => _clientVersion = value; }
    }

    internal sealed class AssemblyCompany {
        /// <summary>
        /// Values stays null unless assigned, since nothing in this class creates the list.
        /// </summary>
        public List<AssemblyCompanyValue> Values           { get; }
        public string                     LegalCopyright   { get; }
        public int                        PublicKeyToken   { get; }
        public int                        Installations    { get; }
        public int                        MaxInstallations { get; }
        public bool                       IsTrial          { get; }
        public Timestamp                  Issued           { get; }
        public Timestamp                  Expires          { get; }
        public Timestamp                  LastUpdated      { get; }
    }

    internal sealed class ValidationRequest {
        private string _token;

        public string Token { set => _token = value; }
    }

    internal sealed class Metadata {
        public bool      AllowAutoRemove { get; }
        public string    Edition         { get; }
        public string    Plan            { get; }
        /// <summary>
        /// Nullable, so it can hold null as well as true or false.
        /// </summary>
        public bool?     Trial           { get; }
        public int       Installations   { get; }
        public Timestamp Timeout         { get; }
        public Timestamp UpdateTimeout   { get; }
        public Timestamp MaximumLifetime { get; }
    }

    internal sealed class AssemblyCompanyValue {
    }
}
