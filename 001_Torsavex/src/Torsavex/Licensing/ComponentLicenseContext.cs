using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Wraps a System.ComponentModel.LicenseContext. After construction the wrapped context is
    /// never null, and Settings starts with a default ContextSettings rather than null.
    /// </summary>
    internal sealed class ComponentLicenseContext : ILicenseContext, ILicenseServiceProvider
    {
        private ILicenseContext fallbackContext;
        private readonly System.ComponentModel.LicenseContext innerContext;
        private ContextSettings settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentLicenseContext"/> class and
        /// assigns a default <see cref="ContextSettings" />.
        /// </summary>
        /// <param name="context">
        ///     The actual license context currently being decorated.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="context" /> is <see langword="null" />.
        /// </exception>
        public ComponentLicenseContext(System.ComponentModel.LicenseContext context)
        {
            // The check runs before any assignment, so a failed call leaves no half-built
            // instance. The field is readonly, so this is the only place it is set.
            if (context == null)
                throw new ArgumentNullException(kqbemory.uivysowt(518));
            innerContext = context;
            // This gives Settings a value even when its setter is never called.
            settings = new ContextSettings();
        }

        /// <summary>
        /// Gets the name of the context.
        /// </summary>
        public string ContextName
        {
            get { return (string)kqbemosj.uivysoxr(4089517, null, this, null); }
        }

        /// <summary>
        /// Gets or sets the fallback context.
        /// </summary>
        public ILicenseContext FallbackContext
        {
            // Reads go through kqbemosj.uivysoxr rather than the fallbackContext field, while the
            // setter writes the field directly.
            get { return (ILicenseContext)kqbemosj.uivysoxr(4094350, null, this, null); }
            set => fallbackContext = value;
        }

        /// <summary>
        /// Gets or sets a <see cref="ContextSettings" /> flags to identify optional features.
        /// </summary>
        public ContextSettings Settings
        {
            get { return (ContextSettings)kqbemosj.uivysoxr(4094441, null, this, null); }
            set => settings = value;
        }

        /// <summary>
        /// Returns an object that represents a service provided by the context.
        /// </summary>
        /// <param name="service">
        /// A <see cref="Type" /> that represents the service to return.
        /// </param>
        public object GetService(Type service)
        {
            // The callee receives arguments by position in this array, so the service type must
            // stay at index 0.
            var args = new object[] { service };
            return kqbemosj.uivysoxr(4094044, null, this, args);
        }

        /// <summary>
        /// Retrieves the license key for the specified type.
        /// </summary>
        /// <param name="type">
        /// The <see cref="Type" /> of the object to be licensed.
        /// </param>
        public string LoadLicenseKey(Type type)
        {
            var args = new object[] { type };
            return (string)kqbemosj.uivysoxr(4094789, null, this, args);
        }

        /// <summary>
        /// Saves a license key for the specified type.
        /// </summary>
        /// <param name="type">
        /// The <see cref="Type" /> of the object to be licensed.
        /// </param>
        /// <param name="key">
        /// A <see cref="String" /> containing the license key to save.
        /// </param>
        public void SaveLicenseKey(Type type, string key)
        {
            // The order is type first, key second. Swapping them changes what the callee receives,
            // and the compiler cannot catch it because the array is object[].
            var args = new object[] { type, key };
            kqbemosj.uivysoxr(4090447, null, this, args);
        }
    }
}
