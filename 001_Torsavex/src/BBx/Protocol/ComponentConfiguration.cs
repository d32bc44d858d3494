/*
 * Holds a component spec made of a qualifier and optional implementation, configuration, version,
 * partial and aggregate settings, parsed from comma-separated text and written back as a
 * semicolon-separated canonical string. Each setter clears the cached canonical string, so
 * CanonicalSpec rebuilds it on the next read and then reuses it until another setter runs.
 * ToString returns the same string. For example, qualifier "core", implementation "x" and version
 * "2" render as core;impl=x;v=2.
 */
using System;
using System.Text;
using Torsavex.Licensing;


namespace BBx.Protocol
{
    internal sealed class ComponentConfiguration
    {
        private string qualifier;
        private string configuration;
        private string implementation;
        private string version;
        /// <summary>
        /// Cache for CanonicalSpec; null means it must be rebuilt from the fields.
        /// </summary>
        private string canonicalSpec;
        private bool partial;
        private bool aggregate;
        public string Qualifier
        {
            get { return qualifier; }
            set
            {
                qualifier = value;
                canonicalSpec = null;
            }
        }
        public string Configuration
        {
            get { return configuration; }
            set
            {
                configuration = value;
                canonicalSpec = null;
            }
        }
        public string Implementation
        {
            get { return implementation; }
            set
            {
                implementation = value;
                canonicalSpec = null;
            }
        }
        public string Version
        {
            get { return version; }
            set
            {
                version = value;
                canonicalSpec = null;
            }
        }
        public bool Partial
        {
            set
            {
                partial = value;
                canonicalSpec = null;
            }
        }
        public bool Aggregate
        {
            set
            {
                aggregate = value;
                canonicalSpec = null;
            }
        }
        public string CanonicalSpec
        {
            get
            {
                if (canonicalSpec != null)
                {
                    return canonicalSpec;
                }
                StringBuilder sb = new StringBuilder();
                // The qualifier always comes first with no key; a null qualifier, possible only
                // through the internal constructor, adds nothing.
                sb.Append(qualifier);
                // Implementation is left out when null or empty, unlike configuration and version
                // below.
                if (!string.IsNullOrEmpty(implementation))
                {
                    sb.Append(";");
                    sb.Append("impl=");
                    sb.Append(implementation);
                }
                if (configuration != null)
                {
                    sb.Append(";");
                    sb.Append("cfg=");
                    // An empty configuration is written as cfg="" so it stays distinct from an
                    // absent one (null), which is left out entirely.
                    sb.Append(configuration.Length == 0 ? "\"" + configuration + "\"" : configuration);
                }
                if (version != null)
                {
                    sb.Append(";");
                    sb.Append("v=");
                    sb.Append(version.Length == 0 ? "\"" + version + "\"" : version);
                }
                // Flags are written only when true; false and unset look the same in the output.
                if (partial)
                {
                    sb.Append(";");
                    sb.Append("partial=true");
                }
                if (aggregate)
                {
                    sb.Append(";");
                    sb.Append("aggr=true");
                }
                string ret = sb.ToString();
                canonicalSpec = ret;
                return ret;
            }
        }
        /// <summary>
        /// The first comma-separated part, trimmed, becomes the qualifier. Each later part must be
        /// a single key=value pair. Only the whole part is trimmed, so a space before '=' stays in
        /// the key, and the value is taken as is.
        /// </summary>
        public static ComponentConfiguration Parse(string s)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }
            if (s.Length == 0)
            {
                throw new ArgumentException("no valid value in empty string.");
            }
            ComponentConfiguration ret = new ComponentConfiguration();
            string[] parts = s.Split(',');
            string value;
            for (int i = 0; i < parts.Length; i++)
            {
                value = parts[i].Trim();
                if (i == 0)
                {
                    ret.Qualifier = value;
                    continue;
                }
                string[] parts2 = value.Split('=');
                // A value that itself contains '=' splits into more than two pieces and is
                // rejected, as is a part with no '='.
                if (parts2.Length != 2)
                {
                    throw new ArgumentException("invalid key-value pair : " + value);
                }
                string key = parts2[0].ToLowerInvariant();
                switch (key)
                {
                    case "cfg":
                        ret.Configuration = parts2[1];
                        break;
                    case "aggr":
                    case "aggregate":
                        {
                            string s2 = parts2[1];
                            // Only "true" in any letter case sets the flag; any other text, such
                            // as "yes" or "1", sets it to false.
                            ret.Aggregate = "true".Equals(s2, StringComparison.OrdinalIgnoreCase);
                        }
                        break;
                    case "partial":
                        {
                            string s2 = parts2[1];
                            ret.Partial = "true".Equals(s2, StringComparison.OrdinalIgnoreCase);
                        }
                        break;
                    case "v":
                    case "ver":
                    case "version":
                        ret.Version = parts2[1];
                        break;
                    default:
                        // Any key not listed above, such as "impl" or "foo", sets Implementation.
                        // When a key repeats, the last pair wins.
                        ret.Implementation = parts2[1];
                        break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Used by Parse; skips the qualifier null check that the public constructors make.
        /// </summary>
        internal ComponentConfiguration() { }
        public ComponentConfiguration(string qualifier)
        {
            if (qualifier == null)
            {
                throw new ArgumentNullException("qualifier");
            }
            Qualifier = qualifier;
        }
        public ComponentConfiguration(string qualifier, string implementation)
        {
            if (qualifier == null)
            {
                throw new ArgumentNullException("qualifier");
            }
            Qualifier = qualifier;
            Implementation = implementation;
        }
        public override string ToString()
        {
            return CanonicalSpec;
        }
    }
}
