using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Keeps track of application usage information.
    /// </summary>
    internal sealed class UsageTracker : kqvrbsxc, IObjectListener
    {
        #region Private Variables

        // Guards access to the usage snapshot.
        private object _syncRoot;

        // This contains a snapshot of the "current" application usage.
        private Dictionary<string, ApplicationUsage> _usageSnapshot;

        #endregion

        #region Public Properties
        /// <summary>
        /// Snapshot of the current application usage.
        /// </summary>
        public IEnumerable<ApplicationUsage> Usages
        {
            get
            {
                lock (_syncRoot)
                {
                    return new ReadOnlyCollection<ApplicationUsage>(new List<ApplicationUsage>(_usageSnapshot.Values));
                }
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="UsageTracker"/> class.
        /// </summary>
        public UsageTracker()
        {
            _syncRoot = new object();
            _usageSnapshot = new Dictionary<string, ApplicationUsage>();
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Notifies when an observed object is validated.
        /// </summary>
        /// <param name="source">The unique identifier of the application being validated.</param>
        /// <param name="license">The license that has been successfully validated.</param>
        public void OnLicenseValidated(String source, ILicense license)
        {
            // Add this validated license to our application usage.
            if (license == null) return;
            lock (_syncRoot)
            {
                if (_usageSnapshot.ContainsKey(source)) return;
                ApplicationUsage usage = new ApplicationUsage();
                _usageSnapshot.Add(source, usage);
                usage.License = license;
            }
        }

        /// <summary>
        /// Notifies when an observed object has a validation exception.
        /// </summary>
        /// <param name="source">The unique identifier of the application being validated.</param>
        /// <param name="exception">The license validation exception.</param>
        public void OnLicenseException(String source, Exception exception)
        {
            // Add this validation exception to our application usage.
            if (exception == null) return;
            lock (_syncRoot)
            {
                if (_usageSnapshot.ContainsKey(source)) return;
                ApplicationUsage usage = new ApplicationUsage();
                _usageSnapshot.Add(source, usage);
                usage.ValidationException = exception;
            }
        }

        /// <summary>
        /// Notifies a featurelistener when an observed object changed.
        /// </summary>
        /// <param name="validatable">The observable object changed.</param>
        /// <param name="args">The object change arguments.</param>
        public void Update(IObservableObject validatable, params object[] args)
        {
            // Expected three arguments.
            if (args.Length != 3) return;

            string applicationId = (string)args[0];
            string featureId = (string)args[1];
            string licenseCode = (string)args[2];
            if (validatable is Field)
                // Update the field usage.
                UpdateFieldUsage(licenseCode, applicationId, featureId);
            else if (validatable is Feature)
                // Update the feature usage.
                UpdateFeatureUsage(licenseCode, applicationId, featureId);
            else if (validatable is Restriction)
                // Update the restriction usage.
                UpdateRestrictionUsage(licenseCode, applicationId, featureId);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Notify our usage when fields or validated.
        /// </summary>
        /// <param name="source">The unique identifier of the application being validated.</param>
        /// <param name="applicationId">The unique identifier of the application being validated.</param>
        /// <param name="featureId">The unique identifier of the feature being validated.</param>
        private void UpdateFieldUsage(string source, string applicationId, string featureId)
        {
            // You can't update your application usage if you null usage information.
            lock (_syncRoot)
            {
                ApplicationUsage usageInformation = GetUsage(source);
                if (usageInformation == null) return;
                UsageKey id = new UsageKey(applicationId, featureId);
                FeatureUsage usage;
                if (!usageInformation.Fields.TryGetValue(id, out usage))
                {
                    usage = new FeatureUsage(id.ApplicationId, id.FeatureId);
                    usageInformation.Fields.Add(id, usage);
                }
                usage.RecordUsage();
            }
        }

        /// <summary>
        /// Notify our usage when features are validated.
        /// </summary>
        /// <param name="source">The unique identifier of the application being validated.</param>
        /// <param name="applicationId">The unique identifier of the application being validated.</param>
        /// <param name="featureId">The unique identifier of the feature being validated.</param>
        private void UpdateFeatureUsage(string source, string applicationId, string featureId)
        {
            // You can't update your application usage if you null usage information.
            lock (_syncRoot)
            {
                ApplicationUsage usageInformation = GetUsage(source);
                if (usageInformation == null) return;
                UsageKey id = new UsageKey(applicationId, featureId);
                FeatureUsage usage;
                if (!usageInformation.Features.TryGetValue(id, out usage))
                {
                    usage = new FeatureUsage(id.ApplicationId, id.FeatureId);
                    usageInformation.Features.Add(id, usage);
                }
                usage.RecordUsage();
            }
        }

        /// <summary>
        /// Notify our usage when restrictions are validated.
        /// </summary>
        /// <param name="source">The unique identifier of the application being validated.</param>
        /// <param name="applicationId">The unique identifier of the application being validated.</param>
        /// <param name="featureId">The unique identifier of the feature being validated.</param>
        private void UpdateRestrictionUsage(string source, string applicationId, string featureId)
        {
            // You can't update your application usage if you null usage information.
            lock (_syncRoot)
            {
                ApplicationUsage usageInformation = GetUsage(source);
                if (usageInformation == null) return;
                UsageKey id = new UsageKey(applicationId, featureId);
                FeatureUsage usage;
                if (!usageInformation.Restrictions.TryGetValue(id, out usage))
                {
                    usage = new FeatureUsage(id.ApplicationId, id.FeatureId);
                    usageInformation.Restrictions.Add(id, usage);
                }
                usage.RecordUsage();
            }
        }

        private ApplicationUsage GetUsage(string source)
        {
            if (source != null)
                if (_usageSnapshot.TryGetValue(source, out ApplicationUsage usage))
                    return usage;
            return null;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Computes a hash code for the specified application.
        /// </summary>
        /// <param name="application">An unique identifier for the application.</param>
        /// <returns></returns>
        public string ComputeApplicationHash(String application)
        {
            if (String.IsNullOrEmpty(application)) return String.Empty;
            kqvrbsvz hash = new kqvrbsvz(0);
            hash.agdxykjj(System.Text.Encoding.UTF8.GetBytes(application), 0, application.Length);
            return Convert.ToBase64String(hash.xpvlliko);
        }
        #endregion
    }
}
