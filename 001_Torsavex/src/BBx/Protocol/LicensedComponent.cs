/*
 * Pairs a component name with a ComponentConfiguration. Parse splits the input at its first comma:
 * the text before it is the name, and the rest goes to ComponentConfiguration.Parse. For example,
 * "editor, pro, v=3" gives the name "editor", the qualifier "pro" and the version "3". Both
 * setters clear the cached full spec.
 */
using System;
using Torsavex.Licensing;

namespace BBx.Protocol
{
    internal sealed class LicensedComponent
    {

        private string component;
        private ComponentConfiguration configuration;
        private string fullSpec;
        public string Component
        {
            set
            {
                component = value;
                fullSpec = null;
            }
        }
        public ComponentConfiguration Configuration
        {
            get { return configuration; }
            set
            {
                configuration = value;
                fullSpec = null;
            }
        }
        public static LicensedComponent Parse(string s)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }
            if (s.Length == 0)
            {
                throw new ArgumentException("no valid value in empty string.");
            }
            LicensedComponent ret = new LicensedComponent();
            int i = s.IndexOf(',');
            if (i == -1)
            {
                throw new ArgumentException("no comma found in the index string.");
            }
            ret.Component = s.Substring(0, i).Trim();
            // The remainder is not trimmed here; ComponentConfiguration.Parse trims each
            // comma-separated part itself.
            ret.Configuration = ComponentConfiguration.Parse(s.Substring(i + 1));
            return ret;
        }
        internal LicensedComponent() { }
    }
}
