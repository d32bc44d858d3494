namespace Torsavex.Licensing
{
    /// <summary>
    /// Describes a serialization node.
    /// </summary>
    internal abstract class SerializeNode
    {
        /// <summary>
        /// Starts false and changes only through the IsWritten setter.
        /// </summary>
        private bool _isWritten;

        /// <summary>
        /// Adds the specified value to the node.
        /// </summary>
        /// <param name="value">The value.</param>
        public abstract void Add(object value);

        /// <summary>
        /// Gets or sets whether the node has been written.
        /// </summary>
        public bool IsWritten
        {
            get { return this._isWritten; }
            set { this._isWritten = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializeNode"/> class.
        /// </summary>
        protected SerializeNode()
        {
        }
    }
}
