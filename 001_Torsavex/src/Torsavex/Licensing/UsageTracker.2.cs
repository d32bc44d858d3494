/*
 * Tracks when an id was first and last used and how many times, keeping the record in isolated
 * storage. The constructor rejects a null id, creates a fresh UsageData and derives the file name
 * from the id, then calls Update at once, so building a tracker runs the update step. Load, Read,
 * Save and both Write overloads move the record through storage, and CreateCipher builds a DES
 * instance from a key string for that path. GetStore tries the user store before the machine
 * store.
 */
using System;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;

namespace Torsavex.Licensing
{
    internal sealed class UsageTracker
    {
        private UsageData data;
        private string fileName;
        private bool isFirstUse;
        private bool modified;
        /// <summary>
        /// Static, so one storage failure is shared by every tracker in the process, not just the
        /// instance that hit it.
        /// </summary>
        private static bool storageFailed;

        public UsageTracker(string id)
        {
            if (id == null)
                throw new ArgumentNullException(vyxtnhfr.jomalnsk(46658));
            // Created before Update, so the tracker holds default values even if nothing is
            // loaded: both timestamps are the same moment and UseCount is 0.
            data = new UsageData();
            // As in the license store, the id passes through vyxtnguf.vrlbvbxv before it is
            // formatted, so the file name depends only on the id.
            fileName = string.Format(vyxtnhfr.jomalnsk(46910), (object)vyxtnguf.vrlbvbxv(id));
            Update();
        }

        public bool IsFirstUse
        {
            get { return (bool)vyxtnhgc.jomalnti(5546713, null, this, null); }
        }

        public DateTime FirstUsed
        {
            get { return (DateTime)vyxtnhgc.jomalnti(5546426, null, this, null); }
        }

        public DateTime LastUsed
        {
            get { return (DateTime)vyxtnhgc.jomalnti(5546140, null, this, null); }
        }

        public int UseCount
        {
            get { return (int)vyxtnhgc.jomalnti(5546102, null, this, null); }
        }

        public void Update()
        {
            vyxtnhgc.jomalnti(5547797, null, this, null);
        }

        private void Load()
        {
            vyxtnhgc.jomalnti(5547460, null, this, null);
        }

        /// <summary>
        /// Unlike the license store's GetStore, this one is private and not virtual; an exception
        /// from the machine store still reaches the caller.
        /// </summary>
        private IsolatedStorageFile GetStore()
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

        private void Read(IsolatedStorageFile storage)
        {
            object[] args = new object[] { storage };
            vyxtnhgc.jomalnti(5547260, null, this, args);
        }

        private void Write(IsolatedStorageFile storage)
        {
            object[] args = new object[] { storage };
            vyxtnhgc.jomalnti(5548810, null, this, args);
        }

        private void Save()
        {
            vyxtnhgc.jomalnti(5548344, null, this, null);
        }

        /// <summary>
        /// This overload also takes a key, which lines up with CreateCipher(string key) and
        /// ReadData(string key, storage).
        /// </summary>
        private void Write(string key, IsolatedStorageFile storage)
        {
            object[] args = new object[] { key, storage };
            vyxtnhgc.jomalnti(5549717, null, this, args);
        }

        private static DES CreateCipher(string key)
        {
            object[] args = new object[] { key };
            return (DES)vyxtnhgc.jomalnti(5549297, null, null, args);
        }

        /// <summary>
        /// Static and returns a new UsageData, so the caller decides whether to replace the data
        /// field with it.
        /// </summary>
        private static UsageData ReadData(string key, IsolatedStorageFile storage)
        {
            object[] args = new object[] { key, storage };
            return (UsageData)vyxtnhgc.jomalnti(5542436, null, null, args);
        }

        private sealed class UsageData
        {
            public DateTime FirstUsed;
            public DateTime LastUsed;
            public int UseCount;

            /// <summary>
            /// DateTime.UtcNow is read once and given to both fields, so a fresh record has
            /// FirstUsed equal to LastUsed exactly; UseCount keeps its default of 0.
            /// </summary>
            public UsageData()
            {
                UsageData data = this;
                DateTime utcNow = DateTime.UtcNow;
                LastUsed = utcNow;
                DateTime dateTime = utcNow;
                data.FirstUsed = dateTime;
            }
        }
    }
}
