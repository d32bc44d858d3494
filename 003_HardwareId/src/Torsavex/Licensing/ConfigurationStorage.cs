/*
 * Stores one binary record per name, under an entry key derived from that name, in the storage
 * object returned by OpenStorage. Each record holds a write timestamp, an optional time-to-live in
 * ticks and a length-prefixed byte block. Text values pass through the cipher with a key derived
 * from Password, or from Key when Password is empty. Every storage access holds the single
 * semaphore, and reads and writes retry on IOException up to RetryCount times. Each read or write
 * refreshes lastWrite, and each read can refresh storedExpiration, so Timestamp and IsExpired
 * describe the record this instance last read or wrote.
 */
using System;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using System.Management;
using System.IO;
using Newtonsoft.Json;

#pragma warning disable 1591
#pragma warning disable 3021
#pragma warning disable 3009

namespace Torsavex.Licensing
{
    class ConfigurationStorage
    {
        /// <summary>
        /// Holds the constructor's name unchanged. The storage entry is addressed by key, not by
        /// this name.
        /// </summary>
        readonly string source;
        readonly string key;
        protected cjfovxoh cipher;
        /// <summary>
        /// A count of one makes this a non-reentrant lock. A method that already holds it must not
        /// read IsExpired, because IsExpired waits on it too.
        /// </summary>
        readonly System.Threading.SemaphoreSlim sync = new System.Threading.SemaphoreSlim(1, 1);
        /// <summary>
        /// Holds DateTime.ToBinary of the last record read or written, with 0 meaning none yet.
        /// Interlocked access lets Timestamp read it without the semaphore.
        /// </summary>
        long lastWrite;
        int retryCount = 5;
        int retryDelay = 100;
        /// <summary>
        /// storedExpiration is the time-to-live read from the record. expiration is set by the
        /// caller and takes precedence over it, both in IsExpired and when writing.
        /// </summary>
        TimeSpan? storedExpiration, expiration;
        string password;

        public string Key { get { return key; } }
        public string Password { get { return password; } set { password = value; } }
        public TimeSpan? Expiration { get { return expiration; } set { expiration = value; } }
        public int RetryCount { get { return retryCount; } }
        public int RetryDelay { get { return retryDelay; } }

        public DateTime? Timestamp
        {
            get
            {
                var timestamp = System.Threading.Interlocked.Read(ref lastWrite);

                return timestamp != 0 ? DateTime.FromBinary(timestamp) : null as DateTime?;
            }
        }

        public bool IsExpired
        {
            get
            {
                sync.Wait();

                try
                {
                    var timestamp = System.Threading.Interlocked.Read(ref lastWrite);

                    if (timestamp == 0)
                        return false;

                    // For example, if the record carries 1 day, Expiration is set to 1 hour and
                    // the record was written 2 hours ago, the result is expired.
                    var ttl = Expiration ?? storedExpiration;

                    if (ttl == null)
                        return false;

                    // WriteEntry stores a UtcNow value, and FromBinary restores its UTC kind, so
                    // this subtraction compares UTC with UTC.
                    var age = DateTime.UtcNow - DateTime.FromBinary(timestamp);

                    return ttl != null && age > ttl;
                }
                catch (Exception) { }
                finally { sync.Release(); }

                return false;
            }
        }

        public ConfigurationStorage(string name)
        {
            source = name;
            key = string.Format(cjfovxsb.gtvsgygr("GGLZAWWF", 59632), cjfovxov.agtmnqxo(name));
            cipher = new cjfovxoh();
        }

        public bool TryLoad(out string value)
        {
            value = null;

            try
            {
                byte[] data;
                // TryReadData has to run first: it refreshes lastWrite and storedExpiration, which
                // IsExpired reads, and it releases the semaphore before IsExpired takes it.
                if (TryReadData(out data) && !IsExpired)
                {
                    // The byte block is passed to cipher.rcuhnxaj with the derived key, and the
                    // result is read as UTF-8.
                    var decrypted = cipher.rcuhnxaj(data, GetEncryptionKey());
                    value = System.Text.Encoding.UTF8.GetString(decrypted);
                    return true;
                }
            }
            catch (Exception) { }
            // Reached when the entry is missing or expired, or when any step throws.
            return false;
        }

        public void Save(string value)
        {
            try
            {
                byte[] plain = System.Text.Encoding.UTF8.GetBytes(value),
                    encrypted = cipher.rcuhnxai(plain, GetEncryptionKey());

                // Failures from encoding, the cipher or exhausted retries are swallowed, so the
                // caller gets no sign that nothing was written.
                WriteData(encrypted);
            }
            catch (Exception) { }
        }

        public bool Exists()
        {
            sync.Wait();
            try
            {
                // Unlike the read and write paths, this check makes one attempt with no retry.
                using (var storage = OpenStorage())
                    return storage.xdsdpxyt(Key);
            }
            catch (Exception) { }
            finally { sync.Release(); };

            return false;
        }

        public void Delete()
        {
            sync.Wait();

            try
            {
                using (var storage = OpenStorage())
                    storage.xdsdpxyu(Key);
            }
            catch (Exception) { }
            finally { sync.Release(); };
        }

        protected bool TryReadData(out byte[] data)
        {
            data = null;

            // Guarantees at least one attempt even when RetryCount is 0 or negative.
            var attempts = Math.Max(RetryCount, 1);

            for (int i = 0; i < attempts; i++)
            {
                sync.Wait();

                try
                {
                    using (var storage = OpenStorage())
                    {
                        // A missing entry is not an error: the loop ends with data still null, and
                        // the method returns false.
                        if (storage.xdsdpxyt(Key))
                            data = ReadEntry(storage);
                    }

                    break;
                }
                catch (IOException) { if (i < attempts - 1 && RetryDelay > 0) System.Threading.Thread.Sleep(RetryDelay); }
                catch (Exception) { break; }
                finally { sync.Release(); }
            }

            return data != null;
        }

        /// <summary>
        /// Unlike TryReadData, this does not check whether the entry exists. Non-IO exceptions
        /// propagate to the caller.
        /// </summary>
        protected byte[] ReadData()
        {
            var attempts = Math.Max(RetryCount, 1);

            for (int i = 0; i < attempts; i++)
            {
                sync.Wait();

                try
                {
                    using (var storage = OpenStorage())
                        return ReadEntry(storage);
                }
                catch (IOException) { if (i < attempts - 1 && RetryDelay > 0) System.Threading.Thread.Sleep(RetryDelay); }
                finally { sync.Release(); }
            }

            // Raised only after every attempt has failed with an IOException. The message is
            // formatted with the attempt count.
            throw new IOException(string.Format(cjfovxsb.gtvsgygr("TJKJHOFH", 61809), attempts));
        }

        byte[] ReadEntry(cjfovxrv storage)
        {
            using (var stream = storage.xdsdpxyv(Key, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var reader = new BinaryReader(stream))
            {
                var timestamp = reader.ReadInt64();

                // Records the stored write time before the rest of the header is read.
                System.Threading.Interlocked.Exchange(ref lastWrite, timestamp);

                var ttlTicks = reader.ReadInt64();

                // A negative value means the record carries no time-to-live. In that case
                // storedExpiration keeps whatever it held before.
                if (ttlTicks >= 0)
                    storedExpiration = TimeSpan.FromTicks(ttlTicks);

                var length = reader.ReadInt32();

                // BinaryReader.ReadBytes returns fewer bytes than asked if the stream ends early.
                return reader.ReadBytes(length);
            }
        }

        protected void WriteData(byte[] data)
        {
            // If every attempt fails with IOException, the method returns without throwing.
            var attempts = Math.Max(RetryCount, 1);

            for (int i = 0; i < attempts; i++)
            {
                sync.Wait();

                try
                {
                    using (var storage = OpenStorage())
                        WriteEntry(storage, data);

                    return;
                }
                catch (IOException) { if (i < attempts - 1 && RetryDelay > 0) System.Threading.Thread.Sleep(RetryDelay); }
                finally { sync.Release(); }
            }
        }

        void WriteEntry(cjfovxrv storage, byte[] data)
        {
            using (var stream = storage.xdsdpxyv(Key, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                var now = DateTime.UtcNow;

                using (var writer = new BinaryWriter(stream))
                {
                    writer.Write(now.ToBinary());

                    // A record that is read and then saved again keeps its stored time-to-live
                    // when the caller set none. The value -1 marks none.
                    if (Expiration != null)
                        writer.Write(Expiration.Value.Ticks);
                    else if (storedExpiration != null)
                        writer.Write(storedExpiration.Value.Ticks);
                    else
                        writer.Write(-1L);

                    writer.Write(data.Length);

                    // lastWrite is updated before the byte block is written. If that final write
                    // throws, lastWrite already holds the new time.
                    System.Threading.Interlocked.Exchange(ref lastWrite, now.ToBinary());

                    writer.Write(data);
                }
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply a different storage object. Callers dispose it after
        /// each operation.
        /// </summary>
        protected virtual cjfovxrv OpenStorage()
        {
            return cjfovxrw.pnijeoio();
        }

        byte[] GetEncryptionKey()
        {
            var secret = Password;

            if (string.IsNullOrEmpty(secret))
                secret = Key;

            return cjfovxov.agtmnqye(secret);
        }
    }
}
