/*
 * Keeps one application's license record in isolated storage. The constructor derives the store
 * name from applicationId, and most members forward their work to vyxtnhgc.jomalnti with a fixed
 * integer and the instance, packing any arguments into an object array. Out parameters travel
 * through that array: slot 0 is seeded with null and read back after the call. GetStore picks the
 * storage scope, trying the per-user assembly store first and the machine store second. The fields
 * data, timeToLive, version, lastModified and notifier hold the record's state on the instance.
 */
using System;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Threading;

namespace Torsavex.Licensing
{
    internal class IsolatedStorageLicenseStore
    {
        /// <summary>
        /// Initial and maximum counts come from the same vyxtnhfs.jomalnso(0) value, so the
        /// semaphore starts with every slot free.
        /// </summary>
        private readonly SemaphoreSlim syncSemaphore = new SemaphoreSlim(vyxtnhfs.jomalnso(0), vyxtnhfs.jomalnso(0));
        private readonly string applicationId;
        private readonly string name;
        /// <summary>
        /// Protected and created fresh in the constructor, so a subclass always finds a non-null
        /// notifier once construction finishes.
        /// </summary>
        protected vyxtngtp notifier;
        private long version;
        private TimeSpan? lastModified;
        private string data;
        private TimeSpan? timeToLive;

        public IsolatedStorageLicenseStore(string applicationId)
        {
            this.applicationId = applicationId;
            notifier = new vyxtngtp();
            // The name depends only on applicationId, which passes through vyxtnguf.vrlbvbxv
            // before it is formatted into the text from vyxtnhfr.jomalnsk.
            name = string.Format(vyxtnhfr.jomalnsk(47368), (object)vyxtnguf.vrlbvbxv(applicationId));
        }

        public string Name
        {
            // The name field is not returned directly; the getter forwards with no method handle
            // and no arguments.
            get { return (string)vyxtnhgc.jomalnti(5600500, null, this, null); }
        }

        /// <summary>
        /// Data and TimeToLive only read and set their backing fields; nothing in these accessors
        /// touches storage.
        /// </summary>
        public string Data
        {
            get
            {
                return data;
            }

            set
            {
                data = value;
            }
        }

        public TimeSpan? TimeToLive
        {
            get
            {
                return timeToLive;
            }

            set
            {
                timeToLive = value;
            }
        }

        public DateTime? LastModifiedDate
        {
            get
            {
                // The getter resolves its own method handle against the runtime type's handle and
                // passes that method along with the instance.
                return (DateTime?)vyxtnhgc.jomalnti(5600365, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        public bool IsExpired
        {
            get
            {
                return (bool)vyxtnhgc.jomalnti(5601817, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        /// <summary>
        /// The callee must put its result into args[0], since the out value is read from there
        /// after the call; if that slot is left untouched, data stays null.
        /// </summary>
        public bool TryRead(out string data)
        {
            data = null;
            object[] args = new object[] { data };
            bool result = (bool)vyxtnhgc.jomalnti(5601489, null, this, args);
            data = (string)args[0];
            return result;
        }

        public void Write(string data)
        {
            object[] args = new object[] { data };
            vyxtnhgc.jomalnti(5603120, null, this, args);
        }

        public bool Exists()
        {
            return (bool)vyxtnhgc.jomalnti(5541155, null, this, null);
        }

        public void Delete()
        {
            vyxtnhgc.jomalnti(5602725, null, this, null);
        }

        /// <summary>
        /// Same pattern as TryRead, but args[0] is cast to byte[], so any other type placed there
        /// throws InvalidCastException.
        /// </summary>
        protected bool TryReadBytes(out byte[] data)
        {
            data = null;
            object[] args = new object[] { data };
            bool result = (bool)vyxtnhgc.jomalnti(5544247, null, this, args);
            data = (byte[])args[0];
            return result;
        }

        protected byte[] ReadBytes()
        {
            return (byte[])vyxtnhgc.jomalnti(5551487, null, this, null);
        }

        /// <summary>
        /// The caller supplies the storage, so the read works against whichever scope GetStore
        /// returned.
        /// </summary>
        private byte[] ReadFromStore(IsolatedStorageFile storage)
        {
            object[] args = new object[] { storage };
            return (byte[])vyxtnhgc.jomalnti(5552172, null, this, args);
        }

        protected void WriteBytes(byte[] data)
        {
            object[] args = new object[] { data };
            vyxtnhgc.jomalnti(5554115, null, this, args);
        }

        private void AppendToStore(IsolatedStorageFile storage, byte[] data)
        {
            object[] args = new object[] { storage, data };
            // The arguments go as storage then data, and this call also passes the method resolved
            // against the runtime type.
            vyxtnhgc.jomalnti(5553329, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, args);
        }

        /// <summary>
        /// Virtual so a subclass can choose another store. Any exception from the user store leads
        /// to the machine store; an exception from the machine store escapes to the caller.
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

        private byte[] CreateKey()
        {
            return (byte[])vyxtnhgc.jomalnti(5547004, null, this, null);
        }
    }
}
