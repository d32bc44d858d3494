namespace Torsavex.Licensing
{
    /// <summary>
    /// Describes a restriction.
    /// </summary>
    internal sealed class RestrictionInfo
    {
        private string _name;
        private string _id;
        private string _description;
        private string _value;
        private string _displayName;
        private bool _isEnabled;
        private bool _isRequired;

        /// <summary>
        /// This constructor leaves every field at its default: null strings and false flags.
        /// </summary>
        internal RestrictionInfo()
        {
        }

        #region public RestrictionInfo(string name)

        /// <summary>
        /// Initializes a new instance of the <see cref="RestrictionInfo"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <exception cref="System.ArgumentNullException">The name must not be null.</exception>
        public RestrictionInfo(string name)
        {
            // Only the name is required here. The description, value, display name and flags keep
            // their defaults.
            if (name == null)
            {
                throw new System.ArgumentNullException(paramName: nameof(name));
            }

            this._name = name;
        }

        #endregion

        #region public RestrictionInfo(string name, string description)

        /// <summary>
        /// Initializes a new instance of the <see cref="RestrictionInfo" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <exception cref="System.ArgumentNullException">The Name must not be null.</exception>
        public RestrictionInfo(string name, string description)
        {
            // This null check repeats the one in the single-argument constructor rather than
            // chaining to it.
            if (name == null)
            {
                throw new System.ArgumentNullException(paramName: nameof(name));
            }

            this._name = name;
            // The description may be null.
            this._description = description;
        }

        #endregion
    }
}
