/*
 * Parses a query string with the static _search pattern into a name, source flags, a value
 * category, an occurrence index, a fallback value and a list of match strings. These are all fixed
 * at construction; only Source, NameSpace, Default and IsRegEx stay settable. ParseValue later
 * turns raw text into a string, int or double according to the category, through GetInt and
 * GetDouble. A query that fails to parse throws ArgumentException from the constructor.
 */
using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace Framework
{
    internal sealed class ValueReporter
    {
        private bool subSource;
        private bool subKeysOnly;
        private bool isWMI;
        private bool isAES;
        private bool isRegex;
        /// <summary>
        /// Category value read by ParseValue; it stays 0 (string) when parseInput takes its first
        /// branch.
        /// </summary>
        private int Type;
        /// <summary>
        /// Occurrence selector behind IsOccuranceOne and IsOccuranceTwo; 0 means neither.
        /// </summary>
        private int Index;
        private string m_name;
        private string m_value;
        private string m_nameSpace;
        private string m_default;
        /// <summary>
        /// An int, a double 1.0 or an empty string, matching the category; null when parseInput
        /// takes its first branch.
        /// </summary>
        private object m_onFail;
        /// <summary>
        /// Filled by parseInput: the WMI name variants first, then each captured match in input
        /// order.
        /// </summary>
        public StringCollection m_matches;

        public string Name
        {
            get { return m_name; }
        }

        public string Source
        {
            set { m_value = value; }
            get { return m_value;  }
        }

        public string NameSpace
        {
            set { m_nameSpace = value; }
            get { return m_nameSpace;  }
        }

        public string Default
        {
            set { m_default = value; }
            get { return m_default; }
        }

        /// <summary>
        /// Type of variable
        ///     0 = String
        ///     1 = Integer
        ///     2 = Float
        /// </summary>
        public int Category
        {
            get { return Type; }
        }

        public object OnFail
        {
            get { return m_onFail; }
        }

        public bool HasSubSource
        {
            get { return subSource || subKeysOnly; }
        }

        public bool OnlySearchKeys
        {
            get {  return subKeysOnly; }
        }
        
        public bool DoWMISearch
        {
            get { return isWMI; }
        }

        public bool DoAES
        {
            get { return isAES;  }
        }

        public bool IsOccuranceOne
        {
            get { return 1 == Index; }
        }

        public bool IsOccuranceTwo
        {
            get { return 2 == Index; }
        }

        public bool IsRegEx
        {
            get {  return isRegex;  }
            set { isRegex = value; }
        }

        public ValueReporter(string query) : this(query, string.Empty)
        {
        }

        public ValueReporter(string query, string nm)
        {
            //Validate input
            if (query == null)
                throw new ArgumentNullException("Recieved an empty query, please ensure the provided value is in the format \"=[SOURCE]'VALUENAME'\"");
            if (nm == null)
                throw new ArgumentNullException("");

            // Source starts empty rather than null; parseInput sets all other state.
            Source = string.Empty;
            m_matches = new StringCollection();
            parseInput(query);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// When GetInt or GetDouble throws, the exception reaches the caller; OnFail is returned
        /// only for a category outside 0 to 2.
        /// </summary>
        public object ParseValue(string val)
        {
            switch (Type)
            {
                case 0:
                    return val;
                case 1:
                    return GetInt(val);
                case 2:
                    return GetDouble(val);
                default:
                    return OnFail;
            }
        }

        /// <summary>
        /// Parses the value int from string into a hex or decimal int
        /// </summary>
        public static int GetInt(string val)
        {
            int value = 0;

            // Plain decimal digits: "42" gives 42; a value beyond int.MaxValue makes int.Parse
            // throw OverflowException.
            if (Regex.IsMatch(val, @"^[0-9]*$"))
            {
                value = int.Parse(val);
            }
            else if (Regex.IsMatch(val, @"0x[0-9]*"))
            {
                // it's a hex value
                value = Convert.ToInt32(val, 16);
            }
            else if (Regex.IsMatch(val, @"0b[01]*$"))
            {
                // It's a binary value
                value = Convert.ToInt32(val.Remove(0, val.LastIndexOf('b') + 1), 2);
            }
            else if (Regex.IsMatch(val, @"0t[01234567]"))
            {
                // It's an octal value
                value = Convert.ToInt32(val.Remove(0, val.LastIndexOf('t') + 1), 8);
            }
            else
            {
                // Signed input such as "-5" matches no branch and ends here.
                throw new ArgumentException("Invalid regular experession match for value", val);
            }
            return value;
        }

        /// <summary>
        /// Parses the value double from string into a hex, decimal or sci double
        /// </summary>
        public static double GetDouble(string val)
        {
            double value = 0;

            // double.Parse uses the current culture, so the decimal separator depends on machine
            // settings.
            value = double.Parse(val);

            return value;
        }

        private void parseInput(string input)
        {
            // ExplicitCapture means only named groups capture, and they are read by name below.
            Match m = _search.Match(input);

            if (!m.Success)
            {
                throw new ArgumentException("Invalid format for value string. Expected format: \"=[SRC]'NAME'\", provided: " + input, nameof(input));
            }

            var val = m.Groups[""].Value;

            // In this branch only the AES and WMI flags are set; Type, Index and m_onFail keep 0,
            // 0 and null.
            if (val.Length > 0)
            {
                isAES = val == "";
                isWMI = val == "";
            }
            else
            {
                // Each recognized source form sets its own flag combination; any other source
                // throws.
                string src = m.Groups[""].Value;
                if (src == "")
                {
                    subSource = true;
                }
                else if (src == "")
                {
                    subKeysOnly = true;
                }
                else if (src == "")
                {
                    isWMI = true;
                    subKeysOnly = true;
                }
                else
                {
                    throw new ArgumentException(string.Format("", input, src), nameof(input));
                }

                string valType = m.Groups[""].Value;
                // Without an explicit type the value is an integer and the fallback comes from the
                // index group, which int.Parse must accept.
                if (valType.Length == 0)
                {
                    Type = 1;
                    string index = m.Groups[""].Value;
                    m_onFail = index == "" ? 1 : int.Parse(index);
                }
                else
                {
                    if (valType == "" || valType == "")
                        valType = "";

                    Type = valType == "" ? 2 : valType == "" ? 0 : 1;
                    if (Type == 2)
                        m_onFail = 1d;
                    else if (Type == 1)
                        m_onFail = 1;
                    else
                        m_onFail = string.Empty;
                }

                string occurance = m.Groups[""].Value;
                Index = occurance == "" ? 2 : occurance == "" ? 1 : 0;
            }

            m_name = m.Groups[""].Value;
            if (isWMI)
            {
                // These WMI name variants go in before the user matches, so they also count in the
                // duplicate check below.
                m_matches.Add("" + m_name);
                m_matches.Add("" + m_name);
            }

            foreach (Capture capture in m.Groups[""].Captures)
            {
                string match = capture.Value;
                // A capture equal to the name or to any earlier entry, WMI variants included,
                // rejects the whole query.
                if (m_matches.Contains(match) || match == m_name)
                    throw new ArgumentException(string.Format("", input, match), nameof(input));

                m_matches.Add(match);
                if (isWMI && match.Length > 1)
                    m_matches.Add("" + match);
            }
        }

        /// <summary>
        /// Compiled once and shared by all instances; IgnorePatternWhitespace lets the pattern
        /// contain layout whitespace.
        /// </summary>
        private static readonly Regex _search = new Regex("", RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
        private static Regex _nameSearch = new Regex("", RegexOptions.Compiled);
    }
}
