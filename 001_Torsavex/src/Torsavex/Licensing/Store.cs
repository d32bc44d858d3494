/*
 * Keeps one byte record per named entry in .NET isolated storage, trying the per-user store for
 * the assembly first and falling back to the machine store. Each public operation opens its own
 * store handle and disposes it before returning, so no handle is held between calls. The string
 * methods wrap the byte layer with StringEncoder conversions. ServiceLicenseStore serializes its
 * fields with BinaryStreamWriter into a single record and parses them back with BinaryStreamReader
 * in the same order. UsageStore keeps its own run data in a separate ".bin" file and calls Load
 * from its constructor.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using System.Threading;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Base for the named stores: subclasses read and write the persisted bytes through TryGetBytes
    /// and PutBytes, and may keep a decoded copy in _content.
    /// </summary>
    internal class Store
    {
        #region base methods

        public Store(string name)
        {
            _cInsecureName = name;
            // The stored file name is StringEncoder's encoding of the given name plus ".dat", so
            // the readable name survives only in _cInsecureName and ReferenceName.
            _cName = string.Format("{0}.dat", StringEncoder.Encode(name));
            _content = new Blob();
        }

        /// <summary>
        /// Attempts to get a string from the store.
        /// </summary>
        /// <remarks>
        /// This decrypts the string prior to the call. With that said, this method
        /// may throw a variety of exceptions if the decryption fails.
        /// </remarks>
        /// <param name="s">
        /// The output string.
        /// </param>
        /// <returns>
        /// True if the string was created; otherwise false.
        /// </returns>
        public bool TryGetString(out string s)
        {
            byte[] bytes;
            // A missing or unreadable file gives false with s set to null, and decoding runs only
            // on bytes that were actually read.
            if (!TryGetBytes(out bytes))
            {
                s = null;
                return (false);
            }

            s = StringEncoder.DecodeString(bytes);
            return (true);
        }

        /// <summary>
        /// Puts a string into the store.
        /// </summary>
        /// <remarks>
        /// This encrypts the string prior to the call.
        /// </remarks>
        /// <param name="s">
        /// The string to put.
        /// </param>
        public void PutString(string s)
        {
            // Put the bytes.
            PutBytes(StringEncoder.EncodeString(s));
        }

        /// <summary>
        /// Checks only that the file is present, not that its content can be loaded or decoded.
        /// </summary>
        public bool Exists()
        {
            using (IsolatedStorageFile isoStorage = GetIsolatedStoreFile())
                return (_Exists(isoStorage));
        }

        public void Delete()
        {
            using (IsolatedStorageFile isoStorage = GetIsolatedStoreFile())
            {
                // The in-memory blob is emptied before the file goes, so _content keeps no bytes
                // of a deleted entry; deleting an entry whose file is absent does nothing.
                _Cache_Expire();
                _Delete(isoStorage);
            }
        }
        #endregion

        #region data management

        protected bool TryGetBytes(out byte[] data)
        {
            data = null;

            using (IsolatedStorageFile isoStorage = GetIsolatedStoreFile())
            {
                // Checking first lets a missing file return false without opening it; a file that
                // exists but fails to load also gives false, through the null from _Load.
                if (!_Exists(isoStorage))
                    return (false);

                // Scan it.
                data = _Load(isoStorage);
                return (data != null);
            }
        }

        protected void PutBytes(byte[] data)
        {
            using (IsolatedStorageFile isoStorage = GetIsolatedStoreFile())
                _Save(isoStorage, data);
        }

        /// <summary>
        /// Reads the whole file into an array sized by the stream length; any exception while
        /// opening or reading is turned into null, which callers treat as no data.
        /// </summary>
        private byte[] _Load(IsolatedStorageFile isoStorage)
        {
            try
            {
                using (IsolatedStorageFileStream fs = new IsolatedStorageFileStream(_cName,
                    FileMode.Open, isoStorage))
                {
                    long fileSize = fs.Length;
                    byte[] result = new byte[fileSize];
                    fs.Read(result, 0, (int)fileSize);
                    return result;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void _Save(IsolatedStorageFile isoStorage, byte[] data)
        {
            // FileMode.Create creates the file or truncates an existing one, so each save replaces
            // the previous content entirely.
            using (IsolatedStorageFileStream fs = new IsolatedStorageFileStream(_cName,
                FileMode.Create, isoStorage))
            {
                fs.Write(data, 0, data.Length);
            }

            // After a successful write the revision count rises by one and the cached time-to-live
            // and last-modified values are cleared; if the write throws, none of these change.
            ++_revision;
            _timeToLive = null;
            _lastModifiedDate = null;
        }

        /// <summary>
        /// Virtual so that a subclass can supply a different store; if the user-scoped store
        /// throws, the machine-scoped store is tried, and an exception from that one reaches the
        /// caller.
        /// </summary>
        protected virtual IsolatedStorageFile GetIsolatedStoreFile()
        {
            try
            {
                return (IsolatedStorageFile.GetUserStoreForAssembly());
            }
            catch (Exception)
            {
                return (IsolatedStorageFile.GetMachineStoreForAssembly());
            }
        }

        private byte[] _GetCache()
        {
            return _content.ToBytes();            
        }

        private bool _Exists(IsolatedStorageFile isoStorage)
        {
            return (isoStorage.FileExists(_cName));
        }

        private void _Cache_Expire()
        {
            // Expiring the cache sets the blob to an empty array, not to null.
            _content.SetBytes(new byte[] { });
        }

        private void _Delete(IsolatedStorageFile isoStorage)
        {
            if (!_Exists(isoStorage))
                return;

            isoStorage.DeleteFile(_cName);
        }

        #endregion

        #region data

        private readonly SemaphoreSlim _lock = new SemaphoreSlim(1, 1);
        private readonly string _cInsecureName;
        private readonly string _cName;
        /// <summary>
        /// Decoded copy of the stored bytes, filled by ServiceLicenseStore.Load and emptied by
        /// Delete.
        /// </summary>
        protected Blob _content;
        private long _revision;
        private TimeSpan? _timeToLive;
        private string _LastEditor;
        private TimeSpan? _LastKnownTimeToLive;

        #endregion

        public string ReferenceName
        {
            get { return (_cInsecureName); }
        }

        public string LastEditor
        {
            get => _LastEditor;
            set => _LastEditor = value;
        }

        /// <summary>
        /// Reads and writes _LastKnownTimeToLive, which is a separate field from the _timeToLive
        /// that _Save clears.
        /// </summary>
        public TimeSpan? TimeToLive
        {
            get => _LastKnownTimeToLive;
            set => _LastKnownTimeToLive = value;
        }

        public DateTime? LastModifiedDate => _lastModifiedDate;

        DateTime? _lastModifiedDate;

        public bool IsExpired
        {
            get
            {
                if (_LastKnownTimeToLive.HasValue && _lastModifiedDate.HasValue)
                {
                    var utcNow = DateTime.UtcNow;
                    // Both values must be present, otherwise the entry is not expired. For
                    // example, if the entry was modified at 10:00 UTC with a 30-minute
                    // time-to-live, it counts as expired from 10:30:00 onward, including at that
                    // exact second.
                    if ((utcNow - _lastModifiedDate.Value).TotalSeconds >= _LastKnownTimeToLive.Value.TotalSeconds)
                        return true;
                }
                return false;
            }
        }
    }

    internal sealed partial class UsageStore
    {
        private UsageData _data;
        private string _cName;
        private bool _isLoaded;
        private bool _isModified;
        private static bool _useMachineStore;

        public UsageStore(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            _data = new UsageData();
            // Uses the same encoded-name scheme as Store but with a ".bin" suffix, so its file
            // does not clash with a ".dat" entry of the same name.
            _cName = string.Format("{0}.bin", StringEncoder.Encode(name));
            // _data is created before Load runs, so Load starts from an instance that already
            // holds the default dates and a zero run count.
            Load();
        }

        /// <summary>
        /// Same user-then-machine fallback as Store.GetIsolatedStoreFile.
        /// </summary>
        private IsolatedStorageFile GetIsolatedStoreFile()
        {
            try
            {
                return (IsolatedStorageFile.GetUserStoreForAssembly());
            }
            catch (Exception)
            {
                return (IsolatedStorageFile.GetMachineStoreForAssembly());
            }
        }

        private sealed class UsageData
        {
            public DateTime FirstRunDate;
            public DateTime LastRunDate;
            public int RunCount;

            public UsageData()
            {
                // Both dates start at the same UTC instant, when the object is built, and RunCount
                // starts at zero.
                LastRunDate = FirstRunDate = DateTime.UtcNow;
            }
        }
    }

    internal sealed class ServiceLicenseStore : Store, IServiceLicenseStore
    {
        public string UserKey { get; set; }
        public string LicenseToken { get; set; }
        public byte[] LicenseKey { get; set; }
        public int NumberOfFailedAttempts { get; set; }
        /// <summary>
        /// A record saved with a null UserKey reads back as null, so after loading it this still
        /// reports false.
        /// </summary>
        public bool IsLoaded => UserKey != null;

        public ServiceLicenseStore(string name)
            : base(name)
        {
        }

        public void Save()
        {
            // Record layout: UserKey, LicenseToken, an int32 key length, the key bytes, then an
            // int32 failure count. Strings carry an int32 length prefix, with -1 for null. For
            // example, UserKey "ab", a null token, a null key and 3 attempts give 02 00 00 00 61
            // 62, FF FF FF FF, 00 00 00 00, 03 00 00 00, which is 18 bytes.
            MemoryStream stream = new MemoryStream();
            using (BinaryStreamWriter writer = new BinaryStreamWriter(stream))
            {
                writer.WriteString(UserKey);
                writer.WriteString(LicenseToken);
                // A null key is written as length zero; Load maps length zero back to null, so an
                // empty key array also reads back as null.
                writer.WriteInt32(LicenseKey != null ? LicenseKey.Length : 0);
                if (LicenseKey != null)
                    writer.WriteUInt8(LicenseKey);
                writer.WriteInt32(NumberOfFailedAttempts);
            }
            // The writer has already disposed the MemoryStream (leaveOpen is false);
            // MemoryStream.ToArray still returns the written bytes after the stream is closed.
            PutBytes(stream.ToArray());
        }

        public void Load()
        {
            byte[] bytes;
            if (!TryGetBytes(out bytes))
            {
                // When nothing is stored, only the blob is reset and the properties keep whatever
                // values they had.
                _content.SetBytes(null);
                return;
            }

            _content.SetBytes(bytes);
            UnScramble();
        }

        private void UnScramble()
        {
            // leaveOpen is true so that disposing the reader does not close the blob's stream; the
            // fields are read in exactly the order Save wrote them.
            using (BinaryStreamReader reader = new BinaryStreamReader(_content.ToMemoryStream(), Encoding.UTF8, true))
            {
                UserKey = reader.ReadString();
                LicenseToken = reader.ReadString();

                int licenseKeyLength = reader.ReadInt32();
                // A length of zero or less yields a null key rather than an empty array.
                LicenseKey = licenseKeyLength > 0 ? reader.ReadUInt8(licenseKeyLength) : null;
                NumberOfFailedAttempts = reader.ReadInt32();
            }
        }
    }
}
