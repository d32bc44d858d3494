using System.Collections.Generic;

using Torsavex.Licensing;

namespace Torsavex.Licensing
{

    /// <summary>
    /// Contains information about a remote licence.
    /// </summary>
    internal sealed class RemoteLicenseState
    {
        /// <summary>
        /// Contains the remote license.
        /// </summary>
        private ILicense license;
        /// <summary>
        /// Contains the exception thrown when attempting to update the license.
        /// </summary>
        private System.Exception lastException;
        /// <summary>
        /// Contains the remote restrictions.
        /// </summary>
        private readonly Dictionary<DataKey, RemoteExceptionInfo> restrictions;
        /// <summary>
        /// Contains the remote features.
        /// </summary>
        private readonly Dictionary<DataKey, RemoteExceptionInfo> features;
        /// <summary>
        /// Contains the remote fields.
        /// </summary>
        private readonly Dictionary<DataKey, RemoteExceptionInfo> fields;

        /// <summary>
        /// The remote license.
        /// </summary>
        public ILicense License
        {
            // The license can be replaced or set to null at any time. Readers should not cache it.
            get => this.license;
            set => this.license = value;
        }

        /// <summary>
        /// Sets the exception thrown when refreshing the associated license.
        /// </summary>
        public System.Exception LastException
        {
            // The property is write-only, so the last refresh exception can be recorded but not
            // read through this type.
            set => this.lastException = value;
        }

        /// <summary>
        /// The remote restrictions.
        /// </summary>
        public Dictionary<DataKey, RemoteExceptionInfo> Restrictions
        {
            // The same mutable dictionary is returned on every call, so callers' changes alter
            // this state directly. The field is readonly, so the reference itself never changes.
            get => this.restrictions;
        }

        /// <summary>
        /// The remote features.
        /// </summary>
        public Dictionary<DataKey, RemoteExceptionInfo> Features
        {
            get => this.features;
        }

        /// <summary>
        /// The remote fields.
        /// </summary>
        public Dictionary<DataKey, RemoteExceptionInfo> Fields
        {
            get => this.fields;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="RemoteLicenseState"/>.
        /// </summary>
        public RemoteLicenseState()
        {

            // All three dictionaries exist from construction. Restrictions, Features and Fields
            // therefore never return null.
            this.restrictions = new Dictionary<DataKey, RemoteExceptionInfo>();
            this.features = new Dictionary<DataKey, RemoteExceptionInfo>();
            this.fields = new Dictionary<DataKey, RemoteExceptionInfo>();

        }
    }
}
