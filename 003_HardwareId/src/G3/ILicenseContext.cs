/*
 * Holds the in-memory state of a license and exposes it as a System.ComponentModel.License.
 * LicenseContextBase keeps the license fields behind simple get/set properties and creates its
 * collections once in the constructor. It leaves the key itself and any resource cleanup to
 * subclasses. LicenseEntity wraps an ILicenseContext and forwards each property read and write to
 * it, so changes made through the wrapper land in the wrapped context. Disposing the wrapper
 * disposes the context when that context implements IDisposable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace G3
{
    abstract class LicenseContextBase : ILicenseContext, IDisposable
    {
        private string offlineKey;
        /// <summary>
        /// Backs Expiration. params1 and params2 back LastValidation and ValidationFailureTime.
        /// </summary>
        private DateTime? params0;
        private DateTime? params1;
        private DateTime? params2;
        private string userId;
        private int? machs;
        private LicenseRights rights;
        private IncubatingLicense incubating;
        /// <summary>
        /// The collection fields are private and assigned only in the constructor. The read-only
        /// properties below therefore never return null, and callers change the contents rather
        /// than replace the collections.
        /// </summary>
        private ICollection<string> features;
        private ICollection<string> cons0;
        private ICollection<SysParam> cons1;
        private ICollection<ComponentInfo> cons2;
        /// <summary>
        /// Built with a reference to this context and exposed through Extensions as
        /// ICollection&lt;ExtensionInfo&gt;.
        /// </summary>
        private ExtensionCollection extensions;

        /// <summary>
        /// Subclasses decide where the key comes from. LicenseEntity returns this value as its own
        /// LicenseKey.
        /// </summary>
        public abstract string LicenseKey { get; }

        public string UserId
        {
            get { return this.userId; }
            set { this.userId = value; }
        }
        public string OfflineKey
        {
            get { return this.offlineKey; }
            set { this.offlineKey = value; }
        }
        public int? MaxNrOfMachines
        {
            get { return this.machs; }
            set { this.machs = value; }
        }
        public DateTime? Expiration
        {
            get { return this.params0; }
            set { this.params0 = value; }
        }
        public DateTime? LastValidation
        {
            get { return this.params1; }
            set { this.params1 = value; }
        }
        public DateTime? ValidationFailureTime
        {
            get { return this.params2; }
            set { this.params2 = value; }
        }
        public LicenseRights Rights
        {
            get { return this.rights; }
            set { this.rights = value; }
        }
        public IncubatingLicense Incubating
        {
            get { return this.incubating; }
            set { this.incubating = value; }
        }
        public ICollection<string> Features
        {
            get { return this.features; }
        }
        public ICollection<string> Data
        {
            get { return this.cons0; }
        }
        public ICollection<SysParam> VConstants
        {
            get { return this.cons1; }
        }
        public ICollection<ComponentInfo> Components
        {
            get { return this.cons2; }
        }
        public ICollection<ExtensionInfo> Extensions
        {
            get { return this.extensions; }
        }

        protected LicenseContextBase()
        {
            this.features = new List<string>();
            this.cons0 = new List<string>();
            this.cons1 = new List<SysParam>();
            this.cons2 = new List<ComponentInfo>();
            this.extensions = new ExtensionCollection(this);
        }
        /// <summary>
        /// The finalizer passes false, so overrides must not touch other managed objects on that
        /// path.
        /// </summary>
        ~LicenseContextBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Calling SuppressFinalize after Dispose(true) keeps the finalizer from running cleanup a
        /// second time.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Empty by default. Subclasses that hold resources override it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        { }
    }
    #region ILicense
    /// <summary>
    /// Adapts a context to the ComponentModel License type while still implementing
    /// ILicenseContext, so one object can be passed wherever either is expected.
    /// </summary>
    sealed class LicenseEntity : System.ComponentModel.License, ILicenseContext
    {
        private ILicenseContext context;
        /// <summary>
        /// A null context is rejected so that every forwarding member can dereference it without
        /// checks.
        /// </summary>
        public LicenseEntity(ILicenseContext context)
        {
            if (context == null)
                throw new ArgumentNullException(StringTable.Get("", 62649));

            this.context = context;
        }

        ~LicenseEntity()
        {
            Dispose(false);
        }

        public ICollection<string> Features
        {
            get { return this.context.Features; }
        }

        public ICollection<string> Data
        {
            get { return this.context.Data; }
        }
        public DateTime? LastValidation
        {
            get { return this.context.LastValidation; }
            set { this.context.LastValidation = value; }
        }

        public DateTime? ValidationFailureTime
        {
            get { return this.context.ValidationFailureTime; }
            set { this.context.ValidationFailureTime = value; }
        }
        public ICollection<SysParam> VConstants
        {
            get { return this.context.VConstants; }
        }

        public ICollection<ComponentInfo> Components
        {
            get { return this.context.Components; }
        }

        public string UserId
        {
            get { return this.context.UserId; }
            set { this.context.UserId = value; }
        }

        public DateTime? Expiration
        {
            get { return this.context.Expiration; }
            set { this.context.Expiration = value; }
        }

        public LicenseRights Rights
        {
            get { return this.context.Rights; }
            set { this.context.Rights = value; }
        }

        /// <summary>
        /// Overrides License.LicenseKey by reading the key from the wrapped context.
        /// </summary>
        public override string LicenseKey
        {
            get { return this.context.LicenseKey; }
        }

        public IncubatingLicense Incubating
        {
            get { return this.context.Incubating; }
            set { this.context.Incubating = value; }
        }

        public ICollection<ExtensionInfo> Extensions
        {
            get
            {
                return this.context.Extensions;
            }
        }

        public string OfflineKey
        {
            get { return this.context.OfflineKey; }
            set { this.context.OfflineKey = value; }
        }

        public int? MaxNrOfMachines
        {
            get { return this.context.MaxNrOfMachines; }
            set { this.context.MaxNrOfMachines = value; }
        }

        /// <summary>
        /// Overrides License.Dispose. The wrapped context is disposed here too, so callers must not
        /// keep using it afterwards.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only explicit disposal reaches the context. The finalizer path does nothing, since the
        /// context may already have been finalized by then.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.context is IDisposable)
                    ((IDisposable)this.context).Dispose();
            }
        }
    }
    #endregion
}
