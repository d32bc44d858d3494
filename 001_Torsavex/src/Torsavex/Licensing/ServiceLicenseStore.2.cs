namespace Torsavex.Licensing
{
    /// <summary>
    /// Holds the user key, token and decrypted key received from the licensing service, and
    /// persists them through isolated storage.
    /// </summary>
    internal sealed class ServiceLicenseStore : IsolatedStorageStore, IServiceLicenseStore
    {
        /// <summary>
        /// Gets or sets the User Key that was obtained from the remote server.
        /// </summary>
        /// <value>The User Key that was obtained from the remote server.</value>
        public string UserKey
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the license token that was obtained from the remote server.
        /// </summary>
        /// <value>The license token that was obtained from the remote server.</value>
        public string LicenseToken
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the decrypted license key from the remote server.
        /// </summary>
        /// <value>The license key.</value>
        public byte[] LicenseKey
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of license failed licensing attempts.
        /// </summary>
        /// <value>The number of license failed licensing attempts.</value>
        public int NumberOfFailedAttempts
        {
            // A plain counter with no bounds; nothing here stops it from going negative.
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether a valid <see cref="ServiceLicenseStore" /> has been loaded.
        /// </summary>
        /// <value><c>true</c> if a valid license has been loaded; otherwise, <c>false</c>.</value>
        public bool IsLoaded
        {
            // Loaded means only that UserKey is non-null. LicenseToken and LicenseKey may still be
            // null.
            get
            {
                return UserKey != null;
            }
        }

        /// <summary>
        /// Saves a <see cref="ServiceLicenseStore" /> to the isolated storage.
        /// </summary>
        public void Save()
        {
            CodeVirtualizer.Execute(
                4594020,
                null,
                this,
                null);
        }

        /// <summary>
        /// Reads a <see cref="ServiceLicenseStore" /> from the isolated storage.
        /// </summary>
        public void Load()
        {
            CodeVirtualizer.Execute(
                4591272,
                null,
                this,
                null);
        }
    }
}
