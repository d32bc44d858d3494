/*
 * Wraps an optional inner license factory and makes itself the listener of every feature, field
 * and non-null restriction it hands out. Each create method asks the inner factory first and falls
 * back to CoreLicenseFactory when that returns null. When a created object later calls Update, the
 * call is forwarded, with this factory's ApplicationId appended, to the kqvrbsxc service
 * registered in LicenseServices.Current, unless tracking is disabled.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Organizes access to the application usage.
    /// </summary>
    internal sealed class UsageTrackingLicenseFactory : CoreLicenseFactory, IObjectListener
    {
        #region Private Fields
        /// <summary>
        /// May be null; the create methods then use the core factory alone.
        /// </summary>
        private ILicenseFactory _factory;
        private String _applicationId;
        private bool _disabled;
        #endregion

        #region Public Properties
        public String ApplicationId
        {
            get { return _applicationId; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="UsageTrackingLicenseFactory"/> class.
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="appId"></param>
        public UsageTrackingLicenseFactory(ILicenseFactory factory, String appId)
        {
            _factory = factory;
            _applicationId = appId;
        }
        #endregion

        #region Public Methods
        public override Feature CreateFeature(String actualType)
        {
            var child = _factory?.CreateFeature(actualType);
            // The core factory always returns a new Feature, so Attach below needs no null check.
            if (child == null) child = base.CreateFeature(actualType);
            child.Attach(this);
            return child;
        }

        public override Field CreateField(String actualType)
        {
            var child = _factory?.CreateField(actualType);
            if (child == null) child = base.CreateField(actualType);
            child.Attach(this);
            return child;
        }

        public override Restriction CreateRestriction(String actualType)
        {
            var child = _factory?.CreateRestriction(actualType);
            if (child == null) child = base.CreateRestriction(actualType);
            // The child can still be null here, because the core factory returns null for unknown
            // restriction type names.
            child?.Attach(this);
            return child;
        }

        public override ISignatureProvider CreateSignatureProvider(String actualType)
        {
            // Signature providers are passed through without a listener attached.
            var provider = _factory?.CreateSignatureProvider(actualType);
            if (provider != null)
                return provider;
            return base.CreateSignatureProvider(actualType);
        }

        public void Disabled()
        {
            // Update reads this flag on each call, so objects already created stop reporting too,
            // and resume after Enabled.
            _disabled = true;
        }

        public void Enabled()
        {
            _disabled = false;
        }
        #endregion

        public void Update(IObservableObject validatable, params object[] args)
        {
            // Do nothing if usage tracking is disabled.
            if (_disabled) return;
            // Are their any usage tracker listeners?
            kqvrbsxc parent = (kqvrbsxc)LicenseServices.Current.GetService(typeof(kqvrbsxc));
            if (parent != null)
            {
                // The forwarded array is one item longer than args; UsageTracker.Update, for
                // example, ignores calls whose array does not hold exactly three items.
                List<object> mutatedArgs = new List<object>(args);
                mutatedArgs.Add(ApplicationId);
                ((IObjectListener)parent).Update(validatable, mutatedArgs.ToArray());
            }
        }
    }
}
