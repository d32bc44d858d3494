/*
 * Holds the usage data for one registered key: a license or the error raised for it, plus three
 * counter maps for fields, features and restrictions, each keyed by name and type.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed class LicenseUsageEntry
    {
        private ILicense license;
        private Exception error;
        /// <summary>
        /// The maps are created once in the constructor and never replaced, so they are never null.
        /// Callers add to them directly through the getters, and the collector does so only under
        /// its lock.
        /// </summary>
        private readonly Dictionary<UsageKey, UsageCounter> features;
        private readonly Dictionary<UsageKey, UsageCounter> fields;
        private readonly Dictionary<UsageKey, UsageCounter> restrictions;

        public ILicense License
        {
            get
            {
                return license;
            }
            set
            {
                license = value;
            }
        }

        public Exception Error
        {
            set
            {
                error = value;
            }
        }

        public Dictionary<UsageKey, UsageCounter> Features
        {
            get
            {
                return features;
            }
        }

        public Dictionary<UsageKey, UsageCounter> Fields
        {
            get
            {
                return fields;
            }
        }

        public Dictionary<UsageKey, UsageCounter> Restrictions
        {
            get
            {
                return restrictions;
            }
        }

        public LicenseUsageEntry()
        {
            features = new Dictionary<UsageKey, UsageCounter>();
            fields = new Dictionary<UsageKey, UsageCounter>();
            restrictions = new Dictionary<UsageKey, UsageCounter>();
        }
    }
}
