/*
 * Tracks licenses by path and counts restriction outcomes reported for them. LicenseRetrieved and
 * ExceptionOccured create the entry for a path. Update then receives positional notification
 * arguments and adds to that entry's passed, failed or invalid tally. _locker guards the
 * dictionary and the tallies inside each entry. A notification whose tracking id has no entry is
 * dropped.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed class LicenseStore : ObjectStore, IObjectListener
    {
        // Storing licenses.
        private object _locker;
        /// <summary>
        /// Keyed by license path. The trackingId sent to Update and the path given to GetState must
        /// equal this key to be found.
        /// </summary>
        private Dictionary<string, LicenseFeature> _licenses;
        public IEnumerable<LicenseFeature> Licenses { get { return _licenses.Values; } }

        public LicenseStore()
            : base()
        {
            _locker = new object();
            _licenses = new Dictionary<string, LicenseFeature>();
        }

        /// <summary>
        /// Overwrites any existing entry for the path, so restriction counts recorded for an
        /// earlier load of that path are discarded.
        /// </summary>
        public void LicenseRetrieved(string licensePath, ILicense license)
        {
            LicenseFeature feature = new LicenseFeature();

            feature.FeatureInfo = license;

            lock (_locker)
            {
                _licenses[licensePath] = feature;
            }
        }

        /// <summary>
        /// Stores an entry holding only the exception. GetState then returns null for this path,
        /// because FeatureInfo is null.
        /// </summary>
        public void ExceptionOccured(string licensePath, Exception exception)
        {
            LicenseFeature feature = new LicenseFeature();

            feature.Exception = exception;

            lock (_locker)
            {
                _licenses[licensePath] = feature;
            }
        }

        /// <summary>
        /// Positional arguments: type, tracking id, code, description. Missing positions stay null,
        /// and a non-string value throws InvalidCastException.
        /// </summary>
        public void Update(IObservableObject sender, params object[] args)
        {
            string type = null, trackingId = null, code = null, description = null;

            if (args != null && args.Length > 0)
            {
                if (args.Length > 0)
                    type = (string)args[0];

                if (args.Length > 1)
                    trackingId = (string)args[1];

                if (args.Length > 2)
                    code = (string)args[2];

                if (args.Length > 3)
                    description = (string)args[3];
            }

            // A null or unrecognised type matches no case, so the notification is ignored.
            switch (type)
            {
                case "passed":
                    this.RestrictionPassed(trackingId, code, description);
                    break;

                case "failed":
                    this.RestrictionFailed(trackingId, code, description);
                    break;

                case "invalid":
                    this.RestrictionInvalid(trackingId, code, description);
                    break;
            }
        }

        #region Update State

        /// <summary>
        /// Example: two "passed" notifications with the same tracking id, code and description
        /// produce one dictionary entry with RequestCount 2. A different description produces a
        /// separate entry.
        /// </summary>
        private void RestrictionPassed(string trackingId, string code, string description)
        {
            LicenseFeature feature = this.GetLicense(trackingId);

            if (feature == null || code == null || description == null)
                return;

            RestrictionResult result = new RestrictionResult(code, description);

            lock (_locker)
            {
                RestrictionEvent restrictionEvent;

                // The lookup and insert run under one lock, so two concurrent reports cannot
                // create duplicate events for the same result.
                if (!feature.RulesPassed.TryGetValue(result, out restrictionEvent))
                {
                    restrictionEvent = new RestrictionEvent(trackingId, Environment.MachineName);
                    feature.RulesPassed[result] = restrictionEvent;
                }

                restrictionEvent.IncrementRequestCount();
            }
        }

        private void RestrictionFailed(string trackingId, string code, string description)
        {
            LicenseFeature feature = this.GetLicense(trackingId);

            if (feature == null || code == null || description == null)
                return;

            RestrictionResult result = new RestrictionResult(code, description);

            lock (_locker)
            {
                RestrictionEvent restrictionEvent;

                if (!feature.RulesFailed.TryGetValue(result, out restrictionEvent))
                {
                    restrictionEvent = new RestrictionEvent(trackingId, Environment.MachineName);
                    feature.RulesFailed[result] = restrictionEvent;
                }

                restrictionEvent.IncrementRequestCount();
            }
        }

        private void RestrictionInvalid(string trackingId, string code, string description)
        {
            LicenseFeature feature = this.GetLicense(trackingId);

            if (feature == null || code == null || description == null)
                return;

            RestrictionResult result = new RestrictionResult(code, description);

            lock (_locker)
            {
                RestrictionEvent restrictionEvent;

                if (!feature.RulesInvalid.TryGetValue(result, out restrictionEvent))
                {
                    restrictionEvent = new RestrictionEvent(trackingId, Environment.MachineName);
                    feature.RulesInvalid[result] = restrictionEvent;
                }

                restrictionEvent.IncrementRequestCount();
            }
        }

        #endregion

        #region License Storage

        /// <summary>
        /// A null id returns null before taking the lock, because Dictionary rejects null keys.
        /// </summary>
        private LicenseFeature GetLicense(string trackingId)
        {
            LicenseFeature license = null;

            if (trackingId == null)
                return null;

            lock (_locker)
            {
                if (_licenses.TryGetValue(trackingId, out license))
                {
                    return license;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the stored license's Id. It returns null when the path is unknown or the entry
        /// holds only an exception.
        /// </summary>
        public string GetState(string path)
        {
            LicenseFeature feature = this.GetLicense(path);

            if (feature == null || feature.FeatureInfo == null)
                return null;

            return feature.FeatureInfo.Id;
        }

        #endregion
    }
}
