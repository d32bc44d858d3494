/*
 * Holds the contents of one license: key, subject, identifiers, dates, encryption and feature
 * types, plus collections of features, blacklist entries, machines, product rules and models. Both
 * constructors run Initialize, so every collection property is non-null once an instance exists.
 * The finalizer clears the key.
 */
namespace HardwareId
{
    using System;
    using System.Collections.Generic;

    sealed class LicenseInfo : LicenseBase
    {
        /// <summary>
        /// Read-only from outside; the value comes only from a constructor, empty for the public
        /// one and the given string for the internal one.
        /// </summary>
        public string LicenseKey
        {
            get { return this.licenseKey; }
        }

        public string SubjectName
        {
            get { return this.subjectName; }
            set { this.subjectName = value; }
        }

        public string UniqueId
        {
            get { return this.uniqueId; }
            set { this.uniqueId = value; }
        }

        /// <summary>
        /// Null until assigned, as are the three date properties below.
        /// </summary>
        public int? LeaseDays
        {
            get { return this.leaseDays; }
            set { this.leaseDays = value; }
        }

        public DateTime? CreateDate
        {
            get { return this.createDate; }
            set { this.createDate = value; }
        }

        public DateTime? StartDate
        {
            get { return this.startDate; }
            set { this.startDate = value; }
        }

        public DateTime? ExpirationDate
        {
            get { return this.expirationDate; }
            set { this.expirationDate = value; }
        }

        public LicenseEncryptionType EncryptionType
        {
            get { return this.encryptionType; }
            set { this.encryptionType = value; }
        }

        public LicenseFeatureType FeatureType
        {
            get { return this.featureType; }
            set { this.featureType = value; }
        }

        /// <summary>
        /// The collection getters hand out the live lists, so callers add and remove items in place
        /// rather than replacing the collection.
        /// </summary>
        public ICollection<string> Features
        {
            get { return this.features; }
        }

        public ICollection<string> Blacklist
        {
            get { return this.blacklist; }
        }

        public ICollection<MachineInfo> Machines
        {
            get { return this.machines; }
        }

        public ICollection<ProductRule> ProductRules
        {
            get { return this.productRules; }
        }

        public ICollection<LicenseModel> Models
        {
            get { return this.models; }
        }

        private string licenseKey;

        private string subjectName;

        private string uniqueId;

        private DateTime? createDate;

        private DateTime? startDate;

        private DateTime? expirationDate;

        /// <summary>
        /// Stamped once, in UTC, when the instance is constructed.
        /// </summary>
        private DateTime createdUtc = DateTime.UtcNow;

        private int? leaseDays;

        /// <summary>
        /// Enum fields hold their type's default value until set.
        /// </summary>
        private LicenseEncryptionType encryptionType;

        private LicenseFeatureType featureType;

        private ICollection<string> features;

        private ICollection<string> blacklist;

        private ICollection<MachineInfo> machines;

        private ICollection<ProductRule> productRules;

        /// <summary>
        /// Declared as the concrete LicenseModelCollection, which receives this instance when it is
        /// created in Initialize.
        /// </summary>
        private LicenseModelCollection models;

        public LicenseInfo()
        {
            licenseKey = string.Empty;

            Initialize();
        }

        internal LicenseInfo(string key)
        {
            licenseKey = key;

            Initialize();
        }

        /// <summary>
        /// Shared by both constructors; uniqueId and the nullable fields are left at null.
        /// </summary>
        void Initialize()
        {
            subjectName = string.Empty;
            blacklist = new List<string>();
            machines = new List<MachineInfo>();
            productRules = new List<ProductRule>();
            features = new List<string>();
            models = new LicenseModelCollection(this);
        }

        ~LicenseInfo()
        {
            Dispose(false);
        }

        /// <summary>
        /// Only clears the key; the disposing flag is not consulted, and the finalizer is the
        /// caller.
        /// </summary>
        void Dispose(bool disposing)
        {
            licenseKey = null;
        }
    }
}
