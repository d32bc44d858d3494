/*
 * Keeps a record of first use, last use and run count in isolated storage. It uses the user store,
 * or the machine store when the user store is unavailable. The record is encrypted and lives in a
 * file whose name is derived from the given name. Each Refresh holds a named system mutex while it
 * loads any existing file, resets the record when loading failed, updates the counters and writes
 * the record back. Reading tries an AES format first and falls back to a DES-based format.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Crypto = System.Security.Cryptography;

namespace HardwareId
{
    internal sealed class UsageTracker
    {
        private sealed class UsageData
        {
            public DateTime FirstUseUtc;

            public DateTime LastUseUtc;

            public int RunCount;

            /// <summary>
            /// A new record starts with both times set to the same current UTC instant and a run
            /// count of zero.
            /// </summary>
            public UsageData()
            {
                FirstUseUtc = (LastUseUtc = DateTime.UtcNow);
            }
        }

        private UsageData usage;

        private string storeName;

        private bool isCorrupted;

        private bool clockTampered;

        /// <summary>
        /// The field is static, so every instance in the process shares it, and only the first Save
        /// in a process increments RunCount.
        /// </summary>
        private static bool countedThisSession;

        public bool IsCorrupted => isCorrupted;

        public DateTime FirstUse => usage.FirstUseUtc;

        public DateTime LastUse => usage.LastUseUtc;

        public int RunCount => usage.RunCount;

        public UsageTracker(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("");
            }

            usage = new UsageData();
            // The same derived string serves as the system mutex name, the isolated storage file
            // name and the input from which the cipher key is derived.
            storeName = $"{xcjfowhb.ujfhqgsd(name)}";
            Refresh();
        }

        public void Refresh()
        {
            // A named Mutex serializes Refresh across all processes that use the same store name.
            // WaitOne without a timeout blocks until the mutex is free.
            using (Mutex mutex = new Mutex(initiallyOwned: false, storeName))
            {
                mutex.WaitOne();
                try
                {
                    RefreshLocked();
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        private void RefreshLocked()
        {
            using IsolatedStorageFile file = OpenStore();
            // When no file exists, the fresh record is saved, so first and last use both become
            // the current time.
            if (file.FileExists(storeName))
            {
                Load(file);
                // An unreadable file is replaced by a fresh record. A failed delete is ignored
                // because Save overwrites the file with FileMode.Create anyway.
                if (IsCorrupted)
                {
                    isCorrupted = false;
                    usage = new UsageData();
                    try
                    {
                        file.DeleteFile(storeName);
                    }
                    catch
                    {
                    }
                }
            }

            Save(file);
        }

        private IsolatedStorageFile OpenStore()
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

        /// <summary>
        /// IOExceptions propagate out of Refresh. Any other failure from Read, including a failed
        /// DES fallback, only sets the corrupted flag.
        /// </summary>
        private void Load(IsolatedStorageFile store)
        {
            try
            {
                usage = Read(storeName, store);
            }
            catch (IOException)
            {
                throw;
            }
            catch (Exception)
            {
                isCorrupted = true;
            }
        }

        private void Save(IsolatedStorageFile store)
        {
            UpdateUsage();
            Write(storeName, store);
        }

        /// <summary>
        /// The run count is incremented before the time checks. For example, if the stored
        /// LastUseUtc is two hours ahead of the current UTC time, the count still rises and is
        /// saved, but the flag is set and LastUseUtc stays unchanged.
        /// </summary>
        private void UpdateUsage()
        {
            if (!countedThisSession)
            {
                usage.RunCount++;
                countedThisSession = true;
            }

            // A first use later than the last use also sets the flag and skips the timestamp
            // update.
            if (usage.FirstUseUtc.Ticks > usage.LastUseUtc.Ticks)
            {
                clockTampered = true;
                return;
            }

            DateTime now = DateTime.UtcNow;
            if (usage.FirstUseUtc > now || usage.LastUseUtc > now)
            {
                clockTampered = true;
                return;
            }

            usage.LastUseUtc = now;
        }

        /// <summary>
        /// The plaintext is 20 bytes: two DateTime.ToBinary longs and an int. With the default CBC
        /// mode and PKCS7 padding of Aes.Create, this encrypts to 32 bytes.
        /// </summary>
        private void Write(string name, IsolatedStorageFile store)
        {
            Aes aes = CreateAes(name);
            using IsolatedStorageFileStream stream = new IsolatedStorageFileStream(name, FileMode.Create, FileAccess.ReadWrite, store);
            using CryptoStream output = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write);
            BinaryWriter binaryWriter = new BinaryWriter(output);
            binaryWriter.Write(usage.FirstUseUtc.ToBinary());
            binaryWriter.Write(usage.LastUseUtc.ToBinary());
            binaryWriter.Write(usage.RunCount);
        }

        /// <summary>
        /// Accepts both times only between the start of 2000 and the start of 2200 UTC, together
        /// with a non-negative count. Only the AES path applies this check.
        /// </summary>
        private static bool IsValid(UsageData data)
        {
            DateTime minDate = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime maxDate = new DateTime(2200, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            if (data.FirstUseUtc < minDate || data.FirstUseUtc > maxDate)
            {
                return false;
            }

            if (data.LastUseUtc < minDate || data.LastUseUtc > maxDate)
            {
                return false;
            }

            return data.RunCount >= 0;
        }

        /// <summary>
        /// Hashes the ASCII bytes of the name with SHA-256, using the first 16 bytes as an AES-128
        /// key and the last 16 as the IV. The same name therefore always yields the same key for
        /// Write and Read. Non-ASCII characters encode as '?'.
        /// </summary>
        private static Aes CreateAes(string name)
        {
            Aes aes = System.Security.Cryptography.Aes.Create();
            byte[] bytes = Encoding.ASCII.GetBytes(name);
            byte[] hash = System.Security.Cryptography.SHA256.Create().ComputeHash(bytes);
            byte[] key = new byte[16];
            byte[] iv = new byte[16];
            Array.Copy(hash, 0, key, 0, 16);
            Array.Copy(hash, 16, iv, 0, 16);
            aes.Key = key;
            aes.IV = iv;
            return aes;
        }

        private static DES CreateLegacyDes(string name)
        {
            DES des = Crypto.DES.Create();
            byte[] bytes = Encoding.ASCII.GetBytes(name);
            // The name bytes are truncated or zero-padded to the smallest legal DES key size,
            // which is 8 bytes, and are set as the IV.
            int keySize = des.LegalKeySizes[0].MinSize / 8;
            Array.Resize(ref bytes, keySize);
            des.IV = bytes;
            // bytes[0] is rewritten on the first pass, and later bytes use the new value. For
            // example, "AB" gives {65,66,0,...}, then 61 for the first byte, then 132 - 305 = 83
            // for the second, and 0 - 305 wrapping to 207 for each remaining byte.
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(2 * bytes[i] - 5 * bytes[0]);
            }

            des.Key = bytes;
            return des;
        }

        /// <summary>
        /// If the AES read succeeds and passes IsValid, its result is returned. Any exception or
        /// invalid data falls through to reading the same file with DES. The DES result is returned
        /// without validation, and exceptions from that attempt reach Load.
        /// </summary>
        private static UsageData Read(string name, IsolatedStorageFile store)
        {
            UsageData data = new UsageData();
            try
            {
                Aes aes = CreateAes(name);
                using IsolatedStorageFileStream stream = new IsolatedStorageFileStream(name, FileMode.Open, FileAccess.Read, store);
                using CryptoStream input = new CryptoStream(stream, aes.CreateDecryptor(), CryptoStreamMode.Read);
                BinaryReader binaryReader = new BinaryReader(input);
                data.FirstUseUtc = DateTime.FromBinary(binaryReader.ReadInt64());
                data.LastUseUtc = DateTime.FromBinary(binaryReader.ReadInt64());
                data.RunCount = binaryReader.ReadInt32();
                if (IsValid(data))
                {
                    return data;
                }

                data = new UsageData();
            }
            catch
            {
            }

            DES des = CreateLegacyDes(name);
            using IsolatedStorageFileStream stream2 = new IsolatedStorageFileStream(name, FileMode.Open, FileAccess.Read, store);
            using CryptoStream input2 = new CryptoStream(stream2, des.CreateDecryptor(), CryptoStreamMode.Read);
            BinaryReader binaryReader2 = new BinaryReader(input2);
            data.FirstUseUtc = DateTime.FromBinary(binaryReader2.ReadInt64());
            data.LastUseUtc = DateTime.FromBinary(binaryReader2.ReadInt64());
            data.RunCount = binaryReader2.ReadInt32();
            return data;
        }
    }
}
