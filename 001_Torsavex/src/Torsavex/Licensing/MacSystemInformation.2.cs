/*
 * Collects macOS hardware and operating-system details by running shell commands and parsing their
 * text or JSON output. Most scalar properties read one or two keys from a shared string
 * dictionary, which LoadSystemProfile builds from several command outputs on first access and then
 * caches. Disk, network-card and display data are loaded separately into their own lazily cached
 * fields. Every loader catches its own exceptions and writes them to Trace, so a failing command
 * yields empty strings, empty arrays or default numbers instead of throwing to the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace Torsavex.Licensing
{
    /// <summary>
    /// The platform attribute lets the platform-compatibility analyzer warn about calls to this
    /// class from code that is not restricted to macOS.
    /// </summary>
    [System.Runtime.Versioning.SupportedOSPlatform("MacOS")]
    internal sealed class MacSystemInformation : ISystemInformation
    {
        /// <summary>
        /// Cache for the merged key/value profile; it stays null until SystemProfile is first read
        /// and is set only once, through Interlocked.CompareExchange.
        /// </summary>
        private Dictionary<string, string> systemProfile;
        /// <summary>
        /// Lazily filled caches for the separate loaders; each stays null until its public property
        /// is first read.
        /// </summary>
        private string[] diskSerialNumbers;
        private string[] ethernetCards;
        private Dictionary<string, object> displayProperties;
        public string OperatingSystem
        {
            get
            {
                // A missing key gives an empty string, never null, so callers can concatenate the
                // result without checks.
                if (SystemProfile.TryGetValue(StringDecoder.Decode("개닋많댉밌볙볎壐奘帑榴礑", 62142), out var value)) return value;
                return string.Empty;
            }
        }

        public string SystemName
        {
            get
            {
                // Any failure of the command collapses to an empty string; the output is trimmed
                // so a trailing newline does not become part of the name.
                try
                {
                    return ShellCommand.Execute(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈柺繪羇研礅猆珒梨橧刄汨洆淲炎硄", 58857), 10000).Trim();
                }
                catch (System.Exception) { }
                return string.Empty;
            }
        }

        public string SystemManufacturer
        {
            get
            {
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈襤簴緕耜礑", 61035), out var value)) return value;
                return string.Empty;
            }
        }

        public string SystemProductName
        {
            get
            {
                // The first key takes priority, and the second key is consulted only when the
                // first is absent from the profile.
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈柺繪羇研礅猆珒梨橧刄汨洆淲炎硄", 58605), out var value)) return value;
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈柺繪羇研礅猆珒梨橧柵毿洆淲炎硄", 57856), out value)) return value;
                return string.Empty;
            }
        }

        public long TotalPhysicalMemory
        {
            get
            {
                // Returns 0 when the key is missing or its text is not a plain integer; for
                // example, a value with a unit suffix fails long.TryParse.
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈柺繪羇研荰琭礑珒梨橧池毾檥橦扝朎畓", 58988), out var value) &&
                    long.TryParse(value, out var result)) return result;
                return 0L;
            }
        }

        public long CurrentMemoryUsage
        {
            get
            {
                // The parsed count is multiplied by 4096, so a stored value of "1000" yields
                // 4,096,000; an unparsable or missing value yields 0.
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈柺繪羇研縁祑珒梨橧檥橦扝朎畓", 57537), out var value) &&
                    long.TryParse(value, out var result)) return result * 4096L;
                return 0L;
            }
        }

        public int ProcessorCount
        {
            get
            {
                // Falls back to 1 rather than 0 when the value is missing or not an integer, so
                // callers dividing by this count never divide by zero.
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈柺繪羇研譃琭礑珒梨橧池毾", 63293), out var value) &&
                    int.TryParse(value, out var result)) return result;
                return 1;
            }
        }

        public int LogicalProcessorCount
        {
            get
            {
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈柺繪羇研奇琭礑珒梨橧池毾", 59893), out var value) &&
                    int.TryParse(value, out var result)) return result;
                return 1;
            }
        }

        public string ProcessorId
        {
            get
            {
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈攦掜畉楥狙绗礑", 61775), out var value)) return value;
                return string.Empty;
            }
        }

        public string ProcessorName
        {
            get
            {
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈攦掞瑏畄楥狙绗礑", 63325), out var value)) return value;
                return string.Empty;
            }
        }

        public string ProcessorType
        {
            get
            {
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈攦掝畉楥狙绗礑", 63207), out var value)) return value;
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈攦掜畉楥狙绗礑", 60551), out value)) return value;
                return string.Empty;
            }
        }

        public string ProcessorArchitecture
        {
            get
            {
                try
                {
                    return ShellCommand.Execute(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈攦掝畉楥狙絡礑斔彁寙扩稢硅掠", 59190), 10000).Trim();
                }
                catch (System.Exception) { }
                return string.Empty;
            }
        }

        public string[] ProcessorFeatures
        {
            get
            {
                // Splitting on single spaces keeps empty entries, so two adjacent spaces in the
                // stored value produce an empty string in the array.
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈攦掜畉楥狙緣礑罈環洍羫", 60600), out var value))
                    return value.Split(' ');
                return new string[0];
            }
        }

        public string[] EthernetCards
        {
            get
            {
                // Two threads may both call LoadEthernetCards, but CompareExchange stores only the
                // first result, and every caller then returns that same array.
                if (ethernetCards == null)
                    System.Threading.Interlocked.CompareExchange(ref ethernetCards, LoadEthernetCards(), null);
                return ethernetCards;
            }
        }

        public string[] DiskSerialNumbers
        {
            get
            {
                if (diskSerialNumbers == null)
                    System.Threading.Interlocked.CompareExchange(ref diskSerialNumbers, LoadDiskSerialNumbers(), null);
                return diskSerialNumbers;
            }
        }
        public string MotherboardSerialNumber
        {
            get
            {
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈憠瑡洊箥朎畓桴汲祐礑", 59180), out var value)) return value;
                return string.Empty;
            }
        }

        public string BiosSerialNumber
        {
            get
            {
                if (SystemProfile.TryGetValue(StringDecoder.Decode("梨橧欙汾洆淲炎硄繘罈耈巁檦桴汲祐礑", 59016), out var value)) return value;
                return string.Empty;
            }
        }

        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                if (displayProperties == null)
                    System.Threading.Interlocked.CompareExchange(ref displayProperties, LoadDisplayProperties(), null);
                return displayProperties;
            }
        }

        /// <summary>
        /// All scalar properties share this one profile, so the shell commands that build it run
        /// only once per instance, however many properties are read.
        /// </summary>
        private Dictionary<string, string> SystemProfile
        {
            get
            {
                if (systemProfile == null)
                    System.Threading.Interlocked.CompareExchange(ref systemProfile, LoadSystemProfile(), null);
                return systemProfile;
            }
        }

        /// <summary>
        /// The sources are merged in order into one dictionary, and each writes with dict[key] =
        /// value, so on a duplicate key the later source, ending with LoadDataType, wins.
        /// </summary>
        private static Dictionary<string, string> LoadSystemProfile()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            ParseKeyValueLines(dict, StringDecoder.Decode("绮礑會桴礨毭瑧殄漢礨罈羇硠", 60537), StringDecoder.Decode("绮礑會桴礨毭瑧殄漢礨罈羇璹攦漢礨罈羇硠", 59214));
            ParseKeyValueLines(dict, StringDecoder.Decode("绮礑會桴礨毭瑧殄漢礨畉楑殓楙焯眰", 57685), StringDecoder.Decode("绮礑會桴礨毭瑧殄漢礨畉楑殓楙焯眰猺珥獨會桴", 57485));
            ParseKeyValueLines(dict, StringDecoder.Decode("绮礑會桴礨毭瑧殄漢礨毿撥洍蠣匬稢挜梫礑", 62694), StringDecoder.Decode("绮礑會桴礨毿撥洍蠣殀筙梫礑", 59570));
            LoadDataType(dict, StringDecoder.Decode("绮礑會桴礨毭瑧殄漢礨想筂黦瑴煣", 59065));
            return dict;
        }

        /// <summary>
        /// Runs the command, then tests each line of its output separately against the pattern,
        /// using capture group 1 as the key and group 2 as the value.
        /// </summary>
        private static void ParseKeyValueLines(Dictionary<string, string> dict, string queryPath, string pattern)
        {
            try
            {
                // Splitting on '\n' alone can leave a trailing '\r' on each line, and CleanValue
                // trims it from the captured groups.
                string[] rawData = ShellCommand.Execute(queryPath, 10000).Split('\n');
                for (int i = 0; i < rawData.Length; ++i)
                {
                    var match = System.Text.RegularExpressions.Regex.Match(rawData[i], pattern);
                    if (match.Success)
                    {
                        string key = CleanValue(match.Groups[1].Value);
                        string value = CleanValue(match.Groups[2].Value);

                        // Lines whose key or value is empty after cleaning are skipped, so they
                        // never overwrite an existing entry with an empty string.
                        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value)) continue;

                        dict[key] = value;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(StringDecoder.Decode("瀏晘昷晦晇昋昂昲", 61757), ex.Message);
            }
        }

        private static void LoadDataType(Dictionary<string, string> dict, string type)
        {
            try
            {
                // The type name is inserted into the command template, and the same name is then
                // used as the property to look up in the parsed JSON.
                JsonObject weaselProduct = JsonParser.Parse(ShellCommand.Execute(string.Format(StringDecoder.Decode("旦旭曠曗曀晿昙昿昋昱旗旯曼昱昋晍旭昝昏旷曪昅旻昙昿映昉昛旐昂昈旼昉旭昝昏旷曪昅旾昋昏映昉昛旐昂昈旼昉李晪晖映晘昷汳昅昕映昉昛旐昂昈旼昉晄晛昝晞晀晗晘昷旲晎映昉昛旐昂昈旼昉旲晛昴昈氂昚晄映昉昛旐昂昈旼昉李晍昭晖晎晃昙映昉昛旐昂昈旼昉虺昖昋昖昍昝星昅昣昚昏昚", 61068), type), 10000)) as JsonObject;

                if (weaselProduct == null) return;
                JsonArray entity = weaselProduct[type] as JsonArray;
                if (entity == null) return;

                // Only the first object in the array is read; any further entries of that data
                // type are ignored.
                JsonObject detail = entity.Items.OfType<JsonObject>().FirstOrDefault();
                if (detail == null) return;

                foreach (var item in detail.Properties)
                {
                    // One property with a fixed name is skipped, and every other property of the
                    // first object is copied into the profile as its string form.
                    if (item.Name == StringDecoder.Decode("晽晘昱旐昒早早昁昂昘昄旻昙昿", 58874))
                        continue;

                    dict[item.Name] = System.Convert.ToString(item.Value);
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(StringDecoder.Decode("晍昴昱映无昋昅昈氂昉昙旐昀昙映晟昄昱映昂旼", 58922), ex.Message);
            }
        }

        /// <summary>
        /// Trims whitespace first and then strips wrapping characters, so "&lt;(x)&gt;" becomes
        /// "x", while "\" x \"" becomes " x " because the inner spaces are not trimmed again.
        /// </summary>
        private static string CleanValue(string input)
        {
            if (string.IsNullOrEmpty(input)) return string.Empty;
            return input.Trim().TrimStart('"', '<', '(').TrimEnd('"', '>', ')');
        }

        /// <summary>
        /// Returns an empty array, never null, when the command fails or the JSON does not have the
        /// expected shape.
        /// </summary>
        private static string[] LoadDiskSerialNumbers()
        {
            List<string> res = new List<string>();

            try
            {
                JsonObject weaselProduct = JsonParser.Parse(ShellCommand.Execute(StringDecoder.Decode("晽晘旐昀昙映晟晍旉昗昃昋星昅昣昚旇昗昙旇昍昕旾旦旭早攦掝畉楥狙笠旲昄昱晉晇昋昂昲昶昄昱映昄昬昕昋昱", 58935), 10000)) as JsonObject;

                // The pattern test fails when the parse result is null or the key does not hold an
                // array, and either case returns an empty list.
                if (!(weaselProduct?[StringDecoder.Decode("攦掝畉楥狙", 61532)] is JsonArray child)) return res.ToArray();
                foreach (var child2 in child.Items.OfType<JsonObject>())
                {
                    string serialNumber = child2[StringDecoder.Decode("繘瑨猺珥", 57566)] as string;
                    JsonArray child3 = child2[StringDecoder.Decode("攦掜畉楝挥", 59781)] as JsonArray;
                    // An entry contributes only when it has a non-empty string under the first key
                    // and an array under the second; the values added come from the inner objects,
                    // not from that first string.
                    if (string.IsNullOrEmpty(serialNumber)) continue;
                    if (child3 == null) continue;
                    foreach (var child4 in child3.Items.OfType<JsonObject>())
                    {
                        string driveLetter = child4[StringDecoder.Decode("攁掜畉楥狙笠携", 59414)] as string;
                        if (!string.IsNullOrEmpty(driveLetter)) res.Add(driveLetter);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(StringDecoder.Decode("晴昄晛昚晝昴昻昗旐猺", 61133), ex.Message);
            }

            return res.ToArray();
        }

        private static string[] LoadEthernetCards()
        {
            List<string> res = new List<string>();

            try
            {
                // Only the first regex match over the whole output is used; the values come from
                // the repeated captures of one named group inside that match.
                Match match = System.Text.RegularExpressions.Regex.Match(ShellCommand.Execute(StringDecoder.Decode("晛必昛昕映昪昗旐昀昙映晟晍旄昿昅昈昄昂昙星昅昣昚", 62792), 10000),
                    StringDecoder.Decode("淲硄汿晉旐永昊畓挥昭昄昉昈昹旾是畉明昀昷昏昕擣旒昕昹昛昱旾是畉明昀昷昏昕擣旒昕昹昛昱昕曨", 57544));
                if (match.Success)
                {
                    // Indexing Groups by name returns a Group object even when the pattern has no
                    // such group; in that case the group captured nothing and no values are added.
                    Group group = match.Groups[StringDecoder.Decode("旦旭", 59725)];
                    if (group != null)
                    {
                        // Capture enumeration is done by hand, with a disposal check in finally,
                        // which has the same effect as a foreach loop over group.Captures.
                        System.Collections.IEnumerator enumerator3 = group.Captures.GetEnumerator();
                        try
                        {
                            while (enumerator3.MoveNext())
                            {
                                var current = (System.Text.RegularExpressions.Capture)enumerator3.Current;
                                res.Add(current.Value);
                            }
                        }
                        finally
                        {
                            if (enumerator3 is System.IDisposable disposable) disposable.Dispose();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(StringDecoder.Decode("暼晨擼曉晆星映昋昅晟昕旱昉昙旐", 58203), ex.Message);
            }

            return res.ToArray();
        }

        /// <summary>
        /// Builds one entry per display object, keyed by its identifier, whose value is a string
        /// dictionary of all that object's properties, the identifier included.
        /// </summary>
        private static Dictionary<string, object> LoadDisplayProperties()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();

            try
            {
                JsonObject weaselProduct = JsonParser.Parse(ShellCommand.Execute(StringDecoder.Decode("晽晘旐昀昙映晟晍旉昗昃昋早昋昊旾旦旭旿晐昶晉旾旻昆昄昏昕昉晐昻晐昻旾旰昋映昅昈氂昐昋昬映旙昀昙晟星昅昣昚", 57413), 10000)) as JsonObject;

                if (weaselProduct?[StringDecoder.Decode("旰昗昄昗晾星昅昣昚", 57667)] is JsonArray child)
                {
                    foreach (var child2 in child.Items.OfType<JsonObject>())
                    {
                        string identifier = child2[StringDecoder.Decode("旰昗昄昗晼映昋昄昑昗昘昄", 59798)] as string;
                        // Objects without a non-empty identifier are skipped, because there would
                        // be no key to store them under.
                        if (string.IsNullOrEmpty(identifier)) continue;

                        Dictionary<string, string> res = new Dictionary<string, string>();
                        foreach (var item in child2.Properties)
                        {
                            res[item.Name] = System.Convert.ToString(item.Value);
                        }

                        // If two objects share an identifier, the later one replaces the earlier
                        // one's dictionary.
                        result[identifier] = res;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(StringDecoder.Decode("晝昲昱映昪昗昷", 63078), ex.Message);
            }

            return result;
        }
    }
}
