/*
 * Exposes read-only properties for the xcjfowcu base, each pulling one value out of text returned
 * by xcjfowdh.aepytfff. Six caches back most properties: a string map built by regex-matching
 * lines from four calls, a map of named sections parsed from one XML result, and four detail maps
 * each built from one formatted call. Each cache is filled on first access through
 * Interlocked.CompareExchange, and later reads reuse it. Loading swallows or traces exceptions,
 * and most properties fall back to an empty string, zero or an empty collection when a key is
 * absent or text does not parse.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace HardwareId
{
    sealed class xcjfowjp : xcjfowcu
    {
        /// <summary>
        /// Cache behind KeyValues: null until first read, then it holds the merged matches from all
        /// four calls in LoadKeyValues.
        /// </summary>
        Dictionary<string, string> keyValues;
        /// <summary>
        /// Maps each section name to a Dictionary of child element names and text, and wyptfggd is
        /// its only reader.
        /// </summary>
        Dictionary<string, object> xmlSections;
        /// <summary>
        /// The four detail caches each come from LoadDetails with their own name argument:
        /// FirstDetails feeds wyptfgfn, wyptfgfo and wyptfgfp, SecondDetails feeds wyptfggc,
        /// ThirdDetails feeds wyptfggb, and FourthDetails feeds wyptfgfs and wyptfgfu.
        /// </summary>
        Dictionary<string, object> firstDetails;
        Dictionary<string, object> secondDetails;
        Dictionary<string, object> thirdDetails;
        Dictionary<string, object> fourthDetails;

        public string wyptfgfl
        {
            get
            {
                string value;
                // The property tries two single keys in order and returns the first one found,
                // then falls back to a value built from two further keys.
                if (KeyValues.TryGetValue(xcjfowkc.mpsvpjxl("", 59494), out value))
                {
                    return value;
                }
                if (KeyValues.TryGetValue(xcjfowkc.mpsvpjxl("", 61655), out value))
                {
                    return value;
                }
                // The joined form is used only when both parts exist. If the second key is
                // missing, the property returns an empty string rather than the first part alone.
                if (KeyValues.TryGetValue(xcjfowkc.mpsvpjxl("", 60151), out value))
                {
                    string second;
                    if (KeyValues.TryGetValue(xcjfowkc.mpsvpjxl("", 59798), out second))
                    {
                        return value + xcjfowkc.mpsvpjxl("", 58074) + second;
                    }
                }
                return string.Empty;
            }
        }

        public string wyptfgfm
        {
            get
            {
                try
                {
                    // This value is not cached, so each read calls xcjfowdh.aepytfff again. Trim
                    // drops surrounding whitespace and line breaks, and any exception yields an
                    // empty string.
                    return xcjfowdh.aepytfff(xcjfowkc.mpsvpjxl("", 57682), 10000).Trim();
                }
                catch (Exception)
                {
                }
                return string.Empty;
            }
        }

        public string wyptfgfn
        {
            get
            {
                object value;
                if (FirstDetails.TryGetValue(xcjfowkc.mpsvpjxl("", 57763), out value))
                {
                    // Detail values are stored as strings by ParseDetails, so Convert.ToString
                    // just returns the stored text.
                    return Convert.ToString(value);
                }
                return string.Empty;
            }
        }

        public string wyptfgfo
        {
            get
            {
                object value;
                if (FirstDetails.TryGetValue(xcjfowkc.mpsvpjxl("", 59468), out value))
                {
                    return Convert.ToString(value);
                }
                return string.Empty;
            }
        }

        public string wyptfgfp
        {
            get
            {
                object value;
                if (FirstDetails.TryGetValue(xcjfowkc.mpsvpjxl("", 58231), out value))
                {
                    return Convert.ToString(value);
                }
                return string.Empty;
            }
        }

        public long wyptfgfq
        {
            get
            {
                long number;
                string text;
                // The parsed number is multiplied by 1024; for example, "8192" gives 8388608. A
                // missing key or text that is not a whole number gives 0.
                if (KeyValues.TryGetValue(xcjfowkc.mpsvpjxl("", 62524), out text))
                {
                    if (long.TryParse(text, out number))
                    {
                        return number * 1024;
                    }
                }
                return 0;
            }
        }

        public long wyptfgfr
        {
            get
            {
                long number;
                string text;
                // This works the same way as wyptfgfq with a different key.
                if (KeyValues.TryGetValue(xcjfowkc.mpsvpjxl("", 61288), out text))
                {
                    if (long.TryParse(text, out number))
                    {
                        return number * 1024;
                    }
                }
                return 0;
            }
        }

        public int wyptfgfs
        {
            get
            {
                int number;
                string text;
                // KeyValues is checked first. If the key is absent or is not an integer, the
                // property falls back to FourthDetails, where Convert.ToInt32 throws
                // FormatException on non-numeric text, and this getter does not catch it.
                if (KeyValues.TryGetValue(xcjfowkc.mpsvpjxl("", 61801), out text))
                {
                    if (int.TryParse(text, out number))
                    {
                        return number;
                    }
                }
                object value;
                if (FourthDetails.TryGetValue(xcjfowkc.mpsvpjxl("", 62373), out value))
                {
                    return Convert.ToInt32(value);
                }
                return 0;
            }
        }

        public int wyptfgft
        {
            // This always returns the same value as wyptfgfs.
            get { return wyptfgfs; }
        }

        public string wyptfgfu
        {
            get
            {
                object value;
                if (FourthDetails.TryGetValue(xcjfowkc.mpsvpjxl("", 57379), out value))
                {
                    return Convert.ToString(value);
                }
                return string.Empty;
            }
        }

        public string wyptfgfv
        {
            get
            {
                string value;
                if (KeyValues.TryGetValue(xcjfowkc.mpsvpjxl("", 58379), out value))
                {
                    return value;
                }
                return string.Empty;
            }
        }

        public string wyptfgfw
        {
            get
            {
                string value;
                if (KeyValues.TryGetValue(xcjfowkc.mpsvpjxl("", 60867), out value))
                {
                    return value;
                }
                return string.Empty;
            }
        }

        public string wyptfgfx
        {
            get
            {
                try
                {
                    return xcjfowdh.aepytfff(xcjfowkc.mpsvpjxl("", 60596), 10000).Trim();
                }
                catch (Exception)
                {
                }
                return string.Empty;
            }
        }

        public string[] wyptfgfy
        {
            get
            {
                string value;
                if (KeyValues.TryGetValue(xcjfowkc.mpsvpjxl("", 63420), out value))
                {
                    // Splitting on single spaces keeps empty entries, so "a  b" gives three
                    // elements: "a", "" and "b". CleanValue has already trimmed the ends, so no
                    // entries come from leading or trailing spaces.
                    return value.Split(' ');
                }
                return new string[0];
            }
        }

        public string[] wyptfgfz
        {
            get
            {
                List<string> results = new List<string>();
                try
                {
                    // Only the first match in the whole returned text is used. Every capture of
                    // the named group is collected, so a group repeated by a quantifier yields
                    // several entries. An exception leaves the list empty.
                    Match match = Regex.Match(xcjfowdh.aepytfff(xcjfowkc.mpsvpjxl("", 61965), 10000),
                        xcjfowkc.mpsvpjxl("", 59708));
                    if (match.Success)
                    {
                        // If the name is not defined in the pattern, the Groups indexer returns an
                        // unsuccessful group whose Captures collection is empty, so the loop adds
                        // nothing.
                        Group group = match.Groups[xcjfowkc.mpsvpjxl("", 58770)];
                        if (group != null)
                        {
                            foreach (Capture capture in group.Captures)
                                results.Add(capture.Value);
                        }
                    }
                }
                catch (Exception)
                {
                }
                return results.ToArray();
            }
        }

        public string[] wyptfgga
        {
            get
            {
                List<string> results = new List<string>();
                try
                {
                    string output = xcjfowdh.aepytfff(xcjfowkc.mpsvpjxl("", 63282), 10000);
                    if (!string.IsNullOrEmpty(output))
                    {
                        // Unlike wyptfgfz, this matches line by line and collects the captures of
                        // every matching line in output order. Splitting on '\n' leaves any '\r'
                        // at the end of each line, so the pattern sees it.
                        string[] lines = output.Split('\n');
                        for (int i = 0; i < lines.Length; i++)
                        {
                            Match match = Regex.Match(lines[i], xcjfowkc.mpsvpjxl("", 63459));
                            if (match.Success)
                            {
                                Group group = match.Groups[xcjfowkc.mpsvpjxl("", 62003)];
                                if (group != null)
                                {
                                    foreach (Capture capture in group.Captures)
                                        results.Add(capture.Value);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                return results.ToArray();
            }
        }

        public string wyptfggb
        {
            get
            {
                object value;
                if (ThirdDetails.TryGetValue(xcjfowkc.mpsvpjxl("", 59292), out value))
                {
                    return Convert.ToString(value);
                }
                return string.Empty;
            }
        }

        public string wyptfggc
        {
            get
            {
                object value;
                if (SecondDetails.TryGetValue(xcjfowkc.mpsvpjxl("", 59149), out value))
                {
                    return Convert.ToString(value);
                }
                return string.Empty;
            }
        }

        public IDictionary<string, object> wyptfggd
        {
            get
            {
                object value;
                // If the key is absent, a new empty dictionary is returned on each call, and
                // changes to it are lost. A section that is found is the cached instance itself,
                // so changes a caller makes to it persist.
                if (XmlSections.TryGetValue(xcjfowkc.mpsvpjxl("", 59628), out value))
                {
                    if (value is IDictionary<string, object>)
                    {
                        return (IDictionary<string, object>)value;
                    }
                }
                return new Dictionary<string, object>();
            }
        }

        Dictionary<string, string> KeyValues
        {
            get
            {
                // LoadKeyValues runs before the exchange, so two threads reading for the first
                // time may both load. Only the first stored map is kept, and both threads return
                // that one.
                if (keyValues == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref keyValues, LoadKeyValues(), null);
                }
                return keyValues;
            }
        }

        static Dictionary<string, string> LoadKeyValues()
        {
            // All four calls fill one map, and target[key] overwrites, so for a key found by
            // several calls the last call wins. The first and fourth calls use the same pattern.
            Dictionary<string, string> values = new Dictionary<string, string>();
            ParseCommandOutput(values, xcjfowkc.mpsvpjxl("", 58433), xcjfowkc.mpsvpjxl("", 62559));
            ParseCommandOutput(values, xcjfowkc.mpsvpjxl("", 60299), xcjfowkc.mpsvpjxl("", 58820));
            ParseCommandOutput(values, xcjfowkc.mpsvpjxl("", 62546), xcjfowkc.mpsvpjxl("", 58583));
            ParseCommandOutput(values, xcjfowkc.mpsvpjxl("", 61287), xcjfowkc.mpsvpjxl("", 62559));
            return values;
        }

        static void ParseCommandOutput(Dictionary<string, string> target, string command, string pattern)
        {
            try
            {
                // Each line is matched against the pattern. Group 1 becomes the key and group 2
                // the value, both cleaned, and a pair with either side empty is dropped. Within
                // one output, a later line overwrites an earlier line with the same key.
                string output = xcjfowdh.aepytfff(command, 10000);
                if (!string.IsNullOrEmpty(output))
                {
                    string[] lines = output.Split('\n');
                    for (int i = 0; i < lines.Length; i++)
                    {
                        Match match = Regex.Match(lines[i], pattern);
                        if (match.Success)
                        {
                            string key = CleanValue(match.Groups[1].Value), value = CleanValue(match.Groups[2].Value);
                            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                            {
                                target[key] = value;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // On failure, entries already added stay, the error is traced, and LoadKeyValues
                // goes on with its next call.
                Trace.WriteLine(xcjfowkc.mpsvpjxl("", 59064), exception.ToString());
            }
        }

        static string CleanValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            // Whitespace is trimmed only once, before the other characters. So "  (abc)  " becomes
            // "abc", and mixed wrappers such as ("a") become a. Spaces inside the quotes remain,
            // as in " a " taken from the quoted form "\" a \"".
            return value.Trim().TrimStart('"', '<', '(').TrimEnd('"', '>', ')');
        }

        Dictionary<string, object> XmlSections
        {
            get
            {
                if (xmlSections == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref xmlSections, LoadXmlSections(), null);
                }
                return xmlSections;
            }
        }

        static Dictionary<string, object> LoadXmlSections()
        {
            Dictionary<string, object> sections = new Dictionary<string, object>();
            // Five names go into a single call, joined by a separator and placed into a format
            // string inside ParseXmlSections.
            ParseXmlSections(sections, xcjfowkc.mpsvpjxl("", 58827),
                xcjfowkc.mpsvpjxl("", 63385), xcjfowkc.mpsvpjxl("", 60301), xcjfowkc.mpsvpjxl("", 58095),
                xcjfowkc.mpsvpjxl("", 62210));
            return sections;
        }

        static void ParseXmlSections(Dictionary<string, object> target, params string[] names)
        {
            try
            {
                string output = xcjfowdh.aepytfff(string.Format(
                    xcjfowkc.mpsvpjxl("", 58876), string.Join(xcjfowkc.mpsvpjxl("", 61821), names)),
                    10000);
                // XDocument.Parse throws on malformed text before any section is added, and the
                // empty catch then leaves the map empty.
                if (!string.IsNullOrEmpty(output))
                {
                    // Each descendant with this element name that has a non-empty attribute
                    // becomes a section. Nested elements with the same name are skipped as entries
                    // of their parent but are still visited as sections of their own.
                    foreach (XElement element in XDocument.Parse(output).Descendants(
                        (XName)xcjfowkc.mpsvpjxl("", 58253)))
                    {
                        XAttribute attribute = element.Attribute((XName)xcjfowkc.mpsvpjxl("", 63381));
                        string sectionName = attribute == null ? null : attribute.Value;
                        if (!string.IsNullOrEmpty(sectionName))
                        {
                            // child.Value joins all descendant text of the child, so nested markup
                            // collapses into one string. If a child name repeats within one
                            // section, the later child's text wins.
                            Dictionary<string, object> section = new Dictionary<string, object>();
                            foreach (XElement child in element.Elements())
                            {
                                string childName = child.Name.LocalName;
                                if (childName != xcjfowkc.mpsvpjxl("", 58253))
                                {
                                    section[childName] = child.Value;
                                }
                            }
                            object existing;
                            // When a section name appears again, the earlier entries are copied
                            // over the new section. So for a key present in both, the value seen
                            // first is kept, while keys found only in the new section are added.
                            if (target.TryGetValue(sectionName, out existing))
                            {
                                Dictionary<string, object> existingSection = existing as Dictionary<string, object>;
                                if (existingSection != null)
                                {
                                    foreach (KeyValuePair<string, object> pair in existingSection)
                                    {
                                        section[pair.Key] = pair.Value;
                                    }
                                }
                            }
                            target[sectionName] = section;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        Dictionary<string, object> FirstDetails
        {
            get
            {
                if (firstDetails == null)
                {
                    // This uses the same lazy, first-writer-wins publication as KeyValues, with
                    // its own name argument.
                    System.Threading.Interlocked.CompareExchange(ref firstDetails, LoadDetails(xcjfowkc.mpsvpjxl("", 60644)), null);
                }
                return firstDetails;
            }
        }

        Dictionary<string, object> SecondDetails
        {
            get
            {
                if (secondDetails == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref secondDetails, LoadDetails(xcjfowkc.mpsvpjxl("", 62571)), null);
                }
                return secondDetails;
            }
        }

        Dictionary<string, object> ThirdDetails
        {
            get
            {
                if (thirdDetails == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref thirdDetails, LoadDetails(xcjfowkc.mpsvpjxl("", 63462)), null);
                }
                return thirdDetails;
            }
        }

        Dictionary<string, object> FourthDetails
        {
            get
            {
                if (fourthDetails == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref fourthDetails, LoadDetails(xcjfowkc.mpsvpjxl("", 58226)), null);
                }
                return fourthDetails;
            }
        }

        /// <summary>
        /// The map is built fully before it is returned, so the CompareExchange in the detail
        /// caches never publishes a half-filled dictionary.
        /// </summary>
        static Dictionary<string, object> LoadDetails(string name)
        {
            Dictionary<string, object> details = new Dictionary<string, object>();
            ParseDetails(details, name);
            return details;
        }

        static void ParseDetails(Dictionary<string, object> target, string name)
        {
            try
            {
                // The name is inserted into a format string to build the argument passed to
                // xcjfowdh.aepytfff.
                string output = xcjfowdh.aepytfff(string.Format(xcjfowkc.mpsvpjxl("", 61454), name), 10000);
                if (!string.IsNullOrEmpty(output))
                {
                    string[] lines = output.Split('\n');
                    for (int i = 0; i < lines.Length; i++)
                    {
                        Match match = Regex.Match(lines[i], xcjfowkc.mpsvpjxl("", 57495));
                        if (match.Success)
                        {
                            string key = CleanValue(match.Groups[1].Value), value = CleanValue(match.Groups[2].Value);
                            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                            {
                                // Unlike ParseCommandOutput, a repeated key ends parsing
                                // altogether. Only the lines before the first duplicate are kept.
                                // For example, keys A, B, A, C give just A and B, so output with
                                // several records keeps only the first record's fields.
                                if (target.ContainsKey(key))
                                {
                                    return;
                                }
                                target[key] = value;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
