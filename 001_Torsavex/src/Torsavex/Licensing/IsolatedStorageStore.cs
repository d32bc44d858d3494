/*
 * Keeps the settings of one stored entry (a key name, a last-modified date, and optional persist
 * and time-to-live spans) and exposes checks for existence and expiry along with delete, load and
 * save. Every member except TimeToLive and CreateUserStoreForAssembly hands its work to
 * CodeVirtualizer.Execute, passing a numeric id, this, and sometimes an argument array.
 * CreateUserStoreForAssembly opens the assembly's isolated storage and is virtual, so a derived
 * class can supply its own store.
 */
using System;
using System.IO.IsolatedStorage;
using System.Reflection;

namespace Torsavex.Licensing
{
    internal class IsolatedStorageStore
    {
        /// <summary>
        /// Static, so one lock object is shared by every instance of this class and of its
        /// subclasses.
        /// </summary>
        private static object synchObject = new object();
        private string keyName;
        private DateTime? lastModifiedDate;
        private TimeSpan? persistTime;
        /// <summary>
        /// Nullable; it stays null until TimeToLive is set.
        /// </summary>
        private TimeSpan? timeToLive;

        public string KeyName
        {
            get
            {
                return (string)CodeVirtualizer.Execute(
                    4646917,
                    null,
                    this,
                    null);
            }
        }

        /// <summary>
        /// This is the only property whose getter and setter read and write the field directly,
        /// with no call to CodeVirtualizer.Execute.
        /// </summary>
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
                // Unlike KeyName, which passes null, this getter passes its own MethodBase,
                // resolved against the runtime type returned by GetType().
                return (DateTime?)CodeVirtualizer.Execute(
                    4641475,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        public bool IsExpired
        {
            get
            {
                return (bool)CodeVirtualizer.Execute(
                    4589799,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        public bool Exists()
        {
            return (bool)CodeVirtualizer.Execute(
                4591503,
                null,
                this,
                null);
        }

        public void Delete()
        {
            CodeVirtualizer.Execute(
                4594959,
                null,
                this,
                null);
        }

        protected byte[] Load()
        {
            return (byte[])CodeVirtualizer.Execute(
                4596612,
                null,
                this,
                null);
        }

        /// <summary>
        /// Takes an IsolatedStorageFile the caller has already opened; it is private, while the
        /// parameterless Load is protected.
        /// </summary>
        private byte[] Load(IsolatedStorageFile isf)
        {
            object[] a = new object[] { isf };
            return (byte[])CodeVirtualizer.Execute(
                4596158,
                null,
                this,
                a);
        }

        protected void Save(byte[] data)
        {
            object[] a = new object[] { data };
            CodeVirtualizer.Execute(
                4596797,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                this,
                a);
        }

        protected virtual IsolatedStorageFile CreateUserStoreForAssembly()
        {
            try
            {
                // Tries the user-scoped store first.
                return IsolatedStorageFile.GetUserStoreForAssembly();
            }
            catch (Exception)
            {
                // Any exception from the user store leads to the machine-scoped store; an
                // exception thrown here propagates to the caller.
                return IsolatedStorageFile.GetMachineStoreForAssembly();
            }
        }
    }
}
