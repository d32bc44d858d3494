/*
 * Stores one byte payload per ids value in an isolated-storage file, along with the UTC time of
 * the write and an optional license server delay, and reports when that delay has run out. Write
 * adds the header and records the write time. Read parses the header into shared fields before it
 * returns the payload, so RequireCheckTrialAgain reflects the file that was last read or written.
 * The string TryRead and TryWrite wrap this with UTF-8 and XorCrypto, using a salt taken from
 * CachedTicket or the file name. One single-slot SemaphoreSlim guards each file access and the
 * expiry check.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Threading;

// ReSharper disable once CheckNamespace
namespace HardwareId {
    internal class SerializationBase {
        private readonly string _ids;
        private readonly string _trialIds;
        /// <summary>
        /// Holds DateTime.ToBinary of the last write time, where zero means nothing has been read
        /// or written yet. Interlocked keeps this 64-bit value consistent across threads.
        /// </summary>
        private long _checkTrialAgainAfter;
        private TimeSpan? _cachedLicenseServerDelay;

        public string FileName {
            get { return _trialIds; }
        }

        public string CachedTicket { get; set; }

        public TimeSpan? LicenseServerDelay { get; set; }

        public DateTime? CheckTrialAgainAfter {
            get {
                var i = Interlocked.Read(ref _checkTrialAgainAfter);
                return i != 0 ? DateTime.FromBinary(i) : (DateTime?)null;
            }
        }

        /// <summary>
        /// True only when a write time is known and the time since then exceeds the set delay, or
        /// failing that the delay cached from the file. For example, written at 10:00 with a
        /// one-hour delay, it turns true after 11:00. Any exception gives false.
        /// </summary>
        public bool RequireCheckTrialAgain {
            get {
                // SemaphoreSlim is not reentrant, so this property must not be read while another
                // member of this class holds the semaphore.
                _semaphoreSlim.Wait();

                try {
                    var after = Interlocked.Read(ref _checkTrialAgainAfter);
                    if(after == 0) return false;

                    var delay = LicenseServerDelay;
                    delay = delay ?? _cachedLicenseServerDelay;
                    if(delay == null) return false;

                    var elapsed = DateTime.UtcNow - DateTime.FromBinary(after);
                    return delay != null && elapsed > delay;
                }
                catch(Exception) { } finally {
                    _semaphoreSlim.Release();
                }
                return false;
            }
        }

        private readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);

        protected XorCrypto _xorCrypto;

        public SerializationBase(string ids) {
            this._ids = ids;
            this._xorCrypto = new XorCrypto();
            this._trialIds = string.Format("{0}-{1}", "7pZmHb8x", XorCrypto.Hex(ids));
        }

        public bool TryRead(out string data) {
            data = null;
            try {
                byte[] buffer;
                if(TryRead(out buffer)) {
                    // The payload is read first so that its header refreshes the write time, and
                    // once the delay has passed the stored data is treated as absent.
                    if(!RequireCheckTrialAgain) {
                        byte[] trialBuffer = _xorCrypto.Decrypt(buffer, GetUsedEncryptSalt());
                        data = System.Text.Encoding.UTF8.GetString(trialBuffer);

                        return true;
                    }
                }
            }
            catch(Exception) { }

            return false;
        }

        /// <summary>
        /// Every failure is swallowed, including null data, so callers cannot tell whether the
        /// write happened.
        /// </summary>
        public void TryWrite(string data) {
            try {
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(data);
                byte[] trialBuffer = _xorCrypto.Encrypt(buffer, GetUsedEncryptSalt());
                Write(trialBuffer);
            }
            catch(Exception) { }
        }

        public bool TryExists() {
            _semaphoreSlim.Wait();

            try {
                 using(IsolatedStorageFile isoFile = GetStorageFile()) {
                    return isoFile.FileExists(FileName);
                }
            }
            catch(Exception) { } finally {
                _semaphoreSlim.Release();
            }
            return false;
        }

        public void TryDelete() {
            _semaphoreSlim.Wait();

            try {
                using(IsolatedStorageFile isoFile = GetStorageFile()) {
                    isoFile.DeleteFile(FileName);
                }
            }
            catch(Exception) { } finally {
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Gives false when the file is missing or anything throws, unlike the protected Read,
        /// which lets exceptions through.
        /// </summary>
        protected bool TryRead(out byte[] data) {
            data = null;

            _semaphoreSlim.Wait();

            try {
                using(IsolatedStorageFile isoFile = GetStorageFile()) {
                    if(isoFile.FileExists(FileName))
                        data = Read(isoFile);
                }
            }
            catch(Exception) { } finally {
                _semaphoreSlim.Release();
            }
            return data != null;
        }

        protected byte[] Read() {
            _semaphoreSlim.Wait();

            try {
                using(IsolatedStorageFile isoFile = GetStorageFile()) {
                    return Read(isoFile);
                }
            }
            finally {
                _semaphoreSlim.Release();
            }
        }

        private byte[] Read(IsolatedStorageFile isoFile) {
            using(IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(FileName, FileMode.Open, FileAccess.Read, isoFile)) {
                using(BinaryReader reader = new BinaryReader(isoStream)) {
                    long after = reader.ReadInt64();
                    Interlocked.Exchange(ref _checkTrialAgainAfter, after);

                    long delay = reader.ReadInt64();
                    // A negative value means no delay was stored, and any cached delay stays as it
                    // was.
                    if(delay >= 0)
                        _cachedLicenseServerDelay = TimeSpan.FromTicks(delay);

                    int length = reader.ReadInt32();
                    return reader.ReadBytes(length);
                }
            }
        }


        protected void Write(byte[] data) {
            _semaphoreSlim.Wait();

            try {
                using(IsolatedStorageFile isoFile = GetStorageFile()) {
                    Write(isoFile, data);
                }
            }
            finally {
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// The layout is an Int64 write time, then Int64 delay ticks or -1, then an Int32 length,
        /// then the bytes, and Read must parse them in that order. FileMode.Create replaces the old
        /// file.
        /// </summary>
        private void Write(IsolatedStorageFile isoFile, byte[] data) {
            using(IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(FileName, FileMode.Create, FileAccess.Write, isoFile)) {
                DateTime utcNow = DateTime.UtcNow;
                using(BinaryWriter writer = new BinaryWriter(isoStream)) {
                    writer.Write(utcNow.ToBinary());

                    // A delay that was set explicitly wins over the cached one, so a cached delay
                    // carries over through rewrites until a new one is set.
                    if(LicenseServerDelay != null) {
                        writer.Write(LicenseServerDelay.Value.Ticks);
                    }
                    else if(_cachedLicenseServerDelay != null) {
                        writer.Write(_cachedLicenseServerDelay.Value.Ticks);
                    }
                    else {
                        writer.Write(-1L);
                    }

                    writer.Write(data.Length);

                    writer.Write(data);
                    // The write time is published only after the bytes are written, so a write
                    // that throws leaves the previous reference time in place.
                    Interlocked.Exchange(ref _checkTrialAgainAfter, utcNow.ToBinary());
                }
            }
        }

        protected virtual IsolatedStorageFile GetStorageFile() {
            try {
                return IsolatedStorageFile.GetUserStoreForAssembly();
            }
            catch(Exception) {
                return IsolatedStorageFile.GetMachineStoreForAssembly();
            }
        }

        /// <summary>
        /// Reading uses the same salt as writing only if CachedTicket is unchanged between the two
        /// calls.
        /// </summary>
        private byte[] GetUsedEncryptSalt() {
            var salt = this.CachedTicket;
            if(string.IsNullOrEmpty(salt)) {
                salt = this.FileName;
            }
            return XorCrypto.HexBytes(salt);
        }
    }
}
