/*
 * Keeps a per-name trial record in an isolated storage file: first run time, last run time and run
 * count, DES-encrypted with a key derived from the storage name. The constructor formats the
 * storage name from ktxxmqur.yeepwudt(name) and then calls Update. Update holds a named system
 * mutex of that same name around Synchronize, so processes using one name take turns. Synchronize
 * loads any existing file and stops if it could not be decoded; otherwise it updates the record
 * through Touch and rewrites the file. The run count rises at most once per process, because the
 * flag guarding it is static.
 */
namespace Torsavex.Licensing
{
    using System;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;

    internal sealed class TrialUsageStore
    {
        /// <summary>
        /// Until Load replaces it, this holds a new record stamped with the current time.
        /// </summary>
        private TrialState state;
        private string storageName;
        /// <summary>
        /// Never cleared. Once set, later Update calls on this instance also skip saving whenever
        /// the file exists.
        /// </summary>
        private bool isCorrupted;
        /// <summary>
        /// Set by Touch when the stored times are out of order or in the future; never cleared.
        /// </summary>
        private bool isClockTampered;
        /// <summary>
        /// Static, so it is shared by every instance and every name within a process.
        /// </summary>
        private static bool countedThisProcess;

        public TrialUsageStore(string name)
        {
            if (name != null)
            {
                this.state = new TrialState();
                this.storageName = string.Format(ktxxmrfd.yrebargx("", 63065), ktxxmqur.yeepwudt(name));
                this.Update();
                return;
            }
            throw new ArgumentNullException(ktxxmrfd.yrebargx("", 58106));
        }

        public bool IsCorrupted => this.isCorrupted;

        public DateTime FirstRunUtc => this.state.FirstRunUtc;

        public DateTime LastRunUtc => this.state.LastRunUtc;

        public int RunCount => this.state.RunCount;

        /// <summary>
        /// Writes two DateTime.ToBinary longs and the run count, 20 bytes before encryption.
        /// FileMode.Create truncates any earlier file. Disposing the CryptoStream writes the final
        /// padded block.
        /// </summary>
        private void Write(string name, IsolatedStorageFile store)
        {
            DESCryptoServiceProvider cipher = CreateCipher(name);
            using (IsolatedStorageFileStream file = new IsolatedStorageFileStream(name, FileMode.Create, FileAccess.ReadWrite, store))
            {
                using (CryptoStream crypto = new CryptoStream(file, cipher.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    BinaryWriter writer = new BinaryWriter(crypto);
                    writer.Write(state.FirstRunUtc.ToBinary());
                    writer.Write(state.LastRunUtc.ToBinary());
                    writer.Write(state.RunCount);
                }
            }
        }

        public void Update()
        {
            // Shares its name with the storage file, so every process using the same name waits on
            // one mutex, with no timeout.
            using (Mutex mutex = new Mutex(false, storageName))
            {
                mutex.WaitOne();
                try
                {
                    Synchronize();
                }
                finally
                {
                    // Released in finally, so an exception from Synchronize does not leave the
                    // mutex held.
                    mutex.ReleaseMutex();
                }
            }
        }

        private void Synchronize()
        {
            using (IsolatedStorageFile store = this.GetStore())
            {
                if (store.FileExists(storageName))
                {
                    Load(store);
                    if (IsCorrupted)
                    {
                        return;
                    }
                }
                TouchAndSave(store);
            }
        }

        private IsolatedStorageFile GetStore()
        {
            try
            {
                // Falls back to the machine store if the user store cannot be obtained for any
                // reason.
                return IsolatedStorageFile.GetUserStoreForAssembly();
            }
            catch (Exception)
            {
                return IsolatedStorageFile.GetMachineStoreForAssembly();
            }
        }

        private void Load(IsolatedStorageFile store)
        {
            // IOException, including EndOfStreamException from a short file, propagates out of
            // Update. Any other failure, such as a CryptographicException from bad padding, marks
            // the record corrupted and keeps the previous state.
            try
            {
                state = Read(storageName, store);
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

        private void TouchAndSave(IsolatedStorageFile store)
        {
            Touch();
            Write(storageName, store);
        }

        /// <summary>
        /// Raises RunCount once per process. It then sets LastRunUtc to now only if FirstRunUtc is
        /// not after LastRunUtc and neither lies in the future. Otherwise it sets the tamper flag
        /// and keeps the loaded LastRunUtc; for example, a stored last run dated tomorrow sets the
        /// flag.
        /// </summary>
        private void Touch()
        {
            if ((!countedThisProcess ? 1 : 0) != 0)
            {
                // TrialState is a class, so current refers to the same record that gets saved.
                TrialState current = state;
                current.RunCount += 1;
                countedThisProcess = true;
            }
            if ((state.FirstRunUtc.Ticks <= state.LastRunUtc.Ticks ? 0 : 1) == 0)
            {
                DateTime now = DateTime.UtcNow;
                if (state.FirstRunUtc > now || state.LastRunUtc > now)
                {
                    this.isClockTampered = true;
                    return;
                }
                this.state.LastRunUtc = now;
                return;
            }
            this.isClockTampered = true;
        }

        /// <summary>
        /// Pads with zeros or truncates the name's ASCII bytes to DES's smallest key size of 8
        /// bytes and sets them as the IV. The key is then built in place as 2*b - 5*key[0] modulo
        /// 256. key[0] changes on the first pass, so later bytes use its new value. Example: name
        /// "A" gives bytes 65,0,…, so key[0] = -195 mod 256 = 61, and each zero byte becomes -305
        /// mod 256 = 207.
        /// </summary>
        private static DESCryptoServiceProvider CreateCipher(string name)
        {
            byte[] key = Encoding.ASCII.GetBytes(name);
            int index = 0;
            DESCryptoServiceProvider cipher = new DESCryptoServiceProvider();
            int keyLength = cipher.LegalKeySizes[0].MinSize / 8;
            Array.Resize<byte>(ref key, keyLength);
            cipher.IV = key;
            while ((index >= key.Length ? 0 : 1) == 0)
            {
                key[index] = (byte)(2 * key[index] - 5 * key[0]);
                index++;
            }
            cipher.Key = key;
            return cipher;
        }

        /// <summary>
        /// Reads fields in the same order Write stores them, and must use the same name to derive a
        /// matching key and IV.
        /// </summary>
        private static TrialState Read(string name, IsolatedStorageFile store)
        {
            TrialState result = new TrialState();
            DESCryptoServiceProvider cipher = CreateCipher(name);
            using (IsolatedStorageFileStream file = new IsolatedStorageFileStream(name, FileMode.Open, FileAccess.Read, store))
            {
                using (CryptoStream crypto = new CryptoStream(file, cipher.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    BinaryReader reader = new BinaryReader(crypto);
                    result.FirstRunUtc = DateTime.FromBinary(reader.ReadInt64());
                    result.LastRunUtc = DateTime.FromBinary(reader.ReadInt64());
                    result.RunCount = reader.ReadInt32();
                }
            }
            return result;
        }

        /// <summary>
        /// New records start with both times at the same UtcNow and a run count of zero.
        /// </summary>
        private sealed class TrialState
        {
            public DateTime FirstRunUtc;
            public DateTime LastRunUtc;
            public int RunCount;

            public TrialState()
            {
                this.FirstRunUtc = DateTime.UtcNow;
                this.LastRunUtc = this.FirstRunUtc;
            }
        }
    }
}
