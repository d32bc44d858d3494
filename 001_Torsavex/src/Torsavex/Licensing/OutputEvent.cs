namespace Torsavex.Licensing
{
	/// <summary>
	/// Encapsulated data about a contained dataset.
	/// </summary>
    internal abstract class OutputEvent
    {
		/// <summary>
		/// Does this instance contain a dataset that is a collection?
		/// </summary>
        public bool is_collection { get; set; }

        /// <summary>
        /// Adds a value to this instance.
        /// </summary>
        /// <param name="value">The value to add</param>
        public abstract void Add(object value);

        /// <summary>
        /// This constructor is protected because the class is abstract and only derived event types
        /// create instances.
        /// </summary>
        protected OutputEvent()
        {
        }
    }
}
