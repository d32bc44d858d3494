/*
 * Keeps a license in the Windows registry under a RegistryKey root and subkey name, and exposes
 * Load, Save, Exists and Delete as an IServiceLicenseStore. In memory it holds a user key, license
 * token, license key bytes, a failed-attempt count and an optional time-to-live, all set through
 * plain properties with no validation. The constructor derives storeKey from the store name
 * through xigutlxk.dubinwcl and creates a xigutlwu cipher. The index-based read, write and name
 * helpers, timestamp encoding and checking, and the computed properties all return what
 * xigutmjg.qxuvogwr yields for their numeric ids.
 */
namespace Torsavex.Licensing
{
    using Microsoft.Win32;
    using System;
    using System.Reflection;
    using System.Runtime.Versioning;

    internal sealed class RegistryLicenseStore : IServiceLicenseStore
    {
        protected xigutlwu cipher;
        private string storeName;
        private byte[] storeKey;
        private DateTime? lastModifiedDate;
        private TimeSpan? expirationInterval;
        private RegistryKey rootKey;
        private string subKeyName;
        private string userKey;
        private string licenseToken;
        private byte[] licenseKey;
        private int numberOfFailedAttempts;
        private TimeSpan? timeToLive;
        /// <summary>
        /// Static, so one lock object is shared by every RegistryLicenseStore, whatever its store
        /// name.
        /// </summary>
        private static object syncLock = new object();

        public RegistryLicenseStore(string name)
        {
            this.storeName = name;
            this.cipher = new xigutlwu();
            // storeKey is derived from the name at construction, so the bytes depend on the name
            // passed in.
            this.storeKey = xigutlxk.dubinwcl(name);
        }

        public void Delete()
        {
            xigutmjg.qxuvogwr(5654011, null, this, null);
        }

        public bool Exists()
        {
            return (bool) xigutmjg.qxuvogwr(5658584, null, this, null);
        }

        public void Load()
        {
            xigutmjg.qxuvogwr(5659620, null, this, null);
        }

        public void Save()
        {
            xigutmjg.qxuvogwr(5659085, null, this, null);
        }

        /// <summary>
        /// ReadBytes, DeleteValue and WriteBytes all address a stored item by an integer index, the
        /// same kind of argument that GetValueName, GetDataName and GetStampName take.
        /// </summary>
        private byte[] ReadBytes(int index)
        {
            object[] objArray1 = new object[] { index };
            return (byte[]) xigutmjg.qxuvogwr(5660443, null, this, objArray1);
        }

        private void DeleteValue(int index)
        {
            object[] objArray1 = new object[] { index };
            xigutmjg.qxuvogwr(5660271, null, this, objArray1);
        }

        /// <summary>
        /// Takes the index and the bytes together, packed in that order into the argument array.
        /// </summary>
        private void WriteBytes(int index, byte[] data)
        {
            object[] objArray1 = new object[] { index, data };
            xigutmjg.qxuvogwr(5677889, null, this, objArray1);
        }

        private string GetValueName(int index)
        {
            object[] objArray1 = new object[] { index };
            return (string) xigutmjg.qxuvogwr(5677586, null, this, objArray1);
        }

        private string GetDataName(int index)
        {
            object[] objArray1 = new object[] { index };
            return (string) xigutmjg.qxuvogwr(5677116, null, this, objArray1);
        }

        private string GetStampName(int index)
        {
            object[] objArray1 = new object[] { index };
            return (string) xigutmjg.qxuvogwr(5678775, null, this, objArray1);
        }

        /// <summary>
        /// Converts a DateTime into bytes, the input type that IsTimestampValid takes.
        /// </summary>
        private byte[] EncodeTimestamp(DateTime date)
        {
            object[] objArray1 = new object[] { date };
            return (byte[]) xigutmjg.qxuvogwr(5679917, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        private bool IsTimestampValid(byte[] data)
        {
            object[] objArray1 = new object[] { data };
            return (bool) xigutmjg.qxuvogwr(5681067, null, this, objArray1);
        }

        /// <summary>
        /// Only the setter touches rootKey directly; the getter's result comes from
        /// xigutmjg.qxuvogwr, so a read is not guaranteed to return the exact value last set.
        /// </summary>
        public RegistryKey RootKey
        {
            get
            {
                return (RegistryKey) xigutmjg.qxuvogwr(5657430, null, this, null);
            }
            set
            {
                this.rootKey = value;
            }
        }

        public string SubKeyName
        {
            get => this.subKeyName;
            set => this.subKeyName = value;
        }

        public string UserKey
        {
            get => this.userKey;
            set => this.userKey = value;
        }

        public string LicenseToken
        {
            get => this.licenseToken;
            set => this.licenseToken = value;
        }

        public byte[] LicenseKey
        {
            get => this.licenseKey;
            set => this.licenseKey = value;
        }

        /// <summary>
        /// Stored as given; nothing here bounds it, so a negative count is accepted.
        /// </summary>
        public int NumberOfFailedAttempts
        {
            get => this.numberOfFailedAttempts;
            set => this.numberOfFailedAttempts = value;
        }

        /// <summary>
        /// Null means no time-to-live is set; the setter accepts any TimeSpan, zero or negative
        /// included.
        /// </summary>
        public TimeSpan? TimeToLive
        {
            get => this.timeToLive;
            set => this.timeToLive = value;
        }

        /// <summary>
        /// Read-only from outside; it stays null until something inside the class assigns
        /// lastModifiedDate.
        /// </summary>
        public DateTime? LastModifiedDate =>
            this.lastModifiedDate;

        /// <summary>
        /// Only UserKey is checked: a null or empty UserKey counts as not loaded even when
        /// LicenseToken or LicenseKey is set.
        /// </summary>
        public bool IsLoaded =>
            !string.IsNullOrEmpty(this.UserKey);

        /// <summary>
        /// Computed by xigutmjg.qxuvogwr with the runtime-type MethodBase rather than read from a
        /// field, so each access recomputes it.
        /// </summary>
        public bool IsExpired =>
            ((bool) xigutmjg.qxuvogwr(5657152, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, null));

        private int StoredVersion =>
            ((int) xigutmjg.qxuvogwr(5657059, null, this, null));
    }
}
