using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// This class contains information for tracking usage.
    /// </summary>
    internal sealed class ApplicationUsage
    {
        #region Usage History
        private ILicense _license;
        private Exception _exception;
        private readonly Dictionary<UsageKey, FeatureUsage> _features;
        private readonly Dictionary<UsageKey, FeatureUsage> _fields;
        private readonly Dictionary<UsageKey, FeatureUsage> _restrictions;

        /// <summary>
        /// Gets or sets the license being validated.
        /// </summary>
        public ILicense License { get => _license; set => _license = value; }

        /// <summary>
        /// Sets the validation exception thrown.
        /// </summary>
        public Exception ValidationException { set => _exception = value; }

        /// <summary>
        /// Gets the feature usage.
        /// </summary>
        public Dictionary<UsageKey, FeatureUsage> Features { get => _features; }

        /// <summary>
        /// Gets the field usage.
        /// </summary>
        public Dictionary<UsageKey, FeatureUsage> Fields { get => _fields; }

        /// <summary>
        /// Gets the restriction usage.
        /// </summary>
        public Dictionary<UsageKey, FeatureUsage> Restrictions { get => _restrictions; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationUsage"/> class.
        /// </summary>
        public ApplicationUsage()
        {
            _features = new Dictionary<UsageKey, FeatureUsage>();
            _fields = new Dictionary<UsageKey, FeatureUsage>();
            _restrictions = new Dictionary<UsageKey, FeatureUsage>();
        }
    }
}
