using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides the collection of API items of a license.
    /// </summary>
    internal sealed class SoftwareInventory
    {
        /// <summary>
        /// Stores the exception that was raised while loading the license (or null).
        /// </summary>
        private Exception exception;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoftwareInventory" /> class.
        /// </summary>
        public SoftwareInventory()
        {
          // All three dictionaries are created here and their properties have no setters. Callers
          // can change their contents but can never replace them with null.
          this.LicenseValidators = new Dictionary<SoftwareId, HistoryItem>();
          // Consumers are kept apart from validators, so the same key can appear in both
          // dictionaries without colliding.
          this.LicenseConsumers = new Dictionary<SoftwareId, HistoryItem>();
          // Products used make up the third separate group, keyed by the same kind of key.
          this.ProductsUsed = new Dictionary<SoftwareId, HistoryItem>();
        }

        /// <summary>
        /// Gets or sets the license of the logged history items.
        /// </summary>
        public ILicense License
        {
            // This starts as null until the recorder assigns the license.
            get;
            set;
        }

        /// <summary>
        /// Sets the exception that was raised while loading the license (or null).
        /// </summary>
        public Exception Exception
        {
            // Null is allowed here and means no exception was raised. There is no getter, so the
            // value can only be written through this property.
            set => this.exception = value;
        }

        /// <summary>
        /// Gets the history items of the license validators.
        /// </summary>
        public Dictionary<SoftwareId, HistoryItem> LicenseValidators
        {
            get;
        }

        /// <summary>
        /// Gets the history items of the license consumers.
        /// </summary>
        public Dictionary<SoftwareId, HistoryItem> LicenseConsumers
        {
            get;
        }

        /// <summary>
        /// Gets the history items of the products used.
        /// </summary>
        public Dictionary<SoftwareId, HistoryItem> ProductsUsed
        {
            get;
        }
    }
}
