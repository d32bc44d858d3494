/*
 * Keeps encoded strings per Type in an in-memory store guarded by one lock, where each entry
 * expires a fixed span after it was written. StoreValue records a value with its UTC write time,
 * and ReadValue returns it only while HasAccess finds that time plus the caching service's
 * AbsoluteExpiration still ahead of now. Load does not touch this store: it asks
 * LicensingServices.Instance first and then the assigned StorageService. Subclasses supply
 * StoreKey.
 */
using System;
using System.Collections.Generic;
namespace Torsavex.Licensing.Foundation
{
    internal abstract class LicensingSecureStorageService : IStorageService, ISecureStorageService
    {
        /// <summary>
        /// Values and their UTC write times share the same Type key, and StoreValue updates both
        /// together.
        /// </summary>
        private Dictionary<Type, string> storeDict;
        private Dictionary<Type, DateTime> dateDict;
        private LicensingCachingService cachingService;
        private object syncRoot;
        private IStorageService storageService;
        public abstract string StoreKey { get; }
        public IStorageService StorageService
        {
            get { return this.storageService; }
            set { this.storageService = value; }
        }
        public LicensingCachingService CachingService
        {
            get { return this.cachingService; }
            set { this.cachingService = value; }
        }
        public LicensingSecureStorageService()
        {
            this.syncRoot = new object();
            this.storeDict = new Dictionary<Type, string>();
            this.dateDict = new Dictionary<Type, DateTime>();
            this.cachingService = new LicensingCachingService();
        }
        public virtual string ReadValue(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            // Taking syncRoot here keeps HasAccess, which reads dateDict without its own lock,
            // from seeing a write that is only half done.
            lock (this.syncRoot)
            {
                if (this.HasAccess(type))
                {
                    string stored;
                    if (this.storeDict.TryGetValue(type, out stored))
                    {
                        return stored;
                    }
                }
                return null;
            }
        }
        public virtual void StoreValue(Type type, string encoded)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            lock (this.syncRoot)
            {
                // An entry still inside its expiry window is kept and the new value is ignored.
                // Missing or expired entries are written, as is every entry when no expiration is
                // set.
                if (this.HasAccess(type))
                {
                    return;
                }
                this.storeDict[type] = encoded;
                this.dateDict[type] = DateTime.UtcNow;
            }
        }
        public virtual object Load(Type type)
        {
            // A null from LicensingServices falls through to the assigned storage service, and
            // null from both sources yields null.
            object result = LicensingServices.Instance.Load(type);
            if (result != null)
            {
                return result;
            }
            IStorageService storage = this.StorageService;
            if (storage != null)
            {
                return storage.Load(type);
            }
            return null;
        }
        protected virtual bool HasAccess(Type type)
        {
            LicensingCachingService cs = this.CachingService;
            if (cs != null && cs.AbsoluteExpiration.HasValue)
            {
                DateTime ct;
                if (this.dateDict.TryGetValue(type, out ct))
                {
                    // An entry written at T with a 30-minute AbsoluteExpiration reads back until
                    // just before T+30 min; from then on the strict comparison is false.
                    return ct.Add(cs.AbsoluteExpiration.Value) > DateTime.UtcNow;
                }
            }
            // A missing caching service, a missing expiration or no recorded write all count as no
            // access.
            return false;
        }
    }
}
