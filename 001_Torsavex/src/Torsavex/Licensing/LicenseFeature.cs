/*
 * Holds the per-license state that LicenseStore records: the loaded license, or the exception that
 * stopped it from loading. It also keeps three tallies of restriction outcomes (passed, failed and
 * invalid), each keyed by result.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class LicenseFeature
    {
        private ILicense _license;
        private Exception _exception;
        /// <summary>
        /// Keys are RestrictionResult values compared by code and description, so repeated reports
        /// of the same outcome share one RestrictionEvent.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<RestrictionResult, RestrictionEvent> _rulesPassed;
        private readonly System.Collections.Generic.Dictionary<RestrictionResult, RestrictionEvent> _rulesFailed;
        private readonly System.Collections.Generic.Dictionary<RestrictionResult, RestrictionEvent> _rulesInvalid;

        public ILicense FeatureInfo
        {
            get { return _license; }
            set { _license = value; }
        }

        public Exception Exception
        {
            // Write-only: the exception can be stored here but not read back through this type.
            set { _exception = value; }
        }

        public System.Collections.Generic.Dictionary<RestrictionResult, RestrictionEvent> RulesPassed
        {
            get { return _rulesPassed; }
        }

        public System.Collections.Generic.Dictionary<RestrictionResult, RestrictionEvent> RulesFailed
        {
            get { return _rulesFailed; }
        }

        public System.Collections.Generic.Dictionary<RestrictionResult, RestrictionEvent> RulesInvalid
        {
            get { return _rulesInvalid; }
        }

        /// <summary>
        /// All three dictionaries are created here and are readonly, so they are never null.
        /// Callers add to them directly through the getters.
        /// </summary>
        public LicenseFeature()
        {
            _rulesPassed = new System.Collections.Generic.Dictionary<RestrictionResult, RestrictionEvent>();
            _rulesFailed = new System.Collections.Generic.Dictionary<RestrictionResult, RestrictionEvent>();
            _rulesInvalid = new System.Collections.Generic.Dictionary<RestrictionResult, RestrictionEvent>();
        }
    }
}
