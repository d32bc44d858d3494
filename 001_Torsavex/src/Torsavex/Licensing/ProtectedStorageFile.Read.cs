using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Represents a licensing's storage 'file'.
    /// </summary>
    internal partial class StorageFile
    {
        // Member data
        private readonly string _Name;
        private readonly string _DataFileName;
        protected DataProtector _Protector;
        private long _Timestamp;
        private TimeSpan? _DefaultTimeToLive;
        private string _Tag;
        private TimeSpan? _TimeToLive;
        /// <summary>
        /// A semaphore with a count of 1, so at most one holder at a time.
        /// </summary>
        private readonly SemaphoreSlim _Lock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Gets or sets the tag associated with the file.
        /// </summary>
        public string Tag
        {
            get => _Tag;
            set => _Tag = value;
        }

        /// <summary>
        /// Gets or sets how long the file's contents stay valid.
        /// </summary>
        public TimeSpan? TimeToLive
        {
            get => _TimeToLive;
            set => _TimeToLive = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageFile"/> class.
        /// </summary>
        /// <param name="name">The logical name of the file.</param>
        public StorageFile(string name)
        {
            _Name = name;
            _Protector = new DataProtector();
            // The store file is named by a hash of the logical name, so the name itself never
            // shows up on disk. Equal names map to the same file.
            _DataFileName = string.Format("{0}", HashHelper.ComputeHash(name));
        }

        /// <summary>
        /// Acquires the file's contents as raw byte data.
        /// </summary>
        /// <param name="data">Output parameter receives the file's contents, or null if it couldn't be read.</param>
        /// <returns>True if the operation succeeded.</returns>
        protected bool ReadBytes(out byte[] data)
        {
            // data stays null on any failure. Every exception, including a missing file or a
            // decryption error, is turned into a false result.
            data = null;

            try
            {
                data = ReadBytes();
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Acquires the file's contents as raw byte data.
        /// </summary>
        /// <returns>Returns the file's contents.</returns>
        protected byte[] ReadBytes()
        {
            // Disposing the store happens after the read has finished, because the stream is
            // closed first by the inner using block.
            using (IsolatedStorageFile storage = GetStore())
            {
                return InternalReadBytes(storage);
            }
        }

        // Reads the file's contents (no validation is performed).
        private byte[] InternalReadBytes(IsolatedStorageFile storage)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BufferedBinaryReader bbr = new BufferedBinaryReader(new IsolatedStorageFileStream(_DataFileName, FileMode.Open, FileAccess.Read, storage)))
            {
                bbr.BaseStream.CopyTo(ms);
                // The whole raw file is buffered in memory before it is decrypted.
                return DecryptBuffer(ms.ToArray());
            }
        }

        /// <summary>
        /// Opens the user's isolated store, or the machine's store if the user's is unavailable.
        /// </summary>
        /// <returns>Returns the isolated store to use.</returns>
        protected virtual IsolatedStorageFile GetStore()
        {
            try
            {
                // If the user store throws, the machine store is used. If that also throws, the
                // exception reaches the caller.
                return IsolatedStorageFile.GetUserStoreForAssembly();
            }
            catch (Exception)
            {
                return IsolatedStorageFile.GetMachineStoreForAssembly();
            }
        }
    }
}
