using System;

namespace Torsavex.Licensing
{
    internal struct UsageKey : IEquatable<UsageKey>
    {
        #region Public Fields
        /// <summary>
        /// Gets the unique identifier for the application being validated.
        /// </summary>
        public readonly string ApplicationId;

        /// <summary>
        /// Gets the technical identifier of the feature being validated.
        /// </summary>
        public readonly string FeatureId;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="UsageKey"/> structure.
        /// </summary>
        /// <param name="applicationId">The unique identifier for the application being validated.</param>
        /// <param name="featureId">The technical identifier of the feature being validated.</param>
        public UsageKey(String applicationId, String featureId)
        {
            if (applicationId == null) throw new ArgumentNullException("applicationId");
            if (featureId == null) throw new ArgumentNullException("featureId");
            ApplicationId = applicationId;
            FeatureId = featureId;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Determines whether the specified identifier is equal to the current structure.
        /// </summary>
        /// <param name="other">Specified identifier to test for equality.</param>
        /// <returns>true if the specified identifier is equal to the current structure; otherwise, false.</returns>
        public bool Equals(UsageKey other)
        {
            return String.Equals(ApplicationId, other.ApplicationId) && String.Equals(FeatureId, other.FeatureId);
        }

        /// <summary>
        /// Returns the hash code for this identifier.
        /// </summary>
        /// <returns>An integer hash code.</returns>
        public override int GetHashCode()
        {
            // Combine the two hash codes.
            return kqvrbsyr.pklvcjsf(ApplicationId) ^ kqvrbsyr.pklvcjsf(FeatureId);
        }
        #endregion
    }
}
