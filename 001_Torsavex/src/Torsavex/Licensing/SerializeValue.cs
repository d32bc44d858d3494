namespace Torsavex.Licensing
{
    /// <summary>
    /// Describes a named serialization value.
    /// </summary>
    internal sealed partial class SerializeValue : SerializeNode
    {
        private string _name;
        private object _value;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object Value
        {
            get { return this._value; }
            set { this._value = value; }
        }

        public override void Add(object value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializeValue"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <exception cref="System.ArgumentNullException">The name must not be null.</exception>
        public SerializeValue(string name)
        {
            // A null name is rejected, but an empty name is accepted.
            if (name == null)
            {
                throw new System.ArgumentNullException(nameof(name));
            }

            // This goes through the Name setter. Later assignments through that setter are not
            // null-checked.
            this.Name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializeValue"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public SerializeValue(string name, object value) : this(name)
        {
            // This runs after the name check, so a null name throws before any value is stored. A
            // null value is allowed.
            this.Value = value;
        }
    }
}
