/*
 * Holds license data for one storage name: user key, token, license key, failed-attempt count and
 * time-to-live. It also keeps a registry repository and a key derived from the storage name.
 */
using System;
using Microsoft.Win32;

namespace Torsavex.Licensing
{
    internal sealed partial class TorsavexServiceLicenseStore : IServiceLicenseStore
    {
        protected RegistryRepository _registryRepository;

        /// <summary>
        /// This static lock object is shared by every instance of the store.
        /// </summary>
        private static object _locker = new object();
        private string _storage;
        private byte[] _storeKey;

        private DateTime? _lastModified;
        private TimeSpan? _storedTimeToLive;
        private RegistryKey _registryKey;
        private TimeSpan? _timeToLive;
        private string _userKey;
        private string _licenseToken;
        private byte[] _licenseKey;
        private int _numberOfFailedAttempts;

        public string Uri { get; set; }
        public string UserKey { get { return _userKey; } set { _userKey = value; } }
        public string LicenseToken { get { return _licenseToken; } set { _licenseToken = value; } }
        public byte[] LicenseKey { get { return _licenseKey; } set { _licenseKey = value; } }
        public int NumberOfFailedAttempts { get { return _numberOfFailedAttempts; } set { _numberOfFailedAttempts = value; } }

        public TimeSpan? TimeToLive { get { return _timeToLive; } set { this._timeToLive = value; } }
        /// <summary>
        /// This property has no setter; it only exposes the private last-modified field.
        /// </summary>
        public DateTime? LastModifiedDate { get { return _lastModified; } }

        /// <summary>
        /// The store counts as loaded only when UserKey is non-empty, so a null or empty key means
        /// not loaded.
        /// </summary>
        public bool IsLoaded { get { return !string.IsNullOrEmpty(UserKey); } }


        public TorsavexServiceLicenseStore(string storage)
        {
            this._storage = storage;
            // The store key comes from the storage name through HashStorage.GetKey at
            // construction.
            this._storeKey = HashStorage.GetKey(storage);
            this._registryRepository = new RegistryRepository();
        }
    }

}
