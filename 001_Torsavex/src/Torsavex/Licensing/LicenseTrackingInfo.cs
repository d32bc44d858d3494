using System;
using System.Collections.Generic;


namespace Torsavex.Licensing
{
    /// <summary>
    /// Information on the license being used by a single protected
    /// application.
    /// </summary>
    sealed class LicenseTrackingInfo : ILicenseTrackingInfo
    {

        #region Properties


        /// <summary>
        /// Gets the license.
        /// </summary>
        public ILicense License { get; private set; }

        /// <summary>
        /// Any exception that was throws during the validation that
        /// caused the license to not validate.
        /// </summary>
        /// <value>
        /// Will be null if an error did not cause the license to fail
        /// validation.
        /// </value>
        public Exception ValidationError { get; set; }

        /// <summary>
        /// Gets the unique identifier for the license. In general, this should be 
        ///  populated in all <see cref="ILicense"/> implementations that are
        ///  not test implementations.
        /// </summary>
        public string LicenseId { get; private set; }

        /// <summary>
        /// Gets the user-defined license type. Examples are:
        /// trial, evaluation, demo, retail, license, confidential or NGR 
        /// (named general release). i.e. any types that are of interest 
        /// for the developer.
        /// </summary>
        public string LicenseType { get; private set; }

        /// <summary>
        /// Gets the allowed number of concurrent terminal licenses
        /// for this license file.
        /// </summary>
        public int? MaximumTerminalSessions { get; private set; }

        /// <summary>
        /// Gets or the issue date in the license. Will be
        /// null if the license does not have an issue date.
        /// </summary>
        public DateTime? IssueDate { get; private set; }

        /// <summary>
        /// Gets or sets the expire date of the license. Will be
        /// null if the license does not expire.
        /// </summary>
        public DateTime? ExpireDate { get; private set; }

        /// <summary>
        /// Gets or the date when support expires for the license file. Will 
        /// be null if support will never expire.
        /// </summary>
        public DateTime? SupportExpireDate { get; private set; }

        /// <summary>
        /// Gets the name of the licensee. 
        /// In general, this should be populated in all
        /// <see cref="ILicense"/> implementations.
        /// </summary>
        public string LicenseeName { get; private set; }

        /// <summary>
        /// Gets the licensee company name. In general, this
        /// should be populated in all <see cref="ILicense"/> implementations.
        /// </summary>
        public string LicenseeCompany { get; private set; }

        /// <summary>
        /// Gets the product name.
        /// </summary>
        public string ProductName { get; private set; }

        /// <summary>
        /// Gets the product version.
        /// </summary>
        public string ProductVersion { get; private set; }

        /// <summary>
        /// Gets the feature checks for this license.
        /// </summary>
        public Dictionary<FeatureCheckKey, FeatureCheckInfo> FeatureRecords 
            { get; }

        /// <summary>
        /// Gets the field checks for this license.
        /// </summary>
        public Dictionary<FeatureCheckKey, FeatureCheckInfo> FieldRecords 
            { get; }

        /// <summary>
        /// Gets the restrictions for this license.
        /// </summary>
        public Dictionary<FeatureCheckKey, FeatureCheckInfo> Restrictions 
            { get; }

        /// <summary>
        /// Gets the accesses of features that occurred during this 
        /// application's life.
        /// </summary>
        public IEnumerable<ITrackedItem> TrackedFeatures
        {
            get { return this.FeatureRecords.Values; }
        }

        /// <summary>
        /// Gets the accesses of fields that occurred during this 
        /// application's life.
        /// </summary>
        public IEnumerable<ITrackedItem> TrackedFields
        {
            get { return this.FieldRecords.Values; }
        }

        /// <summary>
        /// Gets the accesses of restrictions that occurred during this 
        /// application's life.
        /// </summary>
        public IEnumerable<ITrackedItem> TrackedRestrictions
        {
            get { return this.Restrictions.Values; }
        }



        #endregion


        #region Init

        /// <summary>
        /// Default constructor.
        /// </summary>
        public LicenseTrackingInfo()
        {
            // All three dictionaries are made here and never replaced, so they are never null.
            this.FeatureRecords = new Dictionary<FeatureCheckKey, 
                FeatureCheckInfo>();
            this.FieldRecords = new Dictionary<FeatureCheckKey, 
                FeatureCheckInfo>();
            this.Restrictions = new Dictionary<FeatureCheckKey, 
                FeatureCheckInfo>();
        }



        #endregion


        #region Methods


        /// <summary>
        /// Initializes the tracking information from the specified license.
        /// </summary>
        /// <param name="license">The license to take the data from.</param>
        public void Initialize(ILicense license)
        {
            // A null license leaves every property at its default; no exception is raised.
            if (license != null)
            {
                this.License = license;
                // Values are copied once, so later changes in the license are not seen through
                // these properties.
                this.LicenseId = this.License.LicenseId;
                this.LicenseType = this.License.Type;
                this.IssueDate = this.License.IssueDate;
                this.ExpireDate = this.License.ExpireDate;
                this.SupportExpireDate = this.License.SupportExpireDate;
                this.LicenseeName = this.License.LicenseeName;
                this.LicenseeCompany = this.License.LicenseeCompany;
                this.ProductName = this.License.ProductName;
                this.ProductVersion = this.License.ProductVersion;
                this.MaximumTerminalSessions = this.License
                    .MaximumTerminalSessions;
            }
        }



        #endregion
    }
}
