using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides a key for the <see cref="HistoryRecorder" />.
    /// </summary>
    [System.ComponentModel.ImmutableObject(true)]
    internal partial struct SoftwareId : IEquatable<SoftwareId>
    {
        /// <summary>
        /// The ID of the logged API.
        /// </summary>
        public readonly string Id;

        /// <summary>
        /// The ID of the License.
        /// </summary>
        public readonly string LicenseId;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoftwareId"/> structure.
        /// </summary>
        /// <param name="id">The ID of the logged API.</param>
        /// <param name="licenseId">The ID of the license.</param>
        public SoftwareId(string id, string licenseId)
        {
          // Both parts of the key are required, so a key built with this constructor never holds
          // null.
          if (id is null)
          {
            throw new ArgumentNullException(nameof(id));
          }

          // An empty license id is still accepted; only null is rejected.
          if (licenseId is null)
          {
            throw new ArgumentNullException(nameof(licenseId));
          }

          this.Id = id;
          this.LicenseId = licenseId;
        }

        /// <summary>
        /// Gets the hash code of the current instance.
        /// </summary>
        /// <returns>The hash code of the current instance.</returns>
        public override int GetHashCode()
        {
          // The unchecked block keeps the combination from throwing on overflow if the project is
          // built with overflow checking on.
          unchecked
          {
            // XOR does not depend on order, so swapping the two values gives the same hash code.
            // Two equal strings XOR to zero.
            return HashCodeHelper.Compute(this.Id) ^ HashCodeHelper.Compute(this.LicenseId);
          }
        }
    }
}
