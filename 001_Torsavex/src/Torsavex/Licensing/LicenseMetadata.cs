/*
 * Keeps a small per-assembly file in isolated storage that holds a date as text, and uses it to
 * decide whether a time-to-live has run out. The date is read from the file under a lock shared by
 * all instances and cached once it parses. Write replaces the whole file under the same lock but
 * does not refresh that cached date. Storage errors are swallowed, so a missing or unreadable file
 * shows up as a null date and IsExpired returns false.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;

namespace Torsavex.Licensing
{
    internal class LicenseMetadata
    {
        #region Fields

        /// <summary>
        /// Static, so one lock orders reads and writes across every instance.
        /// </summary>
        private static object locker = new object();
        private string _filename;
        private DateTime? _lastModifiedDate;
        private TimeSpan? _lifetime;
        private TimeSpan? _timeToLive;

        #endregion

        #region Properties

        public string FileName
        {
            get { return this._filename; }
        }

        public TimeSpan? TimeToLive
        {
            get { return this._timeToLive; }
            set { this._timeToLive = value; }
        }

        /// <summary>
        /// The file is read only while the cached value is null; an empty or unreadable file leaves
        /// it null, so the next access tries again. DateTime.Parse uses the current culture and
        /// throws on text it cannot parse.
        /// </summary>
        public DateTime? LastModifiedDate
        {
            get
            {
                lock (locker)
                {
                    if (this._lastModifiedDate is null)
                    {
                        var bytes = this.Read();

                        if (bytes != null && bytes.Length > 0)
                        {
                            this._lastModifiedDate = DateTime.Parse(Encoding.UTF8.GetString(bytes));
                        }
                    }

                    return this._lastModifiedDate;
                }
            }
        }

        /// <summary>
        /// Expired only when both a TTL and a date are known and now is past date plus TTL. For
        /// example, date 10:00, TTL 30 minutes and now 10:31 give true.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                var lastModifiedDate = this.LastModifiedDate;

                if (this.TimeToLive is null || lastModifiedDate is null)
                {
                    return false;
                }
                else
                {
                    return DateTime.Now > lastModifiedDate.Value.Add(this.TimeToLive.Value);
                }
            }
        }

        #endregion

        #region Methods

        public bool Exists()
        {
            using (var file = this.GetIsolatedStorageFile())
            {
                return file.FileExists(this._filename);
            }
        }

        /// <summary>
        /// Any exception from storage is discarded, so callers get no signal when deletion fails.
        /// </summary>
        public void Delete()
        {
            try
            {
                using (var file = this.GetIsolatedStorageFile())
                {
                    // Make sure the file exits first.
                    if (file.FileExists(this._filename))
                    {
                        file.DeleteFile(this._filename);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected byte[] Read()
        {
            using (var file = this.GetIsolatedStorageFile())
            {
                return ReadFile(file);
            }
        }

        /// <summary>
        /// OpenOrCreate creates a missing file empty and returns a zero-length array; null comes
        /// back only when an exception occurs.
        /// </summary>
        private byte[] ReadFile(IsolatedStorageFile file)
        {
            try
            {
                using (var stream = new IsolatedStorageFileStream(this._filename, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None, file))
                using (var reader = new BinaryReader(stream))
                {
                    // Clears the new reader's disposed flag only.
                    reader.Reset();

                    // Reads the whole file in one call, sized from the stream length.
                    return reader.ReadBytes((int)stream.Length);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// FileMode.Create truncates any existing file, so afterwards it holds exactly value. A
        /// null value throws inside the try and is ignored.
        /// </summary>
        protected void Write(byte[] value)
        {
            lock (locker)
            {
                try
                {
                    using (var file = this.GetIsolatedStorageFile())
                    using (var stream = new IsolatedStorageFileStream(this._filename, FileMode.Create, FileAccess.Write, FileShare.None, file))
                    {
                        stream.Write(value, 0, value.Length);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Uses the per-user store and falls back to the machine-wide store if that throws; it is
        /// virtual so a subclass can choose another store.
        /// </summary>
        protected virtual IsolatedStorageFile GetIsolatedStorageFile()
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

        #endregion
    }
}
