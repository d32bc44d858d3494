using System;
using System.ComponentModel;

namespace Torsavex.Licensing
{
    /**
     * Wraps another license.
     */
    internal sealed class WrappedLicense : License, ILicense
    {
        private ILicense innerLicense;

        /**
         * Constructs a license.
         * @param license License to wrap.
         */
        public WrappedLicense(ILicense license)
        {
            if (license == null)
            {
                throw new ArgumentNullException(wohvumdg.wwilrnpc("", 58180));
            }
            innerLicense = license;
        }
        /**
         * Destructs the object.
         */
        ~WrappedLicense()
        {
            Dispose(false);
        }
        /**
         * Gets a collection of assemblies.
         */
        public System.Collections.Generic.ICollection<string> Assemblies
        {
            get { return innerLicense.Assemblies; }
        }
        /**
         * Gets a collection of components.
         */
        public System.Collections.Generic.ICollection<string> Components
        {
            get { return innerLicense.Components; }
        }
        /**
         * Gets and sets the expiration date.
         */
        public DateTime? ExpireDate
        {
            get { return innerLicense.ExpireDate; }
            set { innerLicense.ExpireDate = value; }
        }
        /**
         * Gets and sets the expiration date for the support service.
         */
        public DateTime? SupportExpireDate
        {
            get { return innerLicense.SupportExpireDate; }
            set { innerLicense.SupportExpireDate = value; }
        }
        /**
         * Gets a collection of features
         */
        public System.Collections.Generic.ICollection<Feature> Features
        {
            get { return innerLicense.Features; }
        }
        /**
         * Gets a collection of fields
         */
        public System.Collections.Generic.ICollection<Field> Fields
        {
            get { return innerLicense.Fields; }
        }
        /**
         * Gets and sets the license id.
         */
        public string Id
        {
            get { return innerLicense.Id; }
            set { innerLicense.Id = value; }
        }
        /**
         * Gets and sets the issue date.
         */
        public DateTime? IssueDate
        {
            get { return innerLicense.IssueDate; }
            set { innerLicense.IssueDate = value; }
        }
        /**
         * Gets and sets licensee information.
         */
        public Licensee Licensee
        {
            get { return innerLicense.Licensee; }
            set { innerLicense.Licensee = value; }
        }
        /**
         * Gets the license key.
         */
        public override string LicenseKey
        {
            get { return innerLicense.LicenseKey; }
        }
        /**
         * Gets and sets product information.
         */
        public Product Product
        {
            get { return innerLicense.Product; }
            set { innerLicense.Product = value; }
        }
        /**
         * Gets the list of restrictions for the license.
         */
        public System.Collections.Generic.ICollection<Restriction> Restrictions
        {
            get { return innerLicense.Restrictions; }
        }
        /**
         * Gets and sets the license type.
         */
        public string Type
        {
            get { return innerLicense.Type; }
            set { innerLicense.Type = value; }
        }
        /**
         * Gets and sets the number of sites.
         */
        public int? Sites
        {
            get { return innerLicense.Sites; }
            set { innerLicense.Sites = value; }
        }
        /**
         * Disposes the license.
         */
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (innerLicense is IDisposable)
                {
                    ((IDisposable)innerLicense).Dispose();
                }
            }
        }
    }
}
