using System;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Defines the registry key based store.
    /// </summary>
    internal sealed class RegistryKeyServiceLicenseStore : IServiceLicenseStore
    {
        #region Fields
        /// <summary>
        /// Specifies the default registry key path.
        /// </summary>
        protected LicenseRegistryKeyPath RegistryKeyPath;

        private string _salt;

        /// <summary>
        /// Bytes derived from the salt. They protect the license key while it is stored.
        /// </summary>
        private readonly byte[] _mac;

        private TimeSpan? _storedTimeToLive;

        private readonly static object _lockObject = new object();
        #endregion

        #region Properties
        /// <summary>
        /// Gets user registry key.
        /// </summary>
        public RegistryKey UserRegistryKey { get; set; }

        /// <summary>
        /// Gets client application unique identifier.
        /// </summary>
        public string ClientApplicationId { get; set; }

        /// <summary>
        /// Gets target user key.
        /// </summary>
        public string UserKey { get; set; }

        /// <summary>
        /// Gets or sets the Licensing server issued JSON Web Token. 
        /// </summary>
        public string LicenseToken { get; set; }

        /// <summary>
        /// Gets encrypted license.
        /// </summary>
        public byte[] LicenseKey { get; set; }

        /// <summary>
        /// Gets number of failed attempts.
        /// </summary>
        public int NumberOfFailedAttempts { get; set; }

        /// <summary>
        /// Gets how long the registration information should be saved on this machine before refreshing
        /// </summary>
        public TimeSpan? TimeToLive { get; set; }

        /// <summary>
        /// Gets last modified date.
        /// </summary>
        public DateTime? LastModifiedDate { get; private set; }

        /// <summary>
        /// Gets a value indicating whether loaded.
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                // Load sets UserKey only when the user's key exists, so this stays false until a
                // stored license has been read.
                return !string.IsNullOrEmpty(UserKey);
            }
        }

        /// <summary>
        /// Gets a value indicating whether issued license has expired.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                // Without a time to live, the license never expires.
                if (TimeToLive == null) return false;

                // For example, a save at 10:00 with a time to live of 90 minutes expires at 11:30.
                // Local time is used on both the save and the check.
                var expiry = LastModifiedDate.Value.Add(TimeToLive.Value);
                return DateTime.Now >= expiry;
            }
        }

        private int UserIdentityHashCode
        {
            get
            {
                // Each Windows user gets a separate subkey under LicenseItemKeyPath. It is named
                // from the hash code of the user's hashed identity name.
                var principal = Helper.GetClientWindowsPrinciple();
                return principal.Identity.HashedName().GetHashCode();
            }
        }
        #endregion

        #region Constructors
        public RegistryKeyServiceLicenseStore(string salt)
        {
            RegistryKeyPath = new LicenseRegistryKeyPath();
            _salt = salt;
            _mac = CryptoHelper.ToSaltBytes(salt);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Deletes license for current user.
        /// </summary>
        public void Delete()
        {
            // Same per-user path as Exists, Load and Save, so the whole stored license for this
            // user is removed.
            var userKeyPath = Path.Combine(
                RegistryKeyPath.LicenseItemKeyPath, UserIdentityHashCode.ToString());
            Helper.DeleteKeyTrees(Registry.CurrentUser, userKeyPath);
        }

        /// <summary>
        /// Checks whether license exists.
        /// </summary>
        /// <returns>Flag indicating whether license exists.</returns>
        public bool Exists()
        {
            var itemKeyPath = Path.Combine(
                RegistryKeyPath.LicenseItemKeyPath, UserIdentityHashCode.ToString());
            return Registry.CurrentUser.CheckKeyExistence(itemKeyPath);
        }

        /// <summary>
        /// Loads license.
        /// </summary>
        public void Load()
        {
            var itemKeyPath = Path.Combine(
                RegistryKeyPath.LicenseItemKeyPath, UserIdentityHashCode.ToString());
            // If nothing is stored, all properties keep their current values.
            if (!Registry.CurrentUser.CheckKeyExistence(itemKeyPath)) return;

            // The lock is static, so loads are serialized across all store instances.
            lock (_lockObject)
            {
                var userRegistryKey = UserRegistryKey;

                // Read and convert
                var machineKeyText = ReadMachineKey(userRegistryKey);
                // The machine key is stored as Base64 text and decoded here.
                UserKey = machineKeyText.FromBase64();
                LicenseToken = ReadLicenseToken(userRegistryKey);
                LicenseKey = ReadLicenseKey(userRegistryKey);

                LastModifiedDate = ReadLastModifiedDate(userRegistryKey);
                NumberOfFailedAttempts = ReadNumberOfFailedAttempts(userRegistryKey);
                TimeToLive = ReadTimeToLive(userRegistryKey);
            }
        }

        /// <summary>
        /// Saves license.
        /// </summary>
        public void Save()
        {
            var userKeyPath = Path.Combine(
                RegistryKeyPath.LicenseItemKeyPath, UserIdentityHashCode.ToString());
            // The key path is recreated before writing, so no values from an earlier save remain.
            // When TimeToLive is null, no value is written, and Load reads 0, which becomes null
            // again.
            Helper.RecreateRegistryKeyPath(UserRegistryKey, userKeyPath);

            // Convert and Write
            var machineKeyText = UserKey.ToBase64();
            WriteMachineKey(machineKeyText);
            WriteLicenseToken(LicenseToken);
            WriteLicenseKey(LicenseKey);
            // The timestamp is taken once, so the stored value and the in-memory value are
            // identical.
            var lastModifiedDate = DateTime.Now;
            WriteLastModifiedDate(lastModifiedDate);
            WriteNumberOfFailedAttempts(NumberOfFailedAttempts);
            if (TimeToLive != null)
            {
                WriteTimeToLive(TimeToLive.Value);
            }
            // Updated only after every write has succeeded.
            LastModifiedDate = lastModifiedDate;
        }
        #endregion

        #region Read methods
        /// <summary>
        /// Reads machine key.
        /// </summary>
        private string ReadMachineKey(RegistryKey userRegistryKey)
        {
            const string subKeyName = LicenseRegistryKey.MachineKey;
            var userKeyText = (string)userRegistryKey.GetValue(subKeyName,
                    string.Empty, RegistryValueOptions.None);
            return userKeyText;
        }

        /// <summary>
        /// Reads license token.
        /// </summary>
        private string ReadLicenseToken(RegistryKey userRegistryKey)
        {
            const string subKeyName = LicenseRegistryKey.LicenseToken;
            var licenseToken = (string)userRegistryKey.GetValue(subKeyName,
                string.Empty, RegistryValueOptions.None);
            return licenseToken;
        }

        /// <summary>
        /// Reads license key.
        /// </summary>
        private byte[] ReadLicenseKey(RegistryKey userRegistryKey)
        {
            const string subKeyName = LicenseRegistryKey.LicenseKey;
            var licenseKeyText = (string)userRegistryKey.GetValue(subKeyName,
                string.Empty, RegistryValueOptions.None);
            var encryptedKey = Convert.FromBase64String(licenseKeyText);
            var key = _mac.Protect(encryptedKey, ApiPath.ProtectionScheme);
            return key;
        }

        /// <summary>
        /// Reads license last modified date.
        /// </summary>
        private DateTime? ReadLastModifiedDate(RegistryKey userRegistryKey)
        {
            const string subKeyName = LicenseRegistryKey.LastModifiedDate;
            var lastModifiedDateText = (string)userRegistryKey.GetValue(subKeyName,
                string.Empty, RegistryValueOptions.None);
            var lastModifiedDate = Convert.FromBase64String(lastModifiedDateText);
            // Fewer than 8 bytes means no usable date, for example the empty default when the
            // value is missing.
            if (lastModifiedDate.Length < sizeof(long)) return null;
            // ToBinary and FromBinary round-trip the ticks together with the DateTimeKind.
            return DateTime.FromBinary(BitConverter.ToInt64(lastModifiedDate, 0));
        }

        /// <summary>
        /// Reads number of failed attempts.
        /// </summary>
        private int ReadNumberOfFailedAttempts(RegistryKey userRegistryKey)
        {
            const string subKeyName = LicenseRegistryKey.NumberOfFailedAttempts;
            // A missing value reads as 0. The cast matches the DWord written by
            // WriteNumberOfFailedAttempts.
            var numberOfFailedAttempts = (int)userRegistryKey.GetValue(subKeyName,
                0, RegistryValueOptions.None);
            return numberOfFailedAttempts;
        }

        /// <summary>
        /// Reads time to live.
        /// </summary>
        private TimeSpan? ReadTimeToLive(RegistryKey userRegistryKey)
        {
            const string subKeyName = LicenseRegistryKey.TimeToLive;
            var timeToLiveValue = (int)userRegistryKey.GetValue(subKeyName,
                0, RegistryValueOptions.None);
            // The value is stored in minutes, with 0 meaning no time to live. For example, 90
            // becomes 1 hour 30 minutes.
            return timeToLiveValue == 0 ? (TimeSpan?)null : new TimeSpan(0, timeToLiveValue, 0);
        }
        #endregion

        #region Write methods
        /// <summary>
        /// Writes machine key.
        /// </summary>
        private void WriteMachineKey(string machineKeyText)
        {
            const string subKeyName = LicenseRegistryKey.MachineKey;
            UserRegistryKey.SetValue(subKeyName, machineKeyText,
                RegistryValueKind.String);
        }

        /// <summary>
        /// Writes license token.
        /// </summary>
        private void WriteLicenseToken(string licenseTokenText)
        {
            const string subKeyName = LicenseRegistryKey.LicenseToken;
            UserRegistryKey.SetValue(subKeyName, licenseTokenText,
                RegistryValueKind.String);
        }

        /// <summary>
        /// Writes license key.
        /// </summary>
        private void WriteLicenseKey(byte[] bytes)
        {
            // The license key is protected with the salt-derived bytes before Base64 encoding.
            var licenseKeyText = bytes.ToBase64(_mac, ApiPath.ProtectionScheme);
            const string subKeyName = LicenseRegistryKey.LicenseKey;
            UserRegistryKey.SetValue(subKeyName, licenseKeyText,
                RegistryValueKind.String);
        }

        /// <summary>
        /// Writes license last modified date.
        /// </summary>
        private void WriteLastModifiedDate(DateTime value)
        {
            const string subKeyName = LicenseRegistryKey.LastModifiedDate;
            // The 8 bytes of ToBinary are stored as Base64 text. ReadLastModifiedDate reverses
            // this.
            var bytes = BitConverter.GetBytes(value.ToBinary());
            var dataText = bytes.ToBase64();
            UserRegistryKey.SetValue(subKeyName, dataText,
                RegistryValueKind.String);
        }

        /// <summary>
        /// Writes not successful attempts.
        /// </summary>
        private void WriteNumberOfFailedAttempts(int value)
        {
            const string subKeyName = LicenseRegistryKey.NumberOfFailedAttempts;
            // Stored as a DWord because ReadNumberOfFailedAttempts casts the value straight to
            // int.
            UserRegistryKey.SetValue(subKeyName, value,
                RegistryValueKind.DWord);
        }

        /// <summary>
        /// Writes time to live.
        /// </summary>
        private void WriteTimeToLive(TimeSpan value)
        {
            const string subKeyName = LicenseRegistryKey.TimeToLive;
            // Whole minutes only: Convert.ToInt32 rounds, so 90.4 minutes are stored as 90. A time
            // to live under half a minute is stored as 0 and reads back as no time to live. Values
            // beyond the int range throw OverflowException.
            var valueInMinutes = Convert.ToInt32(value.TotalMinutes);
            UserRegistryKey.SetValue(subKeyName, valueInMinutes,
                RegistryValueKind.DWord);
        }
        #endregion

    }
}
