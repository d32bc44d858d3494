using System;
using System.Diagnostics;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides a way to store information about objects and their events or status.
    /// </summary>
    internal sealed class HistoryItem
    {
        /// <summary>
        /// Store when the item was initially created.
        /// </summary>
        private DateTime start;

        /// <summary>
        /// Stores when the status of the history item was last changed.
        /// </summary>
        private DateTime? lastChange;

        /// <summary>
        /// The ID of the logged object.
        /// </summary>
        private string id;

        /// <summary>
        /// The name of the factory used to create the logged object.
        /// </summary>
        private string factory;

        /// <summary>
        /// The number of calls that were logged for this history item.
        /// </summary>
        private int count;

        /// <summary>
        /// Initializes a new instance of the <see cref="HistoryItem" /> class.
        /// </summary>
        /// <param name="id">The ID of the logged item.</param>
        /// <param name="factory">The factory used to create the logged item.</param>
        public HistoryItem(string id, string factory)
        {
          // Both arguments are checked before any field is set, so a failed call leaves no
          // half-built item.
          if (id is null)
          {
            throw new ArgumentNullException(nameof(id));
          }

          // The factory name is required as well; an empty string passes, but null does not.
          if (factory is null)
          {
            throw new ArgumentNullException(nameof(factory));
          }

          // The first argument goes through the FactoryName setter, which writes the id field.
          this.FactoryName = id;
          // The second argument goes through the Name setter, which writes the factory field, so
          // Name returns the factory name passed in.
          this.Name = factory;
        }

        /// <summary>
        /// Sets the ID of the logged item.
        /// </summary>
        public string FactoryName
        {
            // FactoryName has no getter, so the stored id can only be replaced, never read through
            // this property.
            [DebuggerStepThrough]
            set => this.id = value;
        }

        /// <summary>
        /// Gets or sets the name of the factory used to create the logged item.
        /// </summary>
        public string Name
        {
            // This returns the value stored in the factory field.
            [DebuggerStepThrough]
            get => this.factory;

            [DebuggerStepThrough]
            set => this.factory = value;
        }

        /// <summary>
        /// Gets the count of the current status.
        /// </summary>
        public int Count
        {
            // Count starts at zero, because the constructor never sets it.
            [DebuggerStepThrough]
            get => this.count;

            // The setter has no range check, so callers keep the count non-negative themselves.
            [DebuggerStepThrough]
            set => this.count = value;
        }
    }
}
