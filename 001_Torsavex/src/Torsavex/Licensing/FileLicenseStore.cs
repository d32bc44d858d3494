namespace Torsavex.Licensing
{
    using System;
    using Microsoft.Win32;

    /// <summary>
    /// The file license store class.
    /// </summary>
    internal sealed partial class FileLicenseStore : IServiceLicenseStore
    {
        /// <summary>
        /// The license reader.
        /// </summary>
        protected FileLicenseReader Reader;

        /// <summary>
        /// The obfuscation key.
        /// </summary>
        private string obfuscationKey;

        /// <summary>
        /// The key.
        /// </summary>
        private byte[] key;

        /// <summary>
        /// The last modified time.
        /// </summary>
        private DateTime? lastModifiedDate;

        /// <summary>
        /// The time to live.
        /// </summary>
        private TimeSpan? timeToLive;

        /// <summary>
        /// The registry key.
        /// </summary>
        private RegistryKey registryKey;

        /// <summary>
        /// An object for locking.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the user key.
        /// </summary>
        public string UserKey { get; set; }

        /// <summary>
        /// Gets or sets the license token.
        /// </summary>
        public string LicenseToken { get; set; }

        /// <summary>
        /// Gets or sets the license key.
        /// </summary>
        public byte[] LicenseKey { get; set; }

        /// <summary>
        /// Gets or sets the number of failed attempts.
        /// </summary>
        public int NumberOfFailedAttempts { get; set; }

        /// <summary>
        /// Gets or sets the time to live.
        /// </summary>
        public TimeSpan? TimeToLive { get; set; }

        /// <summary>
        /// Gets the last modified date.
        /// </summary>
        public DateTime? LastModifiedDate
        {
            get { return this.lastModifiedDate; }
        }

        /// <summary>
        /// Gets a value indicating whether the store is loaded.
        /// </summary>
        public bool IsLoaded
        {
            get { return !string.IsNullOrEmpty(this.UserKey); }
        }

        /// <summary>
        /// Gets a value indicating whether the license is expired.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                // A null date means the licence was never stored, and that case counts as not
                // expired.
                if (lastModifiedDate == null) return false; //Has never been stored or is infinite

                // Gets a fresh reader and reloads, so TimeToLive and LastModifiedDate are read
                // from storage and not from stale memory.
                Reader = new FileLicenseReader();
                this.Load();

                // A licence with no time to live never expires.
                if (this.TimeToLive == null) return false;

                var currentTimeBreached = false;
                // Local time is used, so the result depends on the machine clock. For example,
                // modified 10:00, now 12:00 and TTL 1h gives 2h > 1h, so it is expired.
                var timeSinceModified = DateTime.Now - this.LastModifiedDate.Value;
                
                // A negative span means the clock now reads earlier than the stored date, and that
                // is treated as expired.
                if (timeSinceModified.TotalSeconds < 0) //If time is less than 0 then user breached
                {
                    currentTimeBreached = true;
                }

                return timeSinceModified > this.TimeToLive || currentTimeBreached;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileLicenseStore"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        public FileLicenseStore(string key)
        {
            this.Reader = new FileLicenseReader();
            this.obfuscationKey = key;
            // The raw key is kept alongside its MD5 hash, and each is used for a different
            // purpose.
            this.key = Encryption.MD5(key);
        }
    }
}
