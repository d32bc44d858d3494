/*
 * Abstract license model that keeps plain fields behind read-write properties for owner, dates,
 * email, version limit, usage type and attribute type. It also holds collections for errors,
 * warnings, features, packages and custom parameters. Subclasses supply LicenseKey and may
 * override Dispose(bool) to release their own state through the standard dispose pattern.
 */
using System;
using System.Collections.Generic;
namespace Torsavex.Licensing
{
    internal abstract class License : ILicenseWithUsage, IDisposable
    {
        private string owner;
        private DateTime? issued;
        private DateTime? start;
        private DateTime? expiration;
        private string email;
        private int? versionLimit;
        private LicenseUsage licenseType;
        private LicenseAttributesType featuresType;
        private ICollection<string> errors;
        private ICollection<string> warnings;
        private ICollection<Feature> features;
        private ICollection<Package> packages;
        private ExtraCustomParameterCollection extraCustomParameters;

        public abstract string LicenseKey
        {
            get;
        }

        public string Owner
        {
            get { return this.owner; }
            set { this.owner = value; }
        }

        public string Email
        {
            get { return this.email; }
            set { this.email = value; }
        }

        public int? Version
        {
            get { return this.versionLimit; }
            set { this.versionLimit = value; }
        }

        public DateTime? Issued
        {
            get { return this.issued; }
            set { this.issued = value; }
        }

        public DateTime? Start
        {
            get { return this.start; }
            set { this.start = value; }
        }

        public DateTime? Expiration
        {
            get { return this.expiration; }
            set { this.expiration = value; }
        }

        public LicenseUsage Type
        {
            get { return this.licenseType; }
            set { this.licenseType = value; }
        }

        public LicenseAttributesType AttributesType
        {
            get { return this.featuresType; }
            set { this.featuresType = value; }
        }

        public ICollection<string> Errors
        {
            get { return this.errors; }
        }

        public ICollection<string> Warnings
        {
            get { return this.warnings; }
        }

        public ICollection<Feature> Features
        {
            get { return this.features; }
        }

        public ICollection<Package> Packages
        {
            get { return this.packages; }
        }

        /// <summary>
        /// Exposed as ICollection, so callers add and remove items through the interface while the
        /// concrete ExtraCustomParameterCollection stays hidden.
        /// </summary>
        public ICollection<ExtraCustomParameter> CustomParameters
        {
            get { return this.extraCustomParameters; }
        }

        /// <summary>
        /// Every collection is created here and no setter replaces it, so the getters never return
        /// null and callers can add items right away.
        /// </summary>
        protected License()
        {
            this.errors = new List<string>();
            this.warnings = new List<string>();
            this.features = new List<Feature>();
            this.packages = new List<Package>();
            // The custom-parameter collection is handed this license as it is built.
            this.extraCustomParameters = new ExtraCustomParameterCollection(this);
        }

        /// <summary>
        /// The finalizer passes false so that overrides can skip managed cleanup during
        /// finalization.
        /// </summary>
        ~License()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Dispose(true) runs first and SuppressFinalize second, so a disposed license is not
        /// finalized again.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty in this class, so disposing a license that has no override does nothing beyond
        /// suppressing finalization.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
