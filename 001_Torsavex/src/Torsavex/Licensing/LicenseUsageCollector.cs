/*
 * Records how licensed objects are used, grouped by key. A key is first registered with AddLicense
 * or AddError. After that, Update is called by observed Field, Feature and Restriction objects
 * with a name, type and key, and it bumps a counter in the matching entry's Fields, Features or
 * Restrictions map. Updates for a key that was never registered are dropped. Every read and write
 * of the entry map and its counters happens under one lock on syncRoot, and Entries hands out a
 * snapshot.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class LicenseUsageCollector : iiykpptf, IObjectListener
    {
        /// <summary>
        /// Guards entries and every counter inside the entries; each public path takes this lock
        /// before touching either.
        /// </summary>
        private object syncRoot;
        private Dictionary<string, LicenseUsageEntry> entries;

        public IEnumerable<LicenseUsageEntry> Entries
        {
            get
            {
                object lockObject;

                lock (lockObject = this.syncRoot)
                {
                   // Copies the values into a new list under the lock so callers can enumerate
                   // while other threads add keys; only the list is new, and the entry objects in
                   // it are the live ones the collector keeps updating.
                   return new ReadOnlyCollection<LicenseUsageEntry>(new List<LicenseUsageEntry>(entries.Values));
                }
            }
        }

        public LicenseUsageCollector()
        {
            syncRoot = new object();
            entries = new Dictionary<string, LicenseUsageEntry>();
        }

        /// <summary>
        /// Registers a key with its license, and the first registration for a key wins: a later
        /// AddLicense or AddError with the same key is ignored. A null license is ignored, while a
        /// null key makes the dictionary throw ArgumentNullException.
        /// </summary>
        public void AddLicense(string key, ILicense license)
        {
            if (license == null)
            {
                return;
            }

            object lockObject;

            lock (lockObject = this.syncRoot)
            {
                if (entries.ContainsKey(key))
                {
                    return;
                }

                LicenseUsageEntry entry = new LicenseUsageEntry();
                entry.License = license;
                entries.Add(key, entry);
                return;
            }
        }

        /// <summary>
        /// Same rules as AddLicense, but the entry keeps the error instead of a license, so usage
        /// can still be counted for a key whose license failed.
        /// </summary>
        public void AddError(string key, Exception error)
        {
            if (error == null)
            {
                return;
            }

            object lockObject;

            lock (lockObject = this.syncRoot)
            {
                if (entries.ContainsKey(key))
                {
                    return;
                }

                LicenseUsageEntry entry = new LicenseUsageEntry();
                entry.Error = error;
                entries.Add(key, entry);
                return;
            }
        }

        /// <summary>
        /// Expects args as name, type and key, in that order. Any other count is ignored, and a
        /// non-string element throws InvalidCastException from the casts below.
        /// </summary>
        public void Update(IObservableObject source, params object[] args)
        {
            if (args.Length != 3)
            {
                return;
            }

            string name = (string)args[0];
            string type = (string)args[1];
            string key = (string)args[2];

            // The runtime type of the source picks which map is counted; a source that is none of
            // the three types is ignored.
            if (source is Field)
            {
                TrackField(key, name, type);
                return;
            }

            if (source is Feature)
            {
                TrackFeature(key, name, type);
                return;
            }

            if (source is Restriction)
            {
                TrackRestriction(key, name, type);
            }
        }

        /// <summary>
        /// Finds or creates the counter for this name and type in the entry's Fields map and hits
        /// it, all under the lock. Example: two Update calls from a Field with ("Width", "Int32",
        /// "k1") leave one counter with Count 2. TrackFeature and TrackRestriction do the same on
        /// their own maps.
        /// </summary>
        private void TrackField(string key, string name, string type)
        {
            object lockObject;

            lock (lockObject = this.syncRoot)
            {
                LicenseUsageEntry entry = FindEntry(key);

                if (entry == null)
                {
                    return;
                }

                UsageKey usageKey = new UsageKey(name, type);
                UsageCounter counter;

                if (!entry.Fields.TryGetValue(usageKey, out counter))
                {
                    counter = new UsageCounter(usageKey.Name, usageKey.Type);
                    entry.Fields.Add(usageKey, counter);
                }

                counter.Hit();
            }
        }

        private void TrackFeature(string key, string name, string type)
        {
            object lockObject;

            lock (lockObject = this.syncRoot)
            {
                LicenseUsageEntry entry = FindEntry(key);

                if (entry == null)
                {
                    return;
                }

                UsageKey usageKey = new UsageKey(name, type);
                UsageCounter counter;

                if (!entry.Features.TryGetValue(usageKey, out counter))
                {
                    counter = new UsageCounter(usageKey.Name, usageKey.Type);
                    entry.Features.Add(usageKey, counter);
                }

                counter.Hit();
            }
        }

        private void TrackRestriction(string key, string name, string type)
        {
            object lockObject;

            lock (lockObject = this.syncRoot)
            {
                LicenseUsageEntry entry = FindEntry(key);

                if (entry == null)
                {
                    return;
                }

                UsageKey usageKey = new UsageKey(name, type);
                UsageCounter counter;

                if (!entry.Restrictions.TryGetValue(usageKey, out counter))
                {
                    counter = new UsageCounter(usageKey.Name, usageKey.Type);
                    entry.Restrictions.Add(usageKey, counter);
                }

                counter.Hit();
            }
        }

        /// <summary>
        /// Called only while the lock is held. It returns null for a null key or an unregistered
        /// one, which the Track methods treat as nothing to count.
        /// </summary>
        private LicenseUsageEntry FindEntry(string key)
        {
            LicenseUsageEntry entry;

            if (key != null)
            {
                if (entries.TryGetValue(key, out entry))
                {
                    return entry;
                }
            }

            return null;
        }

        /// <summary>
        /// Encodes the text as UTF-8, feeds all the bytes to the hash object and returns its result
        /// as Base64. Null or empty input returns an empty string without hashing.
        /// </summary>
        public string ComputeHash(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            iiykppuf hash = new iiykppuf(0);
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            hash.gqcqaihl(bytes, 0, bytes.Length);
            return Convert.ToBase64String(hash.cjtttmjx);
        }
    }
}
