/*
 * Keeps licensing state on the local machine in three ways: an encrypted string cache in isolated
 * storage that remembers when it was written and how long it stays valid, a run tracker that
 * records first run, last run and run count in a DES-encrypted isolated storage file, and two
 * shared memory sources built on memory-mapped files. The cache and the tracker both use the user
 * store and fall back to the machine store. Cache access is serialized by one lock shared by all
 * instances, while tracker updates are serialized across processes by a named mutex. The
 * file-backed shared memory deletes its file on dispose unless another process still holds it
 * open.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.IO.MemoryMappedFiles;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
internal class IsolatedStorageCache {
    protected DataProtector _protector;
    private string _name;
    private string _fileName;
    private DateTime? _timestamp;
    private TimeSpan? _storedExpiration;
    private string _password;
    private TimeSpan? _expiration;
    public string FileName {
        get {
            return _fileName;
        }
    }
    public string Password {
        get {
            return _password;
        }
        set {
            _password = value;
        }
    }
    public TimeSpan? Expiration {
        get {
            return _expiration;
        }
        set {
            _expiration = value;
        }
    }
    public DateTime? Timestamp {
        get {
            return _timestamp;
        }
    }
    /// <summary>
    /// Uses the timestamp and lifetime loaded by the last read or write, so it is false until one
    /// of them has run, and it is also false when no lifetime was stored.
    /// </summary>
    public bool IsExpired {
        get {
            if (!_timestamp.HasValue) {
                return false;
            }
            if (!_storedExpiration.HasValue) {
                return false;
            }
            TimeSpan elapsed = DateTime.UtcNow - _timestamp.Value;
            return elapsed > _storedExpiration.Value;
        }
    }
    public IsolatedStorageCache(string name) {
        _name = name;
        _protector = new DataProtector();
        // The file name comes from a hash of the name, so each cache name maps to one fixed file.
        _fileName = string.Format(StringTable.Decrypt("", 58441), Utils.ComputeHash(name));
    }
    /// <summary>
    /// TryReadData loads the header before IsExpired is checked, so the expiry test sees this
    /// file's values. A missing file, an expired entry or any read or decryption error all return
    /// false with a null value.
    /// </summary>
    public bool TryRead(out string value) {
        value = null;
        try {
            byte[] data;
            if (TryReadData(out data)) {
                if (IsExpired) {
                    return false;
                }
                byte[] decrypted = _protector.Decrypt(data, GetKey());
                value = Encoding.UTF8.GetString(decrypted);
                return true;
            }
        } catch (Exception) {
        }
        return false;
    }
    /// <summary>
    /// Errors are swallowed, so a failed write leaves any earlier file in place without telling the
    /// caller.
    /// </summary>
    public void Write(string value) {
        try {
            byte[] data = Encoding.UTF8.GetBytes(value);
            byte[] encrypted = _protector.Encrypt(data, GetKey());
            WriteData(encrypted);
        } catch (Exception) {
        }
    }
    public bool Exists() {
        // SyncRoot is static, so every cache instance in the process shares this lock, whatever
        // its name.
        lock (SyncRoot) {
            try {
                using (IsolatedStorageFile store = GetStore()) {
                    return store.FileExists(FileName);
                }
            } catch (Exception) {
            }
            return false;
        }
    }
    public void Delete() {
        lock (SyncRoot) {
            try {
                using (IsolatedStorageFile store = GetStore()) {
                    store.DeleteFile(FileName);
                }
            } catch (Exception) {
            }
        }
    }
    protected bool TryReadData(out byte[] data) {
        lock (SyncRoot) {
            data = null;
            try {
                using (IsolatedStorageFile store = GetStore()) {
                    if (store.FileExists(FileName)) {
                        data = ReadFile(store);
                    }
                }
            } catch (Exception) {
            }
            return data != null;
        }
    }
    /// <summary>
    /// Unlike TryReadData, this neither checks for the file nor catches errors, so a missing file
    /// surfaces as an exception.
    /// </summary>
    protected byte[] ReadData() {
        lock (SyncRoot) {
            using (IsolatedStorageFile store = GetStore()) {
                return ReadFile(store);
            }
        }
    }
    /// <summary>
    /// File layout: Int64 write time (DateTime.ToBinary), Int64 lifetime ticks where 0 means none,
    /// Int32 payload length, then the payload. A zero lifetime leaves _storedExpiration as it was.
    /// </summary>
    private byte[] ReadFile(IsolatedStorageFile store) {
        using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FileName, FileMode.Open, FileAccess.Read, store)) {
            BinaryReader reader = new BinaryReader(stream);
            _timestamp = DateTime.FromBinary(reader.ReadInt64());
            long ticks = reader.ReadInt64();
            if (ticks > 0L) {
                _storedExpiration = TimeSpan.FromTicks(ticks);
            }
            int length = reader.ReadInt32();
            return reader.ReadBytes(length);
        }
    }
    protected void WriteData(byte[] data) {
        lock (SyncRoot) {
            using (IsolatedStorageFile store = GetStore()) {
                using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FileName, FileMode.Create, FileAccess.Write, store)) {
                    DateTime now = DateTime.UtcNow;
                    BinaryWriter writer = new BinaryWriter(stream);
                    writer.Write(now.ToBinary());
                    // A lifetime set on this instance wins, then one loaded from the file, and
                    // zero is written when there is neither, so rewriting keeps an earlier
                    // lifetime.
                    if (Expiration.HasValue) {
                        writer.Write(Expiration.Value.Ticks);
                    } else if (_storedExpiration.HasValue) {
                        writer.Write(_storedExpiration.Value.Ticks);
                    } else {
                        writer.Write(0L);
                    }
                    writer.Write(data.Length);
                    writer.Write(data);
                    // Updated after the header is written so IsExpired measures from this write.
                    _timestamp = now;
                }
            }
        }
    }
    private IsolatedStorageFile GetStore() {
        try {
            return IsolatedStorageFile.GetUserStoreForAssembly();
        } catch (Exception) {
            return IsolatedStorageFile.GetMachineStoreForAssembly();
        }
    }
    /// <summary>
    /// With no password set, the file name itself is the key source.
    /// </summary>
    private byte[] GetKey() {
        string password = Password;
        if (string.IsNullOrEmpty(password)) {
            password = FileName;
        }
        return Utils.GetKeyBytes(password);
    }
    private static object SyncRoot = new object();
}
internal sealed class UsageTracker {
    private UsageTracker.UsageData _data;
    private string _fileName;
    private bool _isCorrupted;
    private bool _isTampered;
    private static bool _counted;
    public bool IsCorrupted {
        get {
            return _isCorrupted;
        }
    }
    public DateTime FirstRun {
        get {
            return _data.FirstRun;
        }
    }
    public DateTime LastRun {
        get {
            return _data.LastRun;
        }
    }
    public int RunCount {
        get {
            return _data.RunCount;
        }
    }
    /// <summary>
    /// The constructor runs Update at once, so building a tracker both loads and records a run.
    /// </summary>
    public UsageTracker(string name) {
        if (name == null) {
            throw new ArgumentNullException(StringTable.Decrypt("", 57845));
        }
        _data = new UsageTracker.UsageData();
        _fileName = string.Format(StringTable.Decrypt("", 58848), Utils.ComputeHash(name));
        Update();
    }
    public void Update() {
        // The mutex is named after the file, so processes tracking the same name take turns
        // reading and rewriting it.
        using (Mutex mutex = new Mutex(false, _fileName)) {
            mutex.WaitOne();
            try {
                UpdateCore();
            } finally {
                mutex.ReleaseMutex();
            }
        }
    }
    /// <summary>
    /// A file that cannot be decrypted or parsed is left untouched, without a save. A missing file
    /// is created from the fresh data, whose first and last run are both now.
    /// </summary>
    private void UpdateCore() {
        using (IsolatedStorageFile store = GetStore()) {
            if (store.FileExists(_fileName)) {
                Load(store);
                if (IsCorrupted) {
                    return;
                }
            }
            Save(store);
        }
    }
    private IsolatedStorageFile GetStore() {
        try {
            return IsolatedStorageFile.GetUserStoreForAssembly();
        } catch (Exception) {
            return IsolatedStorageFile.GetMachineStoreForAssembly();
        }
    }
    private void Load(IsolatedStorageFile store) {
        try {
            _data = Read(_fileName, store);
        } catch (IOException) {
            throw;
        } catch (Exception) {
            _isCorrupted = true;
        }
    }
    private void Save(IsolatedStorageFile store) {
        Touch();
        Write(_fileName, store);
    }
    /// <summary>
    /// _counted is static, so only the first save in a process adds a run, even if several trackers
    /// or Update calls follow.
    /// </summary>
    private void Touch() {
        if (!_counted) {
            _data.RunCount++;
            _counted = true;
        }
        // A first run later than the last run, or either one in the future, sets _isTampered and
        // keeps LastRun unchanged, but Save still writes the data.
        if (_data.FirstRun.Ticks > _data.LastRun.Ticks) {
            _isTampered = true;
            return;
        }
        DateTime now = DateTime.UtcNow;
        if (_data.FirstRun > now || _data.LastRun > now) {
            _isTampered = true;
            return;
        }
        _data.LastRun = now;
    }
    /// <summary>
    /// FileMode.Create truncates the old file. The plaintext is 20 bytes (two Int64 values and one
    /// Int32), and disposing the CryptoStream flushes the final padded block.
    /// </summary>
    private void Write(string fileName, IsolatedStorageFile store) {
        DES des = CreateDes(fileName);
        using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(fileName, FileMode.Create, FileAccess.ReadWrite, store)) {
            using (CryptoStream cryptoStream = new CryptoStream(stream, des.CreateEncryptor(), CryptoStreamMode.Write)) {
                BinaryWriter writer = new BinaryWriter(cryptoStream);
                writer.Write(_data.FirstRun.ToBinary());
                writer.Write(_data.LastRun.ToBinary());
                writer.Write(_data.RunCount);
            }
        }
    }
    /// <summary>
    /// The key and IV come only from the file name: its ASCII bytes are cut or zero-padded to DES's
    /// minimum key size in bytes, 8 for 64 bits.
    /// </summary>
    private static DES CreateDes(string fileName) {
        DES des = DES.Create();
        byte[] key = Encoding.ASCII.GetBytes(fileName);
        int keySize = des.LegalKeySizes[0].MinSize / 8;
        Array.Resize<byte>(ref key, keySize);
        des.IV = key;
        // Each byte becomes 2*b - 5*key[0], keeping the low 8 bits. key[0] changes on the first
        // pass, so later bytes use the new value. For a first byte of 65: 130 - 325 = -195, stored
        // as 61; a next byte of 66 then gives 132 - 305 = -173, stored as 83.
        for (int i = 0; i < key.Length; i++) {
            key[i] = (byte)(2 * key[i] - 5 * key[0]);
        }
        des.Key = key;
        return des;
    }
    /// <summary>
    /// Fields are read in the same order Write writes them, through a decryptor built from the same
    /// file name.
    /// </summary>
    private static UsageTracker.UsageData Read(string fileName, IsolatedStorageFile store) {
        UsageTracker.UsageData data = new UsageTracker.UsageData();
        DES des = CreateDes(fileName);
        using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(fileName, FileMode.Open, FileAccess.Read, store)) {
            using (CryptoStream cryptoStream = new CryptoStream(stream, des.CreateDecryptor(), CryptoStreamMode.Read)) {
                BinaryReader reader = new BinaryReader(cryptoStream);
                data.FirstRun = DateTime.FromBinary(reader.ReadInt64());
                data.LastRun = DateTime.FromBinary(reader.ReadInt64());
                data.RunCount = reader.ReadInt32();
            }
        }
        return data;
    }
    private sealed class UsageData {
        public DateTime FirstRun;
        public DateTime LastRun;
        public int RunCount;
        public UsageData() {
            // Fresh data starts with first and last run equal, which keeps Touch's order check
            // from firing on a new file.
            FirstRun = LastRun = DateTime.UtcNow;
        }
    }
}
internal sealed class FileSharedMemory : ISharedMemory, IDisposable {
    private readonly string _filePath;
    private readonly MemoryMappedFile _mappedFile;
    /// <summary>
    /// The folder is made first, then the file inside it. If another process holds the file, it is
    /// opened as is so its contents survive; otherwise it is created empty.
    /// </summary>
    internal FileSharedMemory(SharedMemoryOptions options) {
        _filePath = Path.Combine(options.Directory, StringTable.Decrypt("", 61291));
        Utils.EnsureDirectory(_filePath);
        _filePath = Path.Combine(_filePath, options.Name + StringTable.Decrypt("", 60907));
        FileStream stream;
        if (IsLocked(_filePath)) {
            stream = new FileStream(_filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096);
        } else {
            stream = new FileStream(_filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096);
        }
        try {
            // With leaveOpen false the mapping owns the stream and closes it when disposed.
            _mappedFile = MemoryMappedFile.CreateFromFile(stream, null, options.Capacity, MemoryMappedFileAccess.ReadWrite, null, HandleInheritability.None, false);
        } catch {
            // On failure the stream is closed, the file is deleted only if closing throws, and the
            // original exception is rethrown.
            try {
                stream.Dispose();
            } catch {
                TryDeleteFile();
            }
            throw;
        }
    }
    ~FileSharedMemory() {
        Dispose(false);
    }
    public MemoryMappedFile MappedFile {
        get {
            return _mappedFile;
        }
    }
    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    /// <summary>
    /// The mapping is disposed only on an explicit Dispose, while file deletion is tried on both
    /// paths, including the finalizer.
    /// </summary>
    private void Dispose(bool disposing) {
        try {
            if (disposing) {
                MappedFile.Dispose();
            }
        } finally {
            TryDeleteFile();
        }
    }
    private void TryDeleteFile() {
        // A file still held open elsewhere belongs to another user of the shared memory, so it is
        // kept.
        if (IsLocked(_filePath)) {
            return;
        }
        Utils.DeleteFile(_filePath);
    }
    /// <summary>
    /// Opening with FileShare.None fails with an IOException while any other handle is open.
    /// FileNotFoundException derives from IOException, so it must be caught first to count a
    /// missing file as unlocked.
    /// </summary>
    private static bool IsLocked(string path) {
        try {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None)) {
            }
            return false;
        } catch (FileNotFoundException) {
            return false;
        } catch (IOException) {
            return true;
        }
    }
}
internal sealed class NamedSharedMemory : ISharedMemory, IDisposable {
    private readonly MemoryMappedFile _mappedFile;
    internal NamedSharedMemory(SharedMemoryOptions options) {
        // CreateOrOpen joins an existing mapping of the same name or makes one, so processes using
        // the same options name share memory without any file.
        _mappedFile = MemoryMappedFile.CreateOrOpen(StringTable.Decrypt("", 58522) + options.Name, options.Capacity, MemoryMappedFileAccess.ReadWrite, MemoryMappedFileOptions.None, null, HandleInheritability.None);
    }
    public MemoryMappedFile MappedFile {
        get {
            return _mappedFile;
        }
    }
    public void Dispose() {
        MappedFile.Dispose();
    }
}
