/*
 * Collects hardware and operating-system identifiers for ISystemInformation by passing texts to
 * wohvulqt.gouhfahq and parsing the strings it returns, either line by line with regular
 * expressions or as XML. Four kinds of loader fill string-keyed dictionaries: key/value lines into
 * SystemValues, XML elements into DisplayInfo, and per-class key/value blocks into ProductInfo,
 * BiosInfo, BoardInfo and ProcessorInfo. Each dictionary is built on first access and cached for
 * the object's lifetime, so later property reads are only lookups. SystemName,
 * ProcessorArchitecture, EthernetCards and DiskSerialNumbers instead call gouhfahq on every read.
 * Most failures are swallowed and surface as empty strings, empty arrays or zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
    /// <summary>
    /// The class has no constructor state: every property reads either from the lazily built caches
    /// below or from a fresh gouhfahq call.
    /// </summary>
    internal sealed class wohvuluc : ISystemInformation
    {
        /// <summary>
        /// Holds the pairs from LoadSystemValues; it is null until SystemValues is first read, and
        /// it is never reset after that.
        /// </summary>
        private Dictionary<string, string> systemValues;
        /// <summary>
        /// Entries are keyed by an XML attribute value, and each value is itself a dictionary that
        /// maps child element names to their text.
        /// </summary>
        private Dictionary<string, object> displayInfo;
        /// <summary>
        /// This field and the next three hold the results of LoadClassProperties, one class name
        /// per matching getter. Their values are stored as strings even though the type is object.
        /// </summary>
        private Dictionary<string, object> productInfo;
        private Dictionary<string, object> biosInfo;
        private Dictionary<string, object> boardInfo;
        private Dictionary<string, object> processorInfo;

        public string OperatingSystem
        {
            get
            {
                string s;
                // Two keys are tried in order, and the first one present wins. Only when neither
                // exists are two further values joined with a separator; both must be present, or
                // the result is empty.
                if (SystemValues.TryGetValue(wohvumdg.wwilrnpc("", 62231), out s)) return s;
                if (SystemValues.TryGetValue(wohvumdg.wwilrnpc("", 62900), out s)) return s;
                if (SystemValues.TryGetValue(wohvumdg.wwilrnpc("", 57565), out s))
                {
                    string s2;
                    if (SystemValues.TryGetValue(wohvumdg.wwilrnpc("", 57706), out s2))
                        return s + wohvumdg.wwilrnpc("", 59463) + s2;
                }
                return string.Empty;
            }
        }

        public string SystemName
        {
            get
            {
                // Not cached, so each read calls gouhfahq again. A null return makes Trim throw,
                // and the catch turns that into an empty string like any other failure.
                try { return wohvulqt.gouhfahq(wohvumdg.wwilrnpc("", 62348), 10000).Trim(); }
                catch (Exception) { }
                return string.Empty;
            }
        }

        public string SystemUuid
        {
            get
            {
                object v;
                // ProductInfo values are stored as strings, so Convert.ToString hands them back as
                // they are.
                if (ProductInfo.TryGetValue(wohvumdg.wwilrnpc("", 59495), out v)) return Convert.ToString(v);
                return string.Empty;
            }
        }

        public string SystemManufacturer
        {
            get
            {
                object v;
                if (ProductInfo.TryGetValue(wohvumdg.wwilrnpc("", 62169), out v)) return Convert.ToString(v);
                return string.Empty;
            }
        }

        public string SystemProductName
        {
            get
            {
                object v;
                if (ProductInfo.TryGetValue(wohvumdg.wwilrnpc("", 61915), out v)) return Convert.ToString(v);
                return string.Empty;
            }
        }

        public long TotalPhysicalMemory
        {
            get
            {
                long l;
                string s;
                // The parsed number is scaled by 1024, so "8388608" becomes 8589934592. A missing
                // key, or text that isn't a whole number, gives 0.
                if (SystemValues.TryGetValue(wohvumdg.wwilrnpc("", 57796), out s) && long.TryParse(s, out l)) return l * 1024L;
                return 0L;
            }
        }

        public long CurrentMemoryUsage
        {
            get
            {
                long l;
                string s;
                // Uses the same scaling by 1024 as TotalPhysicalMemory, read from a different key.
                if (SystemValues.TryGetValue(wohvumdg.wwilrnpc("", 62572), out s) && long.TryParse(s, out l)) return l * 1024L;
                return 0L;
            }
        }

        public int ProcessorCount
        {
            get
            {
                int i;
                string s;
                // A SystemValues entry that parses as an int wins. Otherwise the ProcessorInfo
                // entry is converted; because it is stored as a string, non-numeric text there
                // makes Convert.ToInt32 throw a FormatException to the caller instead of returning
                // 0.
                if (SystemValues.TryGetValue(wohvumdg.wwilrnpc("", 61602), out s) && int.TryParse(s, out i)) return i;
                object v;
                if (ProcessorInfo.TryGetValue(wohvumdg.wwilrnpc("", 58826), out v)) return Convert.ToInt32(v);
                return 0;
            }
        }

        /// <summary>
        /// Returns exactly ProcessorCount, so the two counts always agree.
        /// </summary>
        public int LogicalProcessorCount { get { return ProcessorCount; } }

        public string ProcessorId
        {
            get
            {
                object v;
                if (ProcessorInfo.TryGetValue(wohvumdg.wwilrnpc("", 62987), out v)) return Convert.ToString(v);
                return string.Empty;
            }
        }

        public string ProcessorName
        {
            get
            {
                string s;
                if (SystemValues.TryGetValue(wohvumdg.wwilrnpc("", 60275), out s)) return s;
                return string.Empty;
            }
        }

        public string ProcessorType
        {
            get
            {
                string s;
                if (SystemValues.TryGetValue(wohvumdg.wwilrnpc("", 60968), out s)) return s;
                return string.Empty;
            }
        }

        public string ProcessorArchitecture
        {
            get
            {
                // Like SystemName, this is queried fresh on every read rather than cached.
                try { return wohvulqt.gouhfahq(wohvumdg.wwilrnpc("", 59277), 10000).Trim(); }
                catch (Exception) { }
                return string.Empty;
            }
        }

        public string[] ProcessorFeatures
        {
            get
            {
                string s;
                // Splits on single spaces, so runs of spaces or a trailing space produce empty
                // entries in the array.
                if (SystemValues.TryGetValue(wohvumdg.wwilrnpc("", 58616), out s)) return s.Split(' ');
                return new string[] { };
            }
        }

        public string[] EthernetCards
        {
            get
            {
                List<string> l = new List<string>();
                try
                {
                    // Only the first match in the whole output is used. Several names come back
                    // only if the named group captures more than once within that one match, and
                    // its captures are returned in order.
                    Match m = Regex.Match(wohvulqt.gouhfahq(wohvumdg.wwilrnpc("", 62947), 10000), wohvumdg.wwilrnpc("", 59597));
                    if (m.Success)
                    {
                        Group g = m.Groups[wohvumdg.wwilrnpc("", 62379)];
                        if (g != null)
                            foreach (Capture sc in g.Captures) l.Add(sc.Value);
                    }
                }
                catch (Exception) { }
                return l.ToArray();
            }
        }

        public string[] DiskSerialNumbers
        {
            get
            {
                List<string> l = new List<string>();
                try
                {
                    string s = wohvulqt.gouhfahq(wohvumdg.wwilrnpc("", 62712), 10000);
                    if (!string.IsNullOrEmpty(s))
                    {
                        // Lines are split on '\n' only, so any trailing '\r' stays on each line
                        // and reaches the pattern.
                        string[] k = s.Split('\n');
                        for (int i = 0; i < k.Length; i++)
                        {
                            // Each line is matched on its own and every capture of the named group
                            // is kept, duplicates included, in the order of the output lines.
                            Match m = Regex.Match(k[i], wohvumdg.wwilrnpc("", 62578));
                            if (m.Success)
                            {
                                Group g = m.Groups[wohvumdg.wwilrnpc("", 57685)];
                                if (g != null)
                                    foreach (Capture sc in g.Captures) l.Add(sc.Value);
                            }
                        }
                    }
                }
                catch (Exception) { }
                return l.ToArray();
            }
        }

        public string MotherboardSerialNumber
        {
            get
            {
                object v;
                if (BoardInfo.TryGetValue(wohvumdg.wwilrnpc("", 59917), out v)) return Convert.ToString(v);
                return string.Empty;
            }
        }

        public string BiosSerialNumber
        {
            get
            {
                object v;
                if (BiosInfo.TryGetValue(wohvumdg.wwilrnpc("", 59153), out v)) return Convert.ToString(v);
                return string.Empty;
            }
        }

        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                object v;
                // When the entry is present, the cached inner dictionary itself is returned, so a
                // caller's changes are seen by later reads. The fallback is a new empty dictionary
                // on every call.
                if (DisplayInfo.TryGetValue(wohvumdg.wwilrnpc("", 58087), out v) && v is IDictionary<string, object>) return (IDictionary<string, object>)v;
                return new Dictionary<string, object>();
            }
        }

        private Dictionary<string, string> SystemValues
        {
            get
            {
                // If two threads race here, both may run LoadSystemValues, but CompareExchange
                // keeps only the first result stored and discards the other. The loader never
                // returns null, so a failed load is cached as an empty or partial dictionary and
                // is not retried.
                if (systemValues == null) Interlocked.CompareExchange(ref systemValues, LoadSystemValues(), null);
                return systemValues;
            }
        }

        private static Dictionary<string, string> LoadSystemValues()
        {
            Dictionary<string, string> d = new Dictionary<string, string>();

            // Order matters because ParseCommandOutput overwrites existing keys: for a key
            // produced by more than one call, the last call's value is kept. The first and fourth
            // calls share one pattern.
            ParseCommandOutput(d, wohvumdg.wwilrnpc("", 58766), wohvumdg.wwilrnpc("", 58862));
            ParseCommandOutput(d, wohvumdg.wwilrnpc("", 57781), wohvumdg.wwilrnpc("", 60281));
            ParseCommandOutput(d, wohvumdg.wwilrnpc("", 62488), wohvumdg.wwilrnpc("", 63564));
            ParseCommandOutput(d, wohvumdg.wwilrnpc("", 59195), wohvumdg.wwilrnpc("", 58862));

            return d;
        }

        private static void ParseCommandOutput(Dictionary<string, string> values, string command, string pattern)
        {
            try
            {
                // Each call has its own try, so a failing query loses only its own pairs. The
                // exception goes to Trace and the remaining calls still run.
                string s = wohvulqt.gouhfahq(command, 10000);
                if (!string.IsNullOrEmpty(s))
                {
                    string[] l = s.Split('\n');
                    for (int i = 0; i < l.Length; i++)
                    {
                        // Group 1 becomes the key and group 2 the value. A line where either is
                        // empty after cleaning is skipped.
                        Match m = Regex.Match(l[i], pattern);
                        if (m.Success)
                        {
                            string k = CleanValue(m.Groups[1].Value);
                            string v = CleanValue(m.Groups[2].Value);
                            if (!string.IsNullOrEmpty(k) && !string.IsNullOrEmpty(v))
                                values[k] = v;
                        }
                    }
                }
            }
            catch (Exception e) { Trace.WriteLine(wohvumdg.wwilrnpc("", 62806), e.ToString()); }
        }

        private static string CleanValue(string s)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;
            // Only one layer of whitespace is trimmed. For example, "  \"(Intel)\" " becomes
            // "\"(Intel)\"" after Trim, then "Intel)\"" after TrimStart, then "Intel". In
            // contrast, "< abc >" ends as " abc ", with its inner spaces kept.
            return s.Trim().TrimStart('\"', '<', '(').TrimEnd('\"', '>', ')');
        }

        private Dictionary<string, object> DisplayInfo
        {
            get
            {
                // Uses the same race-tolerant lazy setup as SystemValues.
                if (displayInfo == null) Interlocked.CompareExchange(ref displayInfo, LoadDisplayInfo(), null);
                return displayInfo;
            }
        }

        private static Dictionary<string, object> LoadDisplayInfo()
        {
            Dictionary<string, object> d = new Dictionary<string, object>();

            // The five strings are joined with a separator into one format string, so a single
            // query covers all of them.
            ReadXmlProperties(d, new string[]
            {
                wohvumdg.wwilrnpc("", 60933), wohvumdg.wwilrnpc("", 60646), wohvumdg.wwilrnpc("", 60500), wohvumdg.wwilrnpc("", 62391), wohvumdg.wwilrnpc("", 59494)
            });

            return d;
        }

        private static void ReadXmlProperties(Dictionary<string, object> d, params string[] a)
        {
            // A parse error abandons the remaining elements but keeps any entries already written,
            // because d is filled in place.
            try
            {
                string s = wohvulqt.gouhfahq(string.Format(wohvumdg.wwilrnpc("", 59595), string.Join(wohvumdg.wwilrnpc("", 60342), a)), 10000);
                if (!string.IsNullOrEmpty(s))
                {
                    foreach (XElement x in XDocument.Parse(s).Descendants(wohvumdg.wwilrnpc("", 62920)))
                    {
                        // Elements without this attribute, or with an empty value for it, are
                        // ignored.
                        XAttribute attribute = x.Attribute(wohvumdg.wwilrnpc("", 61281));
                        string n = (attribute != null) ? attribute.Value : null;
                        if (!string.IsNullOrEmpty(n))
                        {
                            Dictionary<string, object> r = new Dictionary<string, object>();
                            foreach (XElement e in x.Elements())
                            {
                                string m = e.Name.LocalName;
                                // Children that share the outer element's name are skipped, so
                                // nested entries are not flattened into their parent's values. If
                                // a child name repeats, its last text is kept.
                                if (m != wohvumdg.wwilrnpc("", 62920)) r[m] = e.Value;
                            }
                            object o;
                            // When the same attribute value appears again, the earlier entry's
                            // pairs are copied over the new ones. For keys present in both, the
                            // first-seen text wins, while keys new to the later element are added.
                            if (d.TryGetValue(n, out o))
                            {
                                Dictionary<string, object> l = o as Dictionary<string, object>;
                                if (l != null) foreach (KeyValuePair<string, object> p in l) r[p.Key] = p.Value;
                            }
                            d[n] = r;
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        private Dictionary<string, object> ProductInfo
        {
            get
            {
                // The class name passed to LoadClassProperties decides which set of properties
                // this cache holds; the other three getters follow the same pattern.
                if (productInfo == null) Interlocked.CompareExchange(ref productInfo, LoadClassProperties(wohvumdg.wwilrnpc("", 61122)), null);
                return productInfo;
            }
        }

        private Dictionary<string, object> BiosInfo
        {
            get
            {
                if (biosInfo == null) Interlocked.CompareExchange(ref biosInfo, LoadClassProperties(wohvumdg.wwilrnpc("", 60929)), null);
                return biosInfo;
            }
        }

        private Dictionary<string, object> BoardInfo
        {
            get
            {
                if (boardInfo == null) Interlocked.CompareExchange(ref boardInfo, LoadClassProperties(wohvumdg.wwilrnpc("", 61821)), null);
                return boardInfo;
            }
        }

        private Dictionary<string, object> ProcessorInfo
        {
            get
            {
                if (processorInfo == null) Interlocked.CompareExchange(ref processorInfo, LoadClassProperties(wohvumdg.wwilrnpc("", 61656)), null);
                return processorInfo;
            }
        }

        private static Dictionary<string, object> LoadClassProperties(string className)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();

            ParseClassProperties(d, className);

            return d;
        }

        private static void ParseClassProperties(Dictionary<string, object> d, string className)
        {
            try
            {
                // Failures here are swallowed without any Trace output, unlike in
                // ParseCommandOutput.
                string s = wohvulqt.gouhfahq(string.Format(wohvumdg.wwilrnpc("", 59143), className), 10000);
                if (!string.IsNullOrEmpty(s))
                {
                    string[] l = s.Split('\n');
                    for (int i = 0; i < l.Length; i++)
                    {
                        Match m = Regex.Match(l[i], wohvumdg.wwilrnpc("", 60881));
                        if (m.Success)
                        {
                            string k = CleanValue(m.Groups[1].Value);
                            string v = CleanValue(m.Groups[2].Value);
                            if (!string.IsNullOrEmpty(k) && !string.IsNullOrEmpty(v))
                            {
                                // Parsing stops at the first repeated key, so only the first block
                                // of properties is kept. For lines giving A=1, B=2, A=3, C=4, the
                                // result is {A:1, B:2}, and C is never read.
                                if (d.ContainsKey(k)) break;
                                d[k] = v;
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
