/*
 * A locked store of usage records keyed by license id. A record must first be created by
 * RegisterLicense or RegisterError. After that, OnAccessed routes each access report by source
 * type to the value, feature or restriction table of that record. Each name and member pair gets
 * one entry, whose counter goes up on every access. Reports for ids that have no record are
 * dropped. A single lock object guards the id dictionary and every table inside the records.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

internal sealed class UsageTracker : IUsageTracker, IAccessListener {
    private object syncRoot;

    private Dictionary<string, LicenseUsage> usages;

    /// <summary>
    /// Returns a copy of the record list taken under the lock, so callers can enumerate it while
    /// tracking goes on. The records themselves are the live objects, and their tables keep
    /// changing.
    /// </summary>
    public IEnumerable<LicenseUsage> Usages {
        get {
            lock (syncRoot) {
                return new ReadOnlyCollection<LicenseUsage>(new List<LicenseUsage>(usages.Values));
            }
        }
    }

    public UsageTracker() {
        syncRoot = new object();
        usages = new Dictionary<string, LicenseUsage>();
    }

    /// <summary>
    /// The first registration for an id wins. A later RegisterLicense or RegisterError with the
    /// same id is ignored. A null license registers nothing, and a null id throws from the
    /// dictionary.
    /// </summary>
    public void RegisterLicense(string licenseId, License license) {
        if (license == null) {
            return;
        }
        lock (syncRoot) {
            if (usages.ContainsKey(licenseId)) {
                return;
            }
            LicenseUsage usage = new LicenseUsage();
            usages.Add(licenseId, usage);
            usage.License = license;
        }
    }

    /// <summary>
    /// Same rules as RegisterLicense, except the record stores the error, so accesses for that id
    /// are still counted.
    /// </summary>
    public void RegisterError(string licenseId, Exception error) {
        if (error == null) {
            return;
        }
        lock (syncRoot) {
            if (usages.ContainsKey(licenseId)) {
                return;
            }
            LicenseUsage usage = new LicenseUsage();
            usages.Add(licenseId, usage);
            usage.Error = error;
        }
    }

    /// <summary>
    /// Acts only on exactly three args, the layout TrackingFactory produces, and ignores any other
    /// count. Values are tested first, then features, then restrictions. Sources that are none of
    /// these are ignored.
    /// </summary>
    public void OnAccessed(ITrackable source, params object[] args) {
        if (args.Length != 3) {
            return;
        }
        string name = (string)args[0];
        string member = (string)args[1];
        string licenseId = (string)args[2];
        LicenseValue value = source as LicenseValue;
        if (value != null) {
            TrackValue(licenseId, name, member);
        } else {
            LicenseFeature feature = source as LicenseFeature;
            if (feature != null) {
                TrackFeature(licenseId, name, member);
            } else {
                Restriction restriction = source as Restriction;
                if (restriction != null) {
                    TrackRestriction(licenseId, name, member);
                }
            }
        }
    }

    /// <summary>
    /// Creates the entry the first time a key is seen, then counts the access. Two reads of the
    /// same member leave one entry with Count 2.
    /// </summary>
    private void TrackValue(string licenseId, string name, string member) {
        lock (syncRoot) {
            LicenseUsage usage = FindUsage(licenseId);
            if (usage != null) {
                Dictionary<UsageKey, UsageEntry> dictionary = usage.ValueUsages;
                // UsageKey throws on a null name or member, so such a report fails here, inside
                // the lock.
                UsageKey key = new UsageKey(name, member);
                UsageEntry entry;
                if (!dictionary.TryGetValue(key, out entry)) {
                    entry = new UsageEntry(key.Name, key.Member);
                    dictionary.Add(key, entry);
                }
                entry.RegisterAccess();
            }
        }
    }

    private void TrackFeature(string licenseId, string name, string member) {
        lock (syncRoot) {
            LicenseUsage usage = FindUsage(licenseId);
            if (usage != null) {
                Dictionary<UsageKey, UsageEntry> dictionary = usage.FeatureUsages;
                UsageKey key = new UsageKey(name, member);
                UsageEntry entry;
                if (!dictionary.TryGetValue(key, out entry)) {
                    entry = new UsageEntry(key.Name, key.Member);
                    dictionary.Add(key, entry);
                }
                entry.RegisterAccess();
            }
        }
    }

    private void TrackRestriction(string licenseId, string name, string member) {
        lock (syncRoot) {
            LicenseUsage usage = FindUsage(licenseId);
            if (usage != null) {
                Dictionary<UsageKey, UsageEntry> dictionary = usage.RestrictionUsages;
                UsageKey key = new UsageKey(name, member);
                UsageEntry entry;
                if (!dictionary.TryGetValue(key, out entry)) {
                    entry = new UsageEntry(key.Name, key.Member);
                    dictionary.Add(key, entry);
                }
                entry.RegisterAccess();
            }
        }
    }

    /// <summary>
    /// Callers hold syncRoot when calling this. A null id returns null instead of throwing.
    /// </summary>
    private LicenseUsage FindUsage(string licenseId) {
        LicenseUsage usage;
        if (licenseId != null && usages.TryGetValue(licenseId, out usage)) {
            return usage;
        }
        return null;
    }

    /// <summary>
    /// Returns an empty string for null or empty input. Otherwise it encodes the text as UTF-8,
    /// feeds the bytes to a Digest built with 0, and returns the hash as Base64.
    /// </summary>
    public string ComputeHash(string text) {
        if (string.IsNullOrEmpty(text)) {
            return string.Empty;
        }
        Digest digest = new Digest(0);
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        digest.Update(bytes, 0, bytes.Length);
        return Convert.ToBase64String(digest.Hash);
    }
}
