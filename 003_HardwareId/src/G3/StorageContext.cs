/*
 * Caches string values keyed by Type and stamps each one with the UTC time it was stored. Objects
 * are resolved through the global ContextRegistry first, then through an optional chained storage.
 * Every read and write of the cache runs under one private lock object. A CacheSettings instance
 * supplies the optional cache length that IsExpiredProperty consults.
 */
using System;
using System.Collections.Generic;

namespace G3
{
    abstract class StorageContext : IContextStorage, ICachedContext
    {
        /// <summary>
        /// ids and expirations share their keys, because SetValue writes both under the same lock.
        /// </summary>
        private Dictionary<Type, string> ids;
        private Dictionary<Type, DateTime> expirations;
        private CacheSettings innerStorage;
        private object group;
        private IContextStorage outerStorage;

        public abstract string ContextType { get; }

        public CacheSettings CacheStorage
        {
            get { return this.innerStorage; }
            set { this.innerStorage = value; }
        }

        public IContextStorage StorageItem
        {
            get { return this.outerStorage; }
            set { this.outerStorage = value; }
        }

        public StorageContext()
        {
            this.ids = new Dictionary<Type, string>();
            this.expirations = new Dictionary<Type, DateTime>();
            this.innerStorage = new CacheSettings();
            // A private lock object, so outside code cannot take the same lock.
            this.group = new object();
        }
        public virtual string GetValue(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(StringTable.Get("", 61490));

            // Holding the lock keeps the expiry check and the lookup consistent against a
            // concurrent SetValue.
            lock (this.group)
            {
                if (!IsExpiredProperty(type))
                {
                    string id;
                    if (this.ids.TryGetValue(type, out id))
                        return id;
                }

                // Null covers both a missing entry and one that IsExpiredProperty rejects.
                return null;
            }
        }

        public virtual void SetValue(Type type, string value)
        {
            if (type == null)
                throw new ArgumentNullException(StringTable.Get("", 62740));

            lock (this.group)
            {
                // When IsExpiredProperty reports true, the existing entry and its timestamp are
                // left unchanged and the new value is dropped.
                if (IsExpiredProperty(type))
                    return;

                this.ids[type] = value;
                this.expirations[type] = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Looks in the registry first, then in the chained StorageItem, and otherwise returns
        /// null. This path uses neither the lock nor the string cache.
        /// </summary>
        public virtual object Retrieve(Type type)
        {
            object c = ContextRegistry.Instance.Retrieve(type);
            if (c != null)
                return c;

            if (this.StorageItem != null)
                return this.StorageItem.Retrieve(type);

            return null;
        }

        protected virtual bool IsExpiredProperty(Type type)
        {
            // With no settings, no CacheLength, or no recorded time for the type, the entry never
            // counts as expired.
            if (this.CacheStorage != null && this.CacheStorage.CacheLength.HasValue)
            {
                DateTime dt;
                if (this.expirations.TryGetValue(type, out dt))
                    return (dt + this.CacheStorage.CacheLength.Value) > DateTime.UtcNow;
            }

            return false;
        }
    }
}
