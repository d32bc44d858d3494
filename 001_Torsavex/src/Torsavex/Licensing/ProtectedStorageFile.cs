using System;
using System.IO.IsolatedStorage;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Represents a protected storage file that keeps usage and validation metadata.
    /// </summary>
    internal sealed partial class ProtectedStorageFile
    {
        /// <summary>
        /// Gets whether the file has been modified.
        /// </summary>
        public bool Modified
        {
            get => _Modified;
        }

        /// <summary>
        /// Gets the file's last usage time.
        /// </summary>
        public DateTime LastUsageTime
        {
            get => _Metadata._LastUsageTime;
        }

        /// <summary>
        /// Gets the file's last validation time.
        /// </summary>
        public DateTime LastValidationTime
        {
            get => _Metadata._LastValidationTime;
        }

        /// <summary>
        /// Gets the file's validation interval (in days).
        /// </summary>
        public int ValidationInterval
        {
            get => _Metadata._ValidationInterval;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtectedStorageFile"/> class and loads its contents.
        /// </summary>
        /// <param name="name">The logical name of the file.</param>
        public ProtectedStorageFile(string name)
        {
            // The constructor loads the file immediately, so any Load failure surfaces here.
            if (name == null) throw new ArgumentNullException(nameof(name));

            _Metadata = new Metadata();
            // This uses the same hashed-name scheme as StorageFile, so a given name maps to the
            // same file name in both.
            _HashedDataFileName = string.Format("{0}", HashHelper.ComputeHash(name));
            Load();
        }

        // Opens the user's isolated store, or the machine's store if the user's is unavailable.
        private IsolatedStorageFile GetStore()
        {
            try
            {
                // Same fallback order as StorageFile: user store first, then the machine store.
                return IsolatedStorageFile.GetUserStoreForAssembly();
            }
            catch (Exception)
            {
                return IsolatedStorageFile.GetMachineStoreForAssembly();
            }
        }

        /// <summary>
        /// Holds the usage and validation times of the file.
        /// </summary>
        private sealed class Metadata
        {
            public DateTime _LastUsageTime;
            public DateTime _LastValidationTime;
            public int _ValidationInterval;
            public Metadata()
            {
                // Both times start at the current UTC time. The validation interval starts at 0
                // days.
                _LastUsageTime = _LastValidationTime = DateTime.UtcNow;
            }
        }

        // Member data
        private string _HashedDataFileName;
        private bool _Loaded;
        private bool _Modified;
        private Metadata _Metadata;

        private static bool _AllowIsolatedStorageFallback;
    }
}
