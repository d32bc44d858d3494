using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Torsavex.Licensing.Extensions;
using Torsavex.Licensing.Service;
using Microsoft.Win32;

namespace Torsavex.Licensing
{
    abstract partial class LicenseVerifier : ILicenseVerifier, IDisposable
    {
        protected readonly TorsavexService _service;        
        /// <summary>
        /// Thread-safe cache of service public keys keyed by string; it starts empty for each
        /// verifier instance, so entries are never shared between verifiers.
        /// </summary>
        readonly ConcurrentDictionary<string, ServicePublicKey> _publicKeyCache;
        bool _disposed;
        readonly object _disposeLocker = new object();

        protected LicenseVerifier(TorsavexService service)
        {
            // The cache is created before the service is stored, and both are readonly, so neither
            // can be replaced after construction.
            _publicKeyCache = new ConcurrentDictionary<string, ServicePublicKey>();
            _service = service;
        }

        ~LicenseVerifier() {
            Dispose(true);
        }
    }

    sealed partial class StringLicenseStore : IServiceLicenseStore
    {
        protected StoreProtector _protector;

        string _productId;
        byte[] _publicKeyToken;
        DateTime? _lastModifiedDate;
        TimeSpan? _loadedTimeToLive;

        RegistryKey redistryKey;

        /// <summary>
        /// Static, so this one lock object is shared by every StringLicenseStore instance in the
        /// process, not just this one.
        /// </summary>
        static object _lock = new object();

        public StringLicenseStore(string productId)
        {
            _protector = new StoreProtector();
            _productId = productId;
            // The token is derived once from the product id here and never recomputed, so it stays
            // tied to the id given to the constructor.
            _publicKeyToken = productId.ToPublicKeyToken();
        }

        public string SubKeyName { get; set; }

        public string UserKey { get; set; }
        public string LicenseToken { get; set; }
        public byte[] LicenseKey { get; set; }
        public int NumberOfFailedAttempts { get; set; }
        public TimeSpan? TimeToLive { get; set; }
        /// <summary>
        /// Read-only view of a field that has no setter on this type, so callers cannot move the
        /// date themselves.
        /// </summary>
        public DateTime? LastModifiedDate => _lastModifiedDate;
        /// <summary>
        /// Loaded means only that UserKey has a value; both null and "" count as not loaded,
        /// whatever the other properties hold.
        /// </summary>
        public bool IsLoaded => !string.IsNullOrEmpty(UserKey);
    }

    sealed class CheckLicenseResult
    {
        readonly bool _success;
        readonly string _message;
        readonly string _licenseId;
        readonly bool _revoked;
        readonly LicensingMode _licensingMode;
        readonly DateTime? _issuedAt;
        readonly DateTime? _expireAt;
        readonly DateTime? _supportExpireAt;

        /// <summary>
        /// Each nullable timestamp goes through ?. so a missing value in the response stays null
        /// instead of being converted.
        /// </summary>
        public CheckLicenseResult(CheckLicenseResponse response)
        {
            _licenseId = response.LicenseId;
            _success = response.Success;
            _message = response.Message;
            var issuedAt = response.IssuedAt;
            _issuedAt = issuedAt?.ToDateTime();
            var expireAt = response.ExpireAt;
            _expireAt = expireAt?.ToDateTime();
            var supportExpireAt = response.SupportExpireAt;
            _supportExpireAt = supportExpireAt?.ToDateTime();
            // A response with no Revoked value is read as not revoked.
            _revoked = response.Revoked ?? false;
            _licensingMode = response.LicensingMode;
        }
    }

    sealed class StringLicenseBuilderProvider : ILicenseBuilderProvider<StringLicense>
    {
        public ILicenseBuilder GetLicenseBuilder()
        {
            // Each call returns a new builder, so no builder state is shared between callers.
            return new StringLicenseBuilder();
        }
    }

    sealed partial class StringLicenseValidationFailuresReader : ILicenseValidationFailuresReader
    {
        ILicenseFactory _licenseFactory;
        IEncoding _encoding;
        ISignatureProvider _signatureProvider;

        List<ILicense> _keyLicenses;
        byte[] _publicKeyToken;
        byte[] _mask;
        int _maskSize;

        /// <summary>
        /// Chains to the two-argument constructor with a null encoding.
        /// </summary>
        public StringLicenseValidationFailuresReader(ILicenseFactory licenseFactory)
            : this(licenseFactory, null)
        { }

        public StringLicenseValidationFailuresReader(ILicenseFactory licenseFactory, IEncoding encoding)
        {
            _licenseFactory = licenseFactory;
            _encoding = encoding;

            _keyLicenses = new List<ILicense>();
            // The mask size starts at StringLicense.DefaultMaskSize, and the MaskSize setter
            // accepts any int without checking it.
            _maskSize = StringLicense.DefaultMaskSize;
        }

        public int MaskSize
        {
            get => _maskSize;
            set => _maskSize = value;
        }
    }
}
