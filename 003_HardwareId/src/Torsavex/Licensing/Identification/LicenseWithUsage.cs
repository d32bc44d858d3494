/*
 * Adapts any ILicenseWithUsage into a System.ComponentModel.License by forwarding every property
 * to the wrapped object. Reads and writes therefore land on that object, and its collections are
 * shared rather than copied. Disposing the adapter also disposes the wrapped license when that
 * object implements IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Torsavex.Licensing.Foundation;
namespace Torsavex.Licensing.Identification
{
    internal sealed class LicenseWithUsage : System.ComponentModel.License, ILicenseWithUsage
    {
        private ILicenseWithUsage licenseWithUsage;
        /// <summary>
        /// Null is refused here, so every later forward can use the field without checking it.
        /// </summary>
        public LicenseWithUsage(ILicenseWithUsage license)
        {
            if (license == null)
                throw new ArgumentNullException("license");
            this.licenseWithUsage = license;
        }
        /// <summary>
        /// The finalizer passes false so it leaves the wrapped object alone, since that object may
        /// already have been finalized.
        /// </summary>
        ~LicenseWithUsage()
        {
            this.Dispose(false);
        }
        public ICollection<string> Errors
        {
            get { return this.licenseWithUsage.Errors; }
        }
        public ICollection<string> Warnings
        {
            get { return this.licenseWithUsage.Warnings; }
        }
        public DateTime? Start
        {
            get { return this.licenseWithUsage.Start; }
            set { this.licenseWithUsage.Start = value; }
        }
        public DateTime? Expiration
        {
            get { return this.licenseWithUsage.Expiration; }
            set { this.licenseWithUsage.Expiration = value; }
        }
        public ICollection<Feature> Features
        {
            get { return this.licenseWithUsage.Features; }
        }
        public ICollection<Package> Packages
        {
            get { return this.licenseWithUsage.Packages; }
        }
        public string Owner
        {
            get { return this.licenseWithUsage.Owner; }
            set { this.licenseWithUsage.Owner = value; }
        }
        public DateTime? Issued
        {
            get { return this.licenseWithUsage.Issued; }
            set { this.licenseWithUsage.Issued = value; }
        }
        public LicenseUsage Type
        {
            get { return this.licenseWithUsage.Type; }
            set { this.licenseWithUsage.Type = value; }
        }
        /// <summary>
        /// Overrides the abstract key of System.ComponentModel.License, which makes this adapter
        /// usable wherever that framework type is expected.
        /// </summary>
        public override string LicenseKey
        {
            get { return this.licenseWithUsage.LicenseKey; }
        }
        public ICollection<ExtraCustomParameter> CustomParameters
        {
            get { return this.licenseWithUsage.CustomParameters; }
        }
        public LicenseAttributesType AttributesType
        {
            get { return this.licenseWithUsage.AttributesType; }
            set { this.licenseWithUsage.AttributesType = value; }
        }
        public string Email
        {
            get { return this.licenseWithUsage.Email; }
            set { this.licenseWithUsage.Email = value; }
        }
        public int? Version
        {
            get { return this.licenseWithUsage.Version; }
            set { this.licenseWithUsage.Version = value; }
        }
        /// <summary>
        /// This also overrides the framework's abstract Dispose. SuppressFinalize afterwards stops
        /// the finalizer from running once cleanup is done.
        /// </summary>
        public override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The type test lets wrapped licenses that are not disposable pass through
                // untouched. Calling Dispose twice forwards twice, leaving repeat handling to the
                // wrapped object.
                if (this.licenseWithUsage is IDisposable)
                    ((IDisposable)this.licenseWithUsage).Dispose();
            }
        }
    }
}
