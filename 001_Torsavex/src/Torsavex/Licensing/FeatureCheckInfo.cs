using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Information on a feature or field checked by a protected application.
    /// </summary>
    sealed class FeatureCheckInfo : ITrackedItem
    {

        #region Properties


        /// <summary>
        /// The name of the item being checked.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The namespace.type.memberName of the caller.
        /// </summary>
        public string Member { get; set; }

        /// <summary>
        /// Gets the first time access was checked against the license as
        /// a result of being called from the <see cref="Member"/>.
        /// </summary>
        public DateTime FirstAccessTime { get { return this.dateFirstCalled; } }

        /// <summary>
        /// Gets the last time that access was checked against the license 
        /// as a result of being called from the <see cref="Member"/>.
        /// </summary>
        /// <value>
        /// Will be null if the 
        /// <see cref="LastAccessTime"/> has not been accessed, otherwise it
        /// will be the time that it was accessed last.
        /// </value>
        public DateTime? LastAccessTime { get { return this.dateLastCalled; } }

        /// <summary>
        /// Gets the time between the first access time and the last access
        /// time.
        /// </summary>
        /// <value>
        /// Will be null if the <see cref="LastAccessTime"/> is null.
        /// </value>
        public TimeSpan? AccessTime
        {
            // The span runs from the first to the last check, for example first at 10:00:00 UTC
            // and last at 10:00:05 UTC gives 5 seconds.
            get
            {
                TimeSpan? date = null;
                var dateLastCalled = this.dateLastCalled;
                if (dateLastCalled != null)
                {
                    var accessTime = dateLastCalled.Value - this.dateFirstCalled;
                    date = accessTime;
                }
                return date;
            }
        }

        /// <summary>
        /// Gets the number of times the <see cref="Member"/> has accessed 
        /// the feature or field.
        /// </summary>
        public int AccessCount { get; set; }

        /// <summary>
        /// Gets the result of the first call to check this feature/field.
        /// </summary>
        public ValidationResult? FirstResult { get; set; }



        #endregion


        #region Init


        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="name">The name of the item being checked.</param>
        /// <param name="member">The namespace.type.memberName of the caller.
        /// </param>
        /// <exception cref="ArgumentNullException">Thrown if either argument
        /// is null.</exception>
        public FeatureCheckInfo(string name, string member)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            if (member == null)
                throw new ArgumentNullException(nameof(member));
            this.Name = name;
            this.Member = member;
        }



        #endregion


        #region Methods


        /// <summary>
        /// Updates the check data for the feature/field.
        /// </summary>
        public void UpdateCheckData()
        {
            // The first time is set only on the first call, while the count is still zero; if
            // AccessCount is set by hand first, the first time stays at its default.
            if (this.AccessCount == 0)
                this.dateFirstCalled = DateTime.UtcNow;
            ++this.AccessCount;
            // Both times come from DateTime.UtcNow, so the span does not shift with local time
            // changes.
            this.dateLastCalled = DateTime.UtcNow;
        }

        /// <summary>
        /// Updates the check data for the feature/field.
        /// </summary>
        /// <param name="result">The result of the check.</param>
        public void UpdateCheckData(
            ValidationResult result)
        {
            // Only the first result is kept; later results change only the count and last time.
            if (this.FirstResult == null)
            { // Need to store the first call result.
                this.FirstResult = result;
            }

            // Now do the more generally place update.
            UpdateCheckData();
        }

        /// <summary>
        /// Updates the check data for the feature/field.
        /// </summary>
        /// <param name="restriction">The restriction being evaluated.
        /// </param>
        public void UpdateCheckData(Restriction restriction)
        {
            // Values other than 1 to 4, including 0 and negatives, map to Valid.
            var value = getValue(restriction.Value);
            var result = (ValidationResult)value;

            // Now do the more generally place update.
            UpdateCheckData(result);
        }

        private static ValidationResult getValue(int value)
        {

            switch (value)
            {
                default:
                    return ValidationResult.Valid;
                case 1:
                    return ValidationResult.Invalid;
                case 2:
                    return ValidationResult.CorruptLicenseFile;
                case 3:
                    return ValidationResult.SchemaGenerationFailed;
                case 4:
                    return ValidationResult.HardwareIdMismatch;
            }
        }


        #endregion


        #region Fields


        DateTime dateFirstCalled;
        DateTime? dateLastCalled;


        #endregion

    }
}
