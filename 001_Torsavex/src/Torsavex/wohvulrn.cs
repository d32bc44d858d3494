/*
 * Collects per-license usage. Licenses, or the errors from loading them, are registered under a
 * license id. Later Update notifications from observed Field, Feature and Restriction objects are
 * counted into the matching dictionary of that license, keyed by name and value. Every access to
 * the shared entries goes through one lock, and siuyhvyd hands out a snapshot so readers need not
 * hold it. Notifications for ids that were never registered are dropped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Torsavex.Licensing;

namespace Torsavex
{
    namespace Licensing
    {
        sealed class wohvulrn : wohvulrl, IObjectListener
        {
            object syncRoot;
            Dictionary<string, wohvulrq> entries;

            /// <summary>
            /// Copies the values into a new list under the lock, so later registrations do not
            /// change a snapshot already returned; the entries themselves are shared, not copied.
            /// </summary>
            public IEnumerable<wohvulrq> siuyhvyd
            {
                get
                {
                    lock (syncRoot)
                    {
                        return new ReadOnlyCollection<wohvulrq>(new List<wohvulrq>(entries.Values));
                    }
                }
            }

            public wohvulrn()
            {
                syncRoot = new object();
                entries = new Dictionary<string, wohvulrq>();
            }

            /// <summary>
            /// A null license is ignored. An id already present keeps its first entry, whether that
            /// entry holds a license or an error. A null licenseId throws from the Dictionary.
            /// </summary>
            public void vchhgymo(string licenseId, ILicense license)
            {
                if (license != null)
                {
                    lock (syncRoot)
                    {
                        if (!entries.ContainsKey(licenseId))
                        {
                            wohvulrq entry = new wohvulrq();
                            entry.yagtvjsb = license;
                            entries.Add(licenseId, entry);
                        }
                    }
                }
            }

            /// <summary>
            /// Follows the same rules as vchhgymo, so an id first registered with an error cannot
            /// later receive a license.
            /// </summary>
            public void vchhgymp(string licenseId, Exception error)
            {
                if (error != null)
                {
                    lock (syncRoot)
                    {
                        if (!entries.ContainsKey(licenseId))
                        {
                            wohvulrq entry = new wohvulrq();
                            entry.yagtvjsc = error;
                            entries.Add(licenseId, entry);
                        }
                    }
                }
            }

            /// <summary>
            /// Expects exactly three arguments: name, value and license id, the shape that
            /// wohvulrr.Update produces by appending its source. Any other argument count is
            /// ignored, and a non-string argument throws InvalidCastException.
            /// </summary>
            public void Update(IObservableObject source, params object[] args)
            {
                if (args.Length == 3)
                {
                    string name = (string)args[0];
                    string value = (string)args[1];
                    string licenseId = (string)args[2];

                    if (source is Field)
                    {
                        TrackFieldUsage(licenseId, name, value);
                    }
                    else if (source is Feature)
                    {
                        TrackFeatureUsage(licenseId, name, value);
                    }
                    else if (source is Restriction)
                    {
                        TrackRestrictionUsage(licenseId, name, value);
                    }
                }
            }

            /// <summary>
            /// Gets or creates the usage object for this name/value pair and calls rqdabnyk on it.
            /// The first notification for name "x" with value "1" creates the usage, and a repeat
            /// reuses it.
            /// </summary>
            void TrackFieldUsage(string licenseId, string name, string value)
            {
                lock (syncRoot)
                {
                    wohvulrq entry = FindEntry(licenseId);
                    if (entry != null)
                    {
                        wohvulrp key = new wohvulrp(name, value);
                        wohvulro usage;
                        if (!entry.yagtvjse.TryGetValue(key, out usage))
                        {
                            usage = new wohvulro(key.nschwiui, key.nschwiuj);
                            entry.yagtvjse.Add(key, usage);
                        }

                        usage.rqdabnyk();
                    }
                }
            }

            /// <summary>
            /// Works like TrackFieldUsage but records into the feature dictionary.
            /// </summary>
            void TrackFeatureUsage(string licenseId, string name, string value)
            {
                lock (syncRoot)
                {
                    wohvulrq entry = FindEntry(licenseId);
                    if (entry != null)
                    {
                        wohvulrp key = new wohvulrp(name, value);
                        wohvulro usage;
                        if (!entry.yagtvjsd.TryGetValue(key, out usage))
                        {
                            usage = new wohvulro(key.nschwiui, key.nschwiuj);
                            entry.yagtvjsd.Add(key, usage);
                        }

                        usage.rqdabnyk();
                    }
                }
            }

            /// <summary>
            /// Works like TrackFieldUsage but records into the restriction dictionary.
            /// </summary>
            void TrackRestrictionUsage(string licenseId, string name, string value)
            {
                lock (syncRoot)
                {
                    wohvulrq entry = FindEntry(licenseId);
                    if (entry != null)
                    {
                        wohvulrp key = new wohvulrp(name, value);
                        wohvulro usage;
                        if (!entry.yagtvjsf.TryGetValue(key, out usage))
                        {
                            usage = new wohvulro(key.nschwiui, key.nschwiuj);
                            entry.yagtvjsf.Add(key, usage);
                        }

                        usage.rqdabnyk();
                    }
                }
            }

            /// <summary>
            /// Called only while the lock is held. A null or unknown id returns null, which makes
            /// the tracking methods do nothing.
            /// </summary>
            wohvulrq FindEntry(string licenseId)
            {
                if (licenseId != null)
                {
                    wohvulrq entry;
                    if (entries.TryGetValue(licenseId, out entry))
                    {
                        return entry;
                    }
                }

                return null;
            }

            /// <summary>
            /// Null or empty text yields an empty string instead of a hash. Otherwise all UTF-8
            /// bytes go to a wohvulqi constructed with 0, and its cyohkbss result is
            /// Base64-encoded.
            /// </summary>
            public string vchhgymn(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return string.Empty;
                }

                byte[] bytes = Encoding.UTF8.GetBytes(text);
                wohvulqi hash = new wohvulqi(0);
                hash.hdnriwuj(bytes, 0, bytes.Length);

                return Convert.ToBase64String(hash.cyohkbss);
            }
        }
    }
}
