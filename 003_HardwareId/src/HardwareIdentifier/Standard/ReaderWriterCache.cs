/*
 * Keeps an in-memory table from a string key to a cached product or exception, and records per-key
 * usage of features, properties and other tracked items. Results enter through UpdateEntry or
 * UpdateEntryNull, where the first write for a key wins and later writes are ignored. Usage
 * arrives through OnTracked, which TrackingProvider calls with a name, a member and the provider's
 * own name. OnTracked picks one of three usage tables by the source's type and counts the use on
 * the entry whose key equals that provider name. One lock object guards the table and each usage
 * update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace HardwareIdentifier.Standard
{
    //非継承用クラス
    internal sealed class ReaderWriterCache : IReaderWriterCache, ITrackingObserver
    {
        /// <summary>
        /// A single lock covers both the key table and the usage dictionaries inside the entries;
        /// every write in this class takes it.
        /// </summary>
        private readonly object cacheLock;
        private readonly Dictionary<string, CacheEntry> cacheEntries;

        /// <summary>
        /// Returns a copy of the entry list taken under the lock, so keys added later do not appear
        /// in it. The entries in it are the same objects whose usage tables keep growing.
        /// </summary>
        public IEnumerable<CacheEntry> ValueCacheEntries {
            get {
                lock (cacheLock)
                    return new ReadOnlyCollection<CacheEntry>(new List<CacheEntry>(this.cacheEntries.Values));
            }
        }

        public ReaderWriterCache()
        {
            cacheLock = new object();
            cacheEntries = new Dictionary<string, CacheEntry>();
        }
        //メモリ上にキャッシュを乗せる
        public void UpdateEntry(string hashKey, Product product)
        {
            // A null product is dropped without creating an entry. An existing key is left as it
            // is, whether it holds a product or an exception.
            if (product == null) { return; }
            lock (cacheLock)
            {
                // hashKey must not be null, since Dictionary.ContainsKey throws
                // ArgumentNullException for a null key.
                if (cacheEntries.ContainsKey(hashKey)) { return; }
                CacheEntry obj = new CacheEntry();
                obj.Value = product;
                cacheEntries.Add(hashKey, obj);
            }
        }
        //例外をキャッシュに乗せる
        public void UpdateEntryNull(string hashKey, Exception exc)
        {
            // Mirrors UpdateEntry for failures and shares the same key space. A key cached with an
            // exception blocks a later product for that key, and the reverse.
            if (exc == null) { return; }
            lock (cacheLock)
            {
                if (cacheEntries.ContainsKey(hashKey)) { return; }
                CacheEntry obj = new CacheEntry();
                obj.Exception = exc;
                cacheEntries.Add(hashKey, obj);
            }
        }

        public void OnTracked(ITrackable source, params object[] args)
        {
            // Anything other than exactly three arguments is ignored. TrackingProvider turns an
            // item's two values into three by appending its own name.
            if (args.Length != 3) { return; }
            // The argument order is name, member, then cache key. A non-string in any slot makes
            // these casts throw InvalidCastException.
            string name = (string)args[0];
            string member = (string)args[1];
            string hashKey = (string)args[2];

            // Each branch returns, so a source is counted in one table only. The tests run in this
            // order: property, then feature, then any other tracked item.
            if (source is PropertyItem)
            {
                TrackProperty(hashKey, name, member);
                return;
            }
            if (source is FeatureItem)
            {
                TrackFeature(hashKey, name, member);
                return;
            }
            if (source is TrackedItem)
            {
                TrackItem(hashKey, name, member);
            }
        }

        /// <summary>
        /// Counts one use of (name, member) on the entry for hashKey, creating its record on first
        /// use. An unknown or null key records nothing. TrackFeature and TrackItem do the same for
        /// their own tables.
        /// </summary>
        private void TrackProperty(string hashKey, string name, string member)
        {
            lock (cacheLock)
            {
                CacheEntry entry = FindEntry(hashKey);
                if (entry != null)
                {
                    // UsageKey throws ArgumentNullException for a null name or member, and here it
                    // does so while the lock is held.
                    UsageKey key = new UsageKey(name, member);
                    UsageRecord record;
                    if (!entry.PropertyUsage.TryGetValue(key, out record))
                    {
                        record = new UsageRecord(key.Name, key.Member);
                        entry.PropertyUsage.Add(key, record);
                    }
                    record.RecordUse();
                }
            }
        }

        private void TrackFeature(string hashKey, string name, string member)
        {
            lock (cacheLock)
            {
                CacheEntry entry = FindEntry(hashKey);
                if (entry != null)
                {
                    UsageKey key = new UsageKey(name, member);
                    UsageRecord record;
                    if (!entry.FeatureUsage.TryGetValue(key, out record))
                    {
                        record = new UsageRecord(key.Name, key.Member);
                        entry.FeatureUsage.Add(key, record);
                    }
                    record.RecordUse();
                }
            }
        }

        private void TrackItem(string hashKey, string name, string member)
        {
            lock (cacheLock)
            {
                CacheEntry entry = FindEntry(hashKey);
                if (entry != null)
                {
                    UsageKey key = new UsageKey(name, member);
                    UsageRecord record;
                    if (!entry.ItemUsage.TryGetValue(key, out record))
                    {
                        record = new UsageRecord(key.Name, key.Member);
                        entry.ItemUsage.Add(key, record);
                    }
                    record.RecordUse();
                }
            }
        }

        /// <summary>
        /// Expects the caller to hold cacheLock. A null key is treated as a miss instead of letting
        /// TryGetValue throw.
        /// </summary>
        private CacheEntry FindEntry(string hashKey)
        {
            if (hashKey != null)
            {
                CacheEntry entry;
                if (cacheEntries.TryGetValue(hashKey, out entry))
                {
                    return entry;
                }
            }
            return null;
        }

        /// <summary>
        /// Null or empty text yields an empty string. Otherwise the UTF-8 bytes go through a
        /// ChecksumBuilder started with 0, and its result is returned as Base64 text.
        /// </summary>
        public string ComputeHash(string text)
        {
            if (string.IsNullOrEmpty(text)) { return string.Empty; }
            ChecksumBuilder checksum = new ChecksumBuilder(0);
            checksum.Append(Encoding.UTF8.GetBytes(text), 0, text.Length);
            return Convert.ToBase64String(checksum.Result);
        }
    }
}
