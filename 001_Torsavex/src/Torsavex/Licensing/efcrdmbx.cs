using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Management;
using Microsoft.Win32;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Persistent registry based data store for service license information
    /// </summary>
    [System.Runtime.Versioning.SupportedOSPlatform("Windows")]
    internal sealed class ServiceLicenseStore : IServiceLicenseStore
    {
        protected LicenseCipher cipher;

        private string storeName;
        private byte[] cipherKey;
        private DateTime? lastModifiedDate;
        private TimeSpan? storedTimeToLive;
        private RegistryKey rootKey;
        private string storePath;
        private string userKey;
        private string licenseToken;
        private byte[] licenseKey;
        private int numberOfFailedAttempts;
        private TimeSpan? timeToLive;
        /// <summary>
        /// Gets or sets the Registry key to use as a store for licensing information
        /// </summary>
        public RegistryKey RootKey
        {
            get
            {
                return rootKey ?? Registry.CurrentUser;
            }
            set
            {
                rootKey = value;
            }
        }

        /// <summary>
        /// Gets or sets a path whose folder and file name select the registry key and value used to store licensing information.
        /// <para>
        /// If this is not empty, a single location is used instead of the default set of locations.
        /// </para>
        /// </summary>
        public string StorePath
        {
            get
            {
                return storePath;
            }
            set
            {
                storePath = value;
            }
        }

        /// <summary>
        /// Gets or sets a unique ID that identifies this user or computer when working in online anonymous mode
        /// </summary>
        public string UserKey
        {
            get
            {
                return userKey;
            }
            set
            {
                userKey = value;
            }
        }

        /// <summary>
        /// Gets or sets the token provided by the service, used to verify unique identity when working in online floating mode
        /// </summary>
        public string LicenseToken
        {
            get
            {
                return licenseToken;
            }
            set
            {
                licenseToken = value;
            }
        }

        /// <summary>
        /// Gets or sets the encrypted license key
        /// </summary>
        public byte[] LicenseKey
        {
            get
            {
                return licenseKey;
            }
            set
            {
                licenseKey = value;
            }
        }

        /// <summary>
        /// Gets or sets a count for the number of failed verification attempts
        /// </summary>
        public int NumberOfFailedAttempts
        {
            get
            {
                return numberOfFailedAttempts;
            }
            set
            {
                numberOfFailedAttempts = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum-allowed time to live for this storage object
        /// </summary>
        public TimeSpan? TimeToLive
        {
            get
            {
                return timeToLive;
            }
            set
            {
                timeToLive = value;
            }
        }

        /// <summary>
        /// Gets the last modified date/time
        /// </summary>
        public DateTime? LastModifiedDate
        {
            get
            {
                return lastModifiedDate;
            }
        }

        /// <summary>
        /// Returns true if the licensing information has been successfully loaded
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                return !string.IsNullOrEmpty(UserKey);
            }
        }

        /// <summary>
        /// Returns true if the license information is expired
        /// </summary>
        public bool IsExpired
        {
            get
            {
                if (!lastModifiedDate.HasValue)
                    return false;

                if (!storedTimeToLive.HasValue)
                    return false;

                var elapsed = DateTime.UtcNow - lastModifiedDate.Value;
                if (!storedTimeToLive.HasValue)
                    return false;

                return elapsed > storedTimeToLive.GetValueOrDefault();
            }
        }

        private int LocationCount
        {
            get
            {
                return string.IsNullOrEmpty(StorePath) ? 5 : 1;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceLicenseStore" /> class
        /// </summary>
        /// <param name="name">The name to use for this license store</param>
        public ServiceLicenseStore(string name)
        {
            storeName = name;
            cipher = new LicenseCipher();
            cipherKey = LicenseUtils.DeriveKey(name);
        }

        /// <summary>
        /// Deletes all licensing information
        /// </summary>
        public void Delete()
        {
            lock (syncRoot)
            {
                for (int index = 0; index < LocationCount; ++index)
                {
                    DeleteKey(index);
                }
            }
        }

        /// <summary>
        /// Returns true if licensing information exists
        /// </summary>
        /// <returns>True if licensing information exists, false otherwise</returns>
        public bool Exists()
        {
            lock (syncRoot)
            {
                for (int index = 0; index < LocationCount; ++index)
                {
                    if (!LicenseUtils.IsNullOrEmpty(ReadValue(index)))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Loads licensing information
        /// </summary>
        public void Load()
        {
            lock (syncRoot)
            {
                byte[] data;
                for (int index = 0; index < LocationCount; ++index)
                {
                    data = ReadValue(index);
                    if (!Deserialize(data))
                        continue;

                    break;
                }
            }
        }

        /// <summary>
        /// Saves licensing information
        /// </summary>
        public void Save()
        {
            lock (syncRoot)
            {
                DateTime now = DateTime.UtcNow;
                byte[] data = Serialize(now);
                for (int index = 0; index < LocationCount; ++index)
                {
                    try
                    {
                        WriteValue(index, data);
                        lastModifiedDate = now;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Gets the key value
        /// </summary>
        /// <param name="index">The key index</param>
        private byte[] ReadValue(int index)
        {
            try
            {
                string keyPath = GetKeyPath(index);
                RegistryKey key = RootKey.OpenSubKey(keyPath);
                if (key != null)
                {
                    string subKeyName = GetSubKeyName(index);
                    if (!string.IsNullOrEmpty(subKeyName))
                    {
                        RegistryKey subKey = key.OpenSubKey(subKeyName);
                        if (subKey != null)
                            key = subKey;
                    }

                    if (key != null)
                        return key.GetValue(GetValueName(index)) as byte[];
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Deletes the registry information
        /// </summary>
        /// <param name="index">Which hive index to use</param>
        private void DeleteKey(int index)
        {
            try
            {
                string keyPath = GetKeyPath(index);
                RootKey.DeleteSubKeyTree(keyPath, false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the registry information
        /// </summary>
        /// <param name="index">Which hive index to use</param>
        /// <param name="data">The value to put into the hive</param>
        private void WriteValue(int index, byte[] data)
        {
            string keyPath = GetKeyPath(index);
            RegistryKey key = RootKey.OpenSubKey(keyPath, true);
            if (key == null)
            {
                key = RootKey.CreateSubKey(keyPath);
                if (string.IsNullOrEmpty(StorePath))
                {
                    RegistryKey classKey = key.CreateSubKey(@"SOFTWARE\Classes\.bab", true);
                    classKey.SetValue("", "torsavex_auto_file");
                    classKey.SetValue("Content Type", "application/x-licensing");
                }
            }

            string subKeyName = GetSubKeyName(index);
            if (!string.IsNullOrEmpty(subKeyName))
            {
                RegistryKey subKey = key.OpenSubKey(subKeyName, true);
                if (subKey == null)
                    subKey = key.CreateSubKey(subKeyName, true);

                if (subKey != null)
                    key = subKey;
            }

            if (key != null)
                key.SetValue(GetValueName(index), data);
        }

        /// <summary>
        /// Gets the hive path
        /// </summary>
        /// <param name="index">Which hive index to use</param>
        private string GetKeyPath(int index)
        {
            if (string.IsNullOrEmpty(StorePath))
                return @"SOFTWARE\Torsavex" + LicenseUtils.ComputeHash(storeName + index.ToString()).ToString("X").ToUpperInvariant();

            return Path.GetDirectoryName(StorePath);
        }

        /// <summary>
        /// Gets the hive key name
        /// </summary>
        /// <param name="index">Which hive index to use</param>
        private string GetValueName(int index)
        {
            if (string.IsNullOrEmpty(StorePath))
            {
                switch (index % 5)
                {
                    case 0:
                        return "n";
                    case 1:
                        return "p4";
                    case 2:
                        return "Data";
                    case 3:
                        return "z";
                }

                return "";
            }

            var fileName = Path.GetFileNameWithoutExtension(StorePath);
            if (string.IsNullOrEmpty(fileName))
                return "0";

            return fileName;
        }

        /// <summary>
        /// Gets the sub key
        /// </summary>
        /// <param name="index">Which hive index to use</param>
        private string GetSubKeyName(int index)
        {
            if (string.IsNullOrEmpty(StorePath))
            {
                switch (index % 5)
                {
                    case 0:
                        return @"SOFTWARE\Microsoft";
                    case 1:
                        return @"SOFTWARE\Classes";
                    case 2:
                        return @"SOFTWARE";
                    case 3:
                        return @"SYSTEM\CurrentControlSet";
                    default:
                        return @"Software\Microsoft\Internet Explorer\TypedURLs\";
                }
            }

            return null;
        }

        /// <summary>
        /// Serializes a licensing object to a byte array
        /// </summary>
        private byte[] Serialize(DateTime timestamp)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(timestamp.ToBinary());
                if (TimeToLive.HasValue)
                {
                    writer.Write(TimeToLive.Value.Ticks);
                }
                else if (storedTimeToLive.HasValue)
                {
                    writer.Write(storedTimeToLive.Value.Ticks);
                }
                else
                {
                    writer.Write(0L);
                }
                
                writer.Write(UserKey);
                writer.Write(LicenseToken);
                if (LicenseUtils.IsNullOrEmpty(LicenseKey))
                {
                    writer.Write(0);
                } else
                {
                    writer.Write(LicenseKey.Length);
                    writer.Write(LicenseKey);
                }
                
                writer.Write(NumberOfFailedAttempts);
                return cipher.Encrypt(stream.ToArray(), cipherKey);
            }
        }

        /// <summary>
        /// Deserializes a licensing object from a byte array and returns true if successful
        /// </summary>
        private bool Deserialize(byte[] data)
        {
            if (LicenseUtils.IsNullOrEmpty(data))
                return false;

            try
            {
                using (var reader = new BinaryReader(new MemoryStream(cipher.Decrypt(data, cipherKey))))
                {
                    DateTime timestamp = DateTime.FromBinary(reader.ReadInt64());

                    lastModifiedDate = timestamp;
                    long ticks = reader.ReadInt64();
                    if (ticks > 0)
                        storedTimeToLive = TimeSpan.FromTicks(ticks);

                    UserKey = reader.ReadString();
                    LicenseToken = reader.ReadString();

                    LicenseKey = new byte[0];
                    int keyLength = reader.ReadInt32();
                    if (keyLength > 0)
                        LicenseKey = reader.ReadBytes(keyLength);

                    NumberOfFailedAttempts = reader.ReadInt32();
                }

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        private static object syncRoot = new object();
    }

    internal sealed class StringLicenseBuilderProvider : Torsavex.Licensing.ILicenseBuilderProvider<StringLicense>, ILicenseBuilderProvider
    {
        public ILicenseBuilder GetLicenseBuilder()
        {
            return new StringLicenseBuilder();
        }        
    }
}
