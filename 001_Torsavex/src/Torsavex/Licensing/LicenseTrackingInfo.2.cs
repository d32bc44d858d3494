using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Torsavex.Licensing.Version1;
using LicenseType = Torsavex.Licensing.Version2.LicenseType;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Snapshot of one license's identity and dates, plus per-key usage of its features, fields and
    /// restrictions.
    /// </summary>
    internal sealed class LicenseTrackingInfo : ILicenseTrackingInfo
    {
        public ILicense License { get; private set; }

        /// <summary>
        /// Gets or sets the validation exception.
        /// </summary>
        /// <value>The validation exception.</value>
        public Exception ValidationError { get; set; }

        /// <summary>
        /// Gets the license identifier.
        /// </summary>
        /// <value>The license identifier.</value>
        public string LicenseId { get; private set; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public string LicenseType { get; private set; }

        /// <summary>
        /// Gets the quantity.
        /// </summary>
        /// <value>The quantity.</value>
        public int? Quantity { get; private set; }

        /// <summary>
        /// Gets the issue date.
        /// </summary>
        /// <value>The issue date.</value>
        public DateTime? IssueDate { get; private set; }

        /// <summary>
        /// Gets the expiration date.
        /// </summary>
        /// <value>The expiration date.</value>
        public DateTime? ExpireDate { get; private set; }

        /// <summary>
        /// Gets the support expiration date.
        /// </summary>
        /// <value>The support expiration date.</value>
        public DateTime? SupportExpireDate { get; private set; }

        /// <summary>
        /// Gets the licensee name.
        /// </summary>
        /// <value>The licensee name.</value>
        public string LicenseeName { get; private set; }

        /// <summary>
        /// Gets the licensee company.
        /// </summary>
        /// <value>The licensee company.</value>
        public string LicenseeCompany { get; private set; }

        /// <summary>
        /// Gets the product name.
        /// </summary>
        /// <value>The product name.</value>
        public string ProductName { get; private set; }

        /// <summary>
        /// Gets the product version.
        /// </summary>
        /// <value>The product version.</value>
        public string ProductVersion { get; private set; }

        /// <summary>
        /// Gets the tracked features.
        /// </summary>
        /// <value>The tracked features.</value>
        public Dictionary<Key, TrackedItem> Features { get; }

        /// <summary>
        /// Gets the tracked fields.
        /// </summary>
        /// <value>The tracked fields.</value>
        public Dictionary<Key, TrackedItem> Fields { get; }

        /// <summary>
        /// Gets the tracked restrictions.
        /// </summary>
        /// <value>The tracked restrictions.</value>
        [SuppressMessage("Design", "CA1002:Do not expose generic lists", Justification = "<Pending>")]
        public Dictionary<Key, TrackedItem> Restrictions { get; }

        /// <summary>
        /// The null check guards against a null dictionary, although the constructor always creates
        /// it. Items are yielded lazily, so changing the dictionary while it is being enumerated
        /// throws.
        /// </summary>
        public IEnumerable<ITrackedItem> TrackedFeatures
        {
            get
            {
                if (Features == null)
                    yield break;

                foreach (TrackedItem item in Features.Values)
                    yield return item;
            }
        }

        public IEnumerable<ITrackedItem> TrackedFields
        {
            get
            {
                if (Fields == null)
                    yield break;

                foreach (TrackedItem item in Fields.Values)
                    yield return item;
            }
        }

        public IEnumerable<ITrackedItem> TrackedRestrictions
        {
            get
            {
                if (Restrictions == null)
                    yield break;

                foreach (TrackedItem item in Restrictions.Values)
                    yield return item;
            }
        }

        /// <summary>
        /// All three dictionaries are created up front, so callers can add entries without null
        /// checks.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
        public LicenseTrackingInfo()
        {
            Features = new Dictionary<Key, TrackedItem>();
            Fields = new Dictionary<Key, TrackedItem>();
            Restrictions = new Dictionary<Key, TrackedItem>();
        }
    }
}
