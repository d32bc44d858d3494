using System;

namespace Torsavex.Licensing
{
    internal sealed class FeatureUsage
    {
        #region Private Variables
        private DateTime _beganAt;
        private DateTime? _endedAt;
        private String _applicationId;
        private String _featureId;
        private int _iterations;
        #endregion

        #region Public Properties
        /// <summary>
        /// Sets the ID of the application being validated.
        /// </summary>
        public String ApplicationId
        {
            set { _applicationId = value; }
        }

        /// <summary>
        /// Gets/sets the technical ID of the feature being validated.
        /// </summary>
        public String FeatureId
        {
            get { return _featureId; }
            set { _featureId = value; }
        }

        /// <summary>
        /// Gets/sets the number of times this feature has been used (activated).
        /// </summary>
        public int Iterations
        {
            get { return _iterations; }
            set { _iterations = value; }
        }

        /// <summary>
        /// Gets the DateTime when this object started being used.
        /// </summary>
        public DateTime BeganAt
        {
            get { return _beganAt; }
        }

        /// <summary>
        /// Gets the DateTime when this object ended being used.
        /// </summary>
        public DateTime? EndedAt
        {
            get { return _endedAt; }
        }

        /// <summary>
        /// Gets the DateTime delta when this object being used ended.
        /// </summary>
        public TimeSpan? Duration
        {
            get
            {
                if (!_endedAt.HasValue) return null;
                return _endedAt.Value - _beganAt;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureUsage"/> class.
        /// </summary>
        /// <param name="applicationId">An identifier for the application being validated.</param>
        /// <param name="featureId">An identifier for the feature being validated.</param>
        public FeatureUsage(String applicationId, String featureId)
        {
            if (applicationId == null) throw new ArgumentNullException("applicationId");
            if (featureId == null) throw new ArgumentNullException("featureId");
            ApplicationId = applicationId;
            FeatureId = featureId;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Updates this usage information.
        /// </summary>
        public void RecordUsage()
        {
            if (_iterations == 0)
                _beganAt = DateTime.UtcNow;
            else _endedAt = DateTime.UtcNow;
            _iterations++;
        }
        #endregion
    }
}
