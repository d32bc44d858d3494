/*
 * Stores one license string per uuid as a file in isolated storage. The constructor derives the
 * file path from the uuid. Save passes the license, the uuid field and an expiry time to
 * keyCipher.jbfvygig and writes the resulting bytes. TryLoad reads those bytes back and passes
 * them to keyCipher.jbgbtufg, which yields the license, the uuid and a time from which
 * remainingTime is computed. TryLoad, Save, Delete and ReadData hold syncLock while they work. I/O
 * exceptions inside ReadFile, WriteFile, Exists and Delete are caught, so a missing or unreadable
 * file shows up as a null result or a silent no-op.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading;

namespace Torsavex.Licensing
{
    internal class KeyStore
    {
        private readonly string keyId;
        private readonly string filePath;
        /// <summary>
        /// Serialises access to the file and to the uuid field; each locking method releases it in
        /// a finally block.
        /// </summary>
        private readonly SemaphoreSlim syncLock = new SemaphoreSlim(kqbemorz.uivysowx(1), kqbemorz.uivysowx(1));
        protected kqbemofw keyCipher;
        private long reservedValue;
        /// <summary>
        /// Set only by TryLoad: the decoded time minus DateTime.UtcNow, which is negative if that
        /// time has already passed.
        /// </summary>
        private TimeSpan? remainingTime;
        private string uuid;
        /// <summary>
        /// When null, Save falls back to kqbemoez.yzrtzoqd as the lifetime.
        /// </summary>
        private TimeSpan? timeToLive;
        public string FilePath => this.filePath;
        public string Uuid
        {
            get
            {
                return this.uuid;
            }
            set
            {
                this.uuid = value;
            }
        }

        public TimeSpan? TimeToLive
        {
            get
            {
                return this.timeToLive;
            }
            set
            {
                this.timeToLive = value;
            }
        }

        public int MaxLength
        {
            get
            {
                return maxLength;
            }
        }

        public int TimeToLiveLength
        {
            get
            {
                return timeToLiveLength;
            }
        }

        private int maxLength = kqbemorz.uivysowx(13);

        private int timeToLiveLength = kqbemorz.uivysowx(76);

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyStore" /> class.
        /// </summary>
        public KeyStore(string uuid)
        {
            // Only keyId receives the argument; the uuid field stays null until the Uuid setter or
            // a successful TryLoad fills it, and Save passes that field to the cipher.
            this.keyId = uuid;
            this.keyCipher = new kqbemofw();
            // The path depends on the uuid only through kqbemogm.gylxxozd, formatted into the
            // template string.
            this.filePath = string.Format(kqbemory.uivysowt(5058), (object)kqbemogm.gylxxozd(uuid));
        }

        public bool TryLoad(out string license)
        {
            license = null;
            try
            {
                // Acquire lock
                this.syncLock.Wait();
                byte[] data;
                if (this.TryReadData(out data))
                {
                    // The decoded uuid is written straight into the field, replacing any value set
                    // earlier through Uuid.
                    license = this.keyCipher.jbgbtufg(data, out var time, out this.uuid);
                    this.remainingTime = time - DateTime.UtcNow;
                }
                return license != null;
            }
            finally
            {
                // Release lock
                this.syncLock.Release();
            }
        }

        public void Save(string license)
        {
            try
            {
                // Acquire lock
                this.syncLock.Wait();
                // Expiry is the current UTC time plus timeToLive, or plus the fallback span when
                // no lifetime was set.
                byte[] obj = this.keyCipher.jbfvygig(license, this.uuid, DateTime.UtcNow.Add(this.timeToLive ?? kqbemoez.yzrtzoqd));
                this.WriteData(obj);
            }
            finally
            {
                // Release lock
                this.syncLock.Release();
            }
        }

        public bool Exists()
        {
            try
            {
                // Takes no lock and reports false on any exception.
                return IsolatedStorageFile.GetUserStoreForAssembly().FileExists(this.filePath);
            }
            catch
            {
                return false;
            }
        }

        public void Delete()
        {
            try
            {
                // Acquire lock
                this.syncLock.Wait();
                IsolatedStorageFile.GetUserStoreForAssembly().DeleteFile(this.filePath);
            }
            catch
            {
                // Ignored
            }
            finally
            {
                // Release lock
                this.syncLock.Release();
                // Runs after the lock is released and even when deletion failed, so the instance
                // always ends up with a new cipher.
                this.keyCipher = new kqbemofw();
            }
        }

        protected bool TryReadData(out byte[] data)
        {
            // Takes no lock itself; TryLoad calls it while already holding syncLock, and ReadData
            // is the locking wrapper.
            data = this.ReadFile(this.GetStore());
            return data != null;
        }

        protected byte[] ReadData()
        {
            try
            {
                // Acquire lock
                this.syncLock.Wait();
                if (TryReadData(out var data))
                {
                    return data;
                }
                return null;
            }
            finally
            {
                // Release lock
                this.syncLock.Release();
            }
        }

        private byte[] ReadFile(IsolatedStorageFile isof)
        {
            try
            {
                if (!isof.FileExists(this.filePath))
                {
                    return null;
                }
                using var fs = isof.OpenFile(this.filePath, FileMode.Open, FileAccess.Read);
                byte[] data = new byte[fs.Length];
                int offset = 0;
                // Stream.Read may return fewer bytes than requested, so it loops; a zero-byte read
                // stops early and leaves the rest of the array zeroed.
                while (offset < data.Length)
                {
                    int read = fs.Read(data, offset, data.Length - offset);
                    if (read == 0)
                    {
                        break;
                    }
                    offset += read;
                }
                return data;
            }
            catch
            {
                return null;
            }
        }

        protected void WriteData(byte[] data)
        {
            this.WriteFile(this.GetStore(), data);
        }

        private void WriteFile(IsolatedStorageFile isof, byte[] data)
        {
            try
            {
                if (!isof.FileExists(this.filePath))
                {
                    using var fs = isof.CreateFile(this.filePath);
                    fs.Write(data, 0, data.Length);
                }
                else
                {
                    using var fs = isof.OpenFile(this.filePath, FileMode.Open, FileAccess.Write);
                    // Truncates first, so a shorter payload leaves none of the previous file's
                    // trailing bytes behind.
                    fs.SetLength(0);
                    fs.Write(data, 0, data.Length);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Virtual so that a subclass can supply another store; if the user store throws, the
        /// machine store is used.
        /// </summary>
        protected virtual IsolatedStorageFile GetStore()
        {
            try
            {
                return IsolatedStorageFile.GetUserStoreForAssembly();
            }
            catch (Exception)
            {
                return IsolatedStorageFile.GetMachineStoreForAssembly();
            }
        }

        private byte[] GetKey()
        {
            return null;
        }
    }
}
