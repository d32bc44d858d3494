/*
 * Turns server-side records into local snapshot objects, classifies errors by status code, and
 * provides a base license provider. The snapshot classes copy each record in their constructors,
 * turning every nullable vnydakzp date into a nullable DateTime through rferjtqn.
 * LicenseProviderBase gets a license by running the asynchronous pppdbnsf synchronously. It keeps
 * license bytes, a fingerprint, timestamps and an attempt counter in stores that subclasses supply
 * through CreateStore. Its nested LicenseContext reads and writes those stores and decides, from
 * ValidationInterval, when validation is due. ProductionLicense holds the fields of one license,
 * and its collections are created empty when it is built.
 */
namespace HardwareId {
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Security.Cryptography;
    using System.Text;
    using System.Linq;
    using System.Collections.Generic;
    using System.Collections;
    using System.Management;
    
    
    /// <summary>
    /// Copies a vnydakzl product record into private fields once, at construction.
    /// </summary>
    internal sealed class ProductInfo {
        
        private bool isEnabled;
        
        private string name;
        
        private string description;
        
        private bool isTrial;
        
        private int maxActivations;
        
        private System.Nullable<System.DateTime> createdAt;
        
        private System.Nullable<System.DateTime> validFrom;
        
        private System.Nullable<System.DateTime> validUntil;
        
        public ProductInfo(vnydakzl source) {
            this.isEnabled = source.ngvajcnt;
            this.name = source.ngvajcnu;
            this.description = source.ngvajcnv;
            // Each of the three dates uses the same pattern: a null vnydakzp becomes a null
            // DateTime?, and otherwise the value from rferjtqn is wrapped.
            vnydakzp createdDate = source.ngvajcny;
            if ((createdDate == null)) {
                System.Nullable<System.DateTime> noCreatedDate = new System.Nullable<System.DateTime>();
                this.createdAt = noCreatedDate;
            }
            else {
                this.createdAt = new System.Nullable<System.DateTime>(createdDate.rferjtqn());
            }
            vnydakzp startDate = source.ngvajcnz;
            if ((startDate == null)) {
                System.Nullable<System.DateTime> noStartDate = new System.Nullable<System.DateTime>();
                this.validFrom = noStartDate;
            }
            else {
                this.validFrom = new System.Nullable<System.DateTime>(startDate.rferjtqn());
            }
            vnydakzp endDate = source.ngvajcoa;
            if ((endDate == null)) {
                System.Nullable<System.DateTime> noEndDate = new System.Nullable<System.DateTime>();
                this.validUntil = noEndDate;
            }
            else {
                this.validUntil = new System.Nullable<System.DateTime>(endDate.rferjtqn());
            }
            // GetValueOrDefault turns a missing trial flag into false, so a record that carries no
            // flag is stored as non-trial.
            System.Nullable<bool> trialFlag = source.ngvajcnw;
            this.isTrial = trialFlag.GetValueOrDefault();
            this.maxActivations = source.ngvajcnx;
        }
    }
    
    /// <summary>
    /// Copies a vnydakzj record, including its dates, limits and entries, into private fields at
    /// construction.
    /// </summary>
    internal sealed class LicenseDefinition {
        
        private string key;
        
        private System.Nullable<System.DateTime> created;
        
        private System.Nullable<System.DateTime> validFrom;
        
        private System.Nullable<System.DateTime> expires;
        
        private int deviceLimit;
        
        private int versionLimit;
        
        private int channelLimit;
        
        private bool isRestricted;
        
        private System.Collections.Generic.IEnumerable<vnydakzm> entries;
        
        /// <summary>
        /// Write-only, so the raw text can be attached after the record has been converted.
        /// </summary>
        internal string RawData {
            set {
                this.rawData = value;
            }
        }
        
        private string rawData;
        
        public LicenseDefinition(vnydakzj source) {
            this.key = source.xafxxdvv;
            // A null date on the source becomes a null DateTime?, so an open start or end stays
            // distinguishable from any real time.
            vnydakzp createdDate = source.xafxxdwa;
            if ((createdDate == null)) {
                System.Nullable<System.DateTime> noCreatedDate = new System.Nullable<System.DateTime>();
                this.created = noCreatedDate;
            }
            else {
                this.created = new System.Nullable<System.DateTime>(createdDate.rferjtqn());
            }
            vnydakzp startDate = source.xafxxdwb;
            if ((startDate == null)) {
                System.Nullable<System.DateTime> noStartDate = new System.Nullable<System.DateTime>();
                this.validFrom = noStartDate;
            }
            else {
                this.validFrom = new System.Nullable<System.DateTime>(startDate.rferjtqn());
            }
            vnydakzp endDate = source.xafxxdwc;
            if ((endDate == null)) {
                System.Nullable<System.DateTime> noEndDate = new System.Nullable<System.DateTime>();
                this.expires = noEndDate;
            }
            else {
                this.expires = new System.Nullable<System.DateTime>(endDate.rferjtqn());
            }
            this.versionLimit = source.xafxxdvx;
            // ToList builds a new list from the source sequence at construction, so later reads of
            // entries neither re-run nor follow changes to xafxxdvu.
            this.entries = System.Linq.Enumerable.ToList(source.xafxxdvu);
            this.isRestricted = source.xafxxdvz;
            this.deviceLimit = source.xafxxdvy;
            this.channelLimit = source.xafxxdvw;
        }
    }
    
    /// <summary>
    /// Copies the three fields of a vnydakyz record.
    /// </summary>
    internal sealed class ReleaseChannelInfo {
        
        private int number;
        
        private int priority;
        
        private string name;
        
        public ReleaseChannelInfo(vnydakyz source) {
            this.number = source.qkvpurfd;
            this.name = source.qkvpurfc;
            this.priority = source.qkvpurfe;
        }
    }
    
    /// <summary>
    /// Copies a vnydakyx lease record. Unlike the other snapshots, its start time and duration are
    /// not nullable.
    /// </summary>
    internal sealed class LeaseInfo {
        
        private string key;
        
        private System.DateTime startTime;
        
        private System.TimeSpan duration;
        
        private int usedCount;
        
        private int maxCount;
        
        private vnydaksx license;
        
        /// <summary>
        /// Write-only, so the license can be linked after the lease has been built.
        /// </summary>
        internal vnydaksx License {
            set {
                this.license = value;
            }
        }
        
        public LeaseInfo(vnydakyx source) {
            this.key = source.qwykujfi;
            // rferjtqn and niwlypkh are called directly on qwykujfl and qwykujfm, so the source
            // must carry both values or a NullReferenceException is thrown.
            this.startTime = source.qwykujfl.rferjtqn();
            this.duration = source.qwykujfm.niwlypkh();
            this.usedCount = source.qwykujfj;
            this.maxCount = source.qwykujfk;
        }
    }
    
    /// <summary>
    /// Holds the content of a license together with its raw data
    /// </summary>
    internal sealed class LicenseContent {
        
        private string licensee;
        
        private System.Nullable<System.DateTime> expires;
        
        private int majorVersion;
        
        private int minorVersion;
        
        private int typeCode;
        
        private vnydaksx license;
        
        private string rawData;
        
        public vnydaksx License {
            get {
                return this.license;
            }
            internal set {
                this.license = value;
            }
        }
        
        internal string RawData {
            set {
                this.rawData = value;
            }
        }
        
        /// <summary>
        /// Copies the version, licensee and expiry of a vnydakzh record. The license and raw data
        /// are set separately through their setters.
        /// </summary>
        public LicenseContent(vnydakzh source) {
            this.majorVersion = source.kcxbtrpq;
            this.minorVersion = source.kcxbtrpr;
            this.licensee = source.kcxbtrpo;
            vnydakzp endDate = source.kcxbtrpp;
            if ((endDate == null)) {
                System.Nullable<System.DateTime> noEndDate = new System.Nullable<System.DateTime>();
                this.expires = noEndDate;
            }
            else {
                this.expires = new System.Nullable<System.DateTime>(endDate.rferjtqn());
            }
            // Reads sptakgvx through kcxbtrps, so the source must carry a non-null kcxbtrps.
            this.typeCode = source.kcxbtrps.sptakgvx;
        }
    }
    
    /// <summary>
    /// Provides utility methods for handling errors
    /// </summary>
    internal static class LicenseErrors {
        
        /// <summary>
        /// Determines whether the error means the service is temporarily unavailable or the request timed out
        /// </summary>
        public static bool IsTemporarilyUnavailable(System.Exception error) {
            // A vnydakzq counts only with code 503 or 102. Any other code of that type returns
            // false at once, without reaching the timeout check below.
            vnydakzq serverError = (error as vnydakzq);
            if ((serverError != null)) {
                return ((serverError.jvymdmwv == 503) 
                            || (serverError.jvymdmwv == 102));
            }
            // A cancellation counts only when its inner exception is a TimeoutException. A
            // cancellation with any other inner exception, or none, returns false.
            if ((error is System.Threading.Tasks.TaskCanceledException)) {
                if ((error.InnerException is System.TimeoutException)) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Determines whether the error carries one of the status codes by which the server rejects the license
        /// </summary>
        public static bool IsLicenseRejected(System.Exception error) {
            // The nested checks come down to this: codes 525, 527, 529 and 401 give true, and any
            // other code or exception type gives false. For example, 527 passes the first test,
            // matches the inner pair, and falls through to return true.
            vnydakzq serverError = (error as vnydakzq);
            if ((serverError != null)) {
                if ((serverError.jvymdmwv != 525)) {
                    if (!((serverError.jvymdmwv == 529) 
                                || (serverError.jvymdmwv == 527))) {
                        return (serverError.jvymdmwv == 401);
                    }
                }
                return true;
            }
            return false;
        }
    }
    
    /// <summary>
    /// Base license provider implementation
    /// </summary>
    internal abstract partial class LicenseProviderBase : vnydakur, vnydakus {
        
        private vnydakvo options;
        
        /// <summary>
        /// Cleared by ClearCachedLicense when the stored fingerprint it was asked about is removed.
        /// </summary>
        private string cachedFingerprint;
        
        /// <summary>
        /// LicenseContext.tvbiuqvx treats TimeSpan.Zero as due every time and TimeSpan.MaxValue as
        /// never due. IsAttemptLimitReached also copies this value into the store.
        /// </summary>
        private System.TimeSpan validationInterval;
        
        private bool useCache;
        
        /// <summary>
        /// Zero or negative turns the attempt limit off in IsAttemptLimitReached.
        /// </summary>
        private int maxAttempts;
        
        private bool requireOnline;
        
        /// <summary>
        /// Called for a new store each time one is needed. ClearCachedLicense,
        /// IsAttemptLimitReached, the LicenseContext constructor, vgdfxvmi and vgdfxvmj each get
        /// their own instance.
        /// </summary>
        protected abstract vnydaktk CreateStore();
        
        public System.TimeSpan ValidationInterval {
            get {
                return this.validationInterval;
            }
        }
        
        public bool UseCache {
            get {
                return this.useCache;
            }
        }
        
        public int MaxAttempts {
            get {
                return this.maxAttempts;
            }
        }
        
        public bool RequireOnline {
            get {
                return this.requireOnline;
            }
        }
        
        protected vnydakvo Options {
            get {
                return this.options;
            }
        }
        
        /// <summary>
        /// Task.Run moves pppdbnsf onto the thread pool, so its continuations don't need the
        /// caller's synchronization context while the caller blocks. GetAwaiter().GetResult
        /// rethrows the task's exception itself instead of an AggregateException. The default token
        /// means the call cannot be cancelled.
        /// </summary>
        vnydaksx vnydakus.GetLicense(vnydakte context, System.Type resourceType, object instance) {
            return System.Threading.Tasks.Task.Run<vnydaksx>(new System.Func<System.Threading.Tasks.Task<vnydaksx>>(() => this.pppdbnsf(context, resourceType, instance, default(System.Threading.CancellationToken)))).GetAwaiter().GetResult();
        }
        
        /// <summary>
        /// Gets the license for the given key.
        /// </summary>
        protected virtual vnydaksx RequestLicense(string licenseKey, vnydakte context, System.Type resourceType, object instance) {
            // Builds a new client for every request, configured from the provider options, and
            // hands the whole request to xvvplbdx.
            return this.CreateClient(licenseKey).xvvplbdx(licenseKey, context, resourceType, instance);
        }
        
        /// <summary>
        /// Clears the cached license if it has the same fingerprint
        /// </summary>
        protected virtual void ClearCachedLicense(string fingerprint) {
            // A null fingerprint, for example from a context whose store could not be read, leaves
            // everything untouched.
            if ((fingerprint == null)) {
                return;
            }
            try {
                // The store is loaded before the compare, so the license is removed only if its
                // current sbktncej still matches. A license stored since then under another
                // fingerprint is kept. Any exception is swallowed, leaving the cache as it was.
                vnydaktk store = this.CreateStore();
                store.wrvwlgjm();
                if ((fingerprint == store.sbktncej)) {
                    store.wrvwlgjo();
                    this.cachedFingerprint = null;
                }
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// Wraps the caller's context, so license text goes through the provider's store before
        /// reaching the inner context.
        /// </summary>
        protected virtual vnydaktd CreateContext(vnydakte context) {
            return new LicenseProviderBase.LicenseContext(this, context);
        }
        
        /// <summary>
        /// Make a new client
        /// </summary>
        private vnydaksj CreateClient(string licenseKey) {
            // Reads this.options.fdxadbhk without a null check, so options must be set before any
            // client is made.
            vnydaksj client = vnydaksj.xvvplbdp(licenseKey);
            vnydakvp clientOptions = this.options.fdxadbhk;
            client.aaumyiji = clientOptions.tcwxcmtf;
            client.aaumyijj = clientOptions.tcwxcmtg;
            return client;
        }
        
        /// <summary>
        /// Counts an attempt and reports whether the attempt limit has been reached, clearing the stored data when it has.
        /// </summary>
        private bool IsAttemptLimitReached() {
            // Only when wrvwlgjl returns true is the store loaded and changed. An empty sbktncek
            // stops counting. Example with MaxAttempts 3: stored counts 0, 1 and 2 are raised to
            // 1, 2 and 3, saved, and return false. Once the count is 3, sbktncel is nulled, the
            // store is saved, and the call returns true. The count is not reset there.
            try {
                if ((this.MaxAttempts <= 0)) {
                    return false;
                }
                vnydaktk store = this.CreateStore();
                if (store.wrvwlgjl()) {
                    store.wrvwlgjm();
                    if (string.IsNullOrEmpty(store.sbktncek)) {
                        return false;
                    }
                    if ((store.sbktnceo >= this.MaxAttempts)) {
                        store.sbktncel = null;
                        store.wrvwlgjn();
                        return true;
                    }
                    // Each counted attempt also saves the current ValidationInterval into the
                    // store alongside the new count.
                    store.sbktncem = new System.Nullable<System.TimeSpan>(this.ValidationInterval);
                    store.sbktnceo = (store.sbktnceo + 1);
                    store.wrvwlgjn();
                }
            }
            catch (System.Exception) {
            }
            return false;
        }
        
        /// <summary>
        /// Context that keeps the license text in the provider's store
        /// </summary>
        public class LicenseContext : vnydaktd, vnydakte, vnydaktw {
            
            private LicenseProviderBase provider;
            
            private vnydakte inner;
            
            private vnydaktk store;
            
            /// <summary>
            /// Takes one store from CreateStore here. tvbiuqvw and tvbiuqvx keep using it, while
            /// vgdfxvmi and vgdfxvmj make their own.
            /// </summary>
            public LicenseContext(LicenseProviderBase provider, vnydakte inner) {
                this.provider = provider;
                this.store = provider.CreateStore();
                this.inner = inner;
            }
            
            public virtual string uuatdpet {
                get {
                    return this.inner.uuatdpet;
                }
            }
            
            /// <summary>
            /// Calls wrvwlgjm only while sbktncep is false, then returns sbktncej.
            /// ClearCachedLicense compares against that same value. Any exception gives null.
            /// </summary>
            public virtual string tvbiuqvw {
                get {
                    try {
                        if ((this.store.sbktncep == false)) {
                            this.store.wrvwlgjm();
                        }
                        return this.store.sbktncej;
                    }
                    catch (System.Exception) {
                    }
                    return null;
                }
            }
            
            /// <summary>
            /// Replacing the inner context also changes where vgdfxvmk, uuatdpes and later writes
            /// from vgdfxvmj are sent.
            /// </summary>
            public vnydakte uuatdper {
                get {
                    return this.inner;
                }
                set {
                    this.inner = value;
                }
            }
            
            public vnydaktc uuatdpes {
                get {
                    return this.inner.uuatdpes;
                }
                set {
                    this.inner.uuatdpes = value;
                }
            }
            
            /// <summary>
            /// The two special intervals are decided before the store is touched. After that, the
            /// result is true when the time since sbktncen is strictly longer than the interval, or
            /// when sbktnceq is set.
            /// </summary>
            public virtual bool tvbiuqvx {
                get {
                    System.TimeSpan interval = this.provider.ValidationInterval;
                    if ((interval == System.TimeSpan.Zero)) {
                        return true;
                    }
                    if ((interval == System.TimeSpan.MaxValue)) {
                        return false;
                    }
                    try {
                        if ((this.store.sbktncep == false)) {
                            this.store.wrvwlgjm();
                        }
                        System.Nullable<System.TimeSpan> elapsed;
                        System.DateTime now = System.DateTime.UtcNow;
                        System.Nullable<System.DateTime> lastValidated = this.store.sbktncen;
                        // No stored timestamp gives a null elapsed time, so only sbktnceq can make
                        // the result true.
                        if ((lastValidated == null)) {
                            System.Nullable<System.TimeSpan> noElapsed = new System.Nullable<System.TimeSpan>();
                            elapsed = noElapsed;
                        }
                        else {
                            elapsed = new System.Nullable<System.TimeSpan>((now - lastValidated.GetValueOrDefault()));
                        }
                        // Example: with a one-hour interval, a stamp 90 minutes old gives 1:30 >
                        // 1:00 and true. A stamp 30 minutes old, or exactly one hour old, falls
                        // through to the sbktnceq check.
                        if (((elapsed != null) 
                                    && (elapsed.GetValueOrDefault() > interval))) {
                            return true;
                        }
                        if (this.store.sbktnceq) {
                            return true;
                        }
                    }
                    catch (System.Exception) {
                        // A store that fails while being read makes the result true, not false.
                        return true;
                    }
                    return false;
                }
            }
            
            public virtual object vgdfxvmk(System.Type resourceType) {
                return this.inner.vgdfxvmk(resourceType);
            }
            
            /// <summary>
            /// Reads through a new store from CreateStore, so it sees what was last saved rather
            /// than the context's own store instance. Any exception gives null.
            /// </summary>
            public virtual string vgdfxvmi(System.Type resourceType) {
                try {
                    vnydaktk licenseStore = this.provider.CreateStore();
                    if ((licenseStore.sbktncep == false)) {
                        licenseStore.wrvwlgjm();
                    }
                    // When vnydakxx.odpbrhsp<byte> reports true for the stored bytes, no text is
                    // returned. Otherwise the bytes are decoded as UTF-8, matching the encoding
                    // used in vgdfxvmj.
                    if (vnydakxx.odpbrhsp<byte>(licenseStore.sbktncel)) {
                        return null;
                    }
                    return System.Text.Encoding.UTF8.GetString(licenseStore.sbktncel);
                }
                catch (System.Exception) {
                }
                return null;
            }
            
            /// <summary>
            /// Saves to the provider's store first and only then passes the text to the inner
            /// context. If encoding or saving throws, the inner context is never called. A null
            /// licenseText makes GetBytes throw, and that exception is swallowed too.
            /// </summary>
            public virtual void vgdfxvmj(System.Type resourceType, string licenseText) {
                try {
                    vnydaktk licenseStore = this.provider.CreateStore();
                    licenseStore.wrvwlgjm();
                    licenseStore.sbktncel = System.Text.Encoding.UTF8.GetBytes(licenseText);
                    licenseStore.wrvwlgjn();
                    this.inner.vgdfxvmj(resourceType, licenseText);
                }
                catch (System.Exception) {
                }
            }
            
            /// <summary>
            /// Clears the stored license only if its fingerprint still matches the one this context
            /// reads now.
            /// </summary>
            public virtual void vgdfxvml() {
                this.provider.ClearCachedLicense(this.tvbiuqvw);
            }
        }
    }
    
    /// <summary>
    /// License implementation
    /// </summary>
    internal sealed class ProductionLicense : vnydaksx {
        
        private string licensee;
        
        private string licenseKey;
        
        private System.Type resourceType;
        
        private object resourceInstance;
        
        private System.Nullable<System.DateTime> created;
        
        private System.Nullable<System.DateTime> validFrom;
        
        private System.Nullable<System.DateTime> expires;
        
        private string releaseChannel;
        
        private System.Nullable<int> enabledChannels;
        
        private vnydaktt licenseType;
        
        private vnydakul extensionData;
        
        private System.Collections.Generic.List<string> editions;
        
        private System.Collections.Generic.List<string> features;
        
        private System.Collections.Generic.ICollection<vnydaksp> constraints;
        
        private System.Collections.Generic.ICollection<vnydaksq> channels;
        
        private vnydakxu resources;
        
        /// <summary>
        /// Set to the UTC time at which the object is built.
        /// </summary>
        private System.DateTime creationTime = System.DateTime.UtcNow;
        
        public static int FormatVersion = 1;
        
        /// <summary>
        /// Gets the license key
        /// </summary>
        public string LicenseKey {
            get {
                return this.licenseKey;
            }
        }
        
        /// <summary>
        /// Gets or sets the licensee
        /// </summary>
        public string Licensee {
            get {
                return this.licensee;
            }
            set {
                this.licensee = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the created time
        /// </summary>
        public System.Nullable<System.DateTime> Created {
            get {
                return this.created;
            }
            set {
                this.created = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the time the license becomes active
        /// </summary>
        public System.Nullable<System.DateTime> ValidFrom {
            get {
                return this.validFrom;
            }
            set {
                this.validFrom = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the time the license will expire
        /// </summary>
        public System.Nullable<System.DateTime> Expires {
            get {
                return this.expires;
            }
            set {
                this.expires = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the release channel the license is for
        /// </summary>
        public string ReleaseChannel {
            get {
                return this.releaseChannel;
            }
            set {
                this.releaseChannel = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the release channels the license is enabled for
        /// </summary>
        public System.Nullable<int> EnabledChannels {
            get {
                return this.enabledChannels;
            }
            set {
                this.enabledChannels = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the type of the license
        /// </summary>
        public vnydaktt LicenseType {
            get {
                return this.licenseType;
            }
            set {
                this.licenseType = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the license extension data
        /// </summary>
        public vnydakul ExtensionData {
            get {
                return this.extensionData;
            }
            set {
                this.extensionData = value;
            }
        }
        
        public System.Collections.Generic.ICollection<string> Features {
            get {
                return this.features;
            }
        }
        
        public System.Collections.Generic.ICollection<string> Editions {
            get {
                return this.editions;
            }
        }
        
        public System.Collections.Generic.ICollection<vnydaksp> Constraints {
            get {
                return this.constraints;
            }
        }
        
        public System.Collections.Generic.ICollection<vnydaksq> Channels {
            get {
                return this.channels;
            }
        }
        
        /// <summary>
        /// Exposes the vnydakxu created with this license in Initialize, typed as a collection of
        /// vnydakvf.
        /// </summary>
        public System.Collections.Generic.ICollection<vnydakvf> Resources {
            get {
                return this.resources;
            }
        }
        
        /// <summary>
        /// Uses an empty key, which passes the null check of the main constructor.
        /// </summary>
        public ProductionLicense() : 
                this(string.Empty, null, null) {
        }
        
        internal ProductionLicense(string licenseKey) : 
                this(licenseKey, null, null) {
        }
        
        /// <summary>
        /// A null key throws. An empty key is accepted.
        /// </summary>
        internal ProductionLicense(string licenseKey, System.Type resourceType, object instance) {
            if ((licenseKey == null)) {
                throw new System.ArgumentNullException(vnydalay.kaikkoud("", 59524));
            }
            this.Initialize(licenseKey, resourceType, instance);
        }
        
        /// <summary>
        /// The finalizer only drops the key, resource type and instance references.
        /// </summary>
        ~ProductionLicense() {
            this.ReleaseResources(false);
        }
        
        /// <summary>
        /// The disposing flag is not read, so the same three fields are cleared on every path.
        /// </summary>
        private void ReleaseResources(bool disposing) {
            this.licenseKey = null;
            this.resourceInstance = null;
            this.resourceType = null;
        }
        
        /// <summary>
        /// This is the only place the collections are assigned. Because of that, Features,
        /// Editions, Constraints, Channels and Resources are never null after construction and
        /// start out empty.
        /// </summary>
        private void Initialize(string licenseKey, System.Type resourceType, object instance) {
            this.licenseKey = licenseKey;
            this.editions = new System.Collections.Generic.List<string>();
            this.resourceType = resourceType;
            this.resourceInstance = instance;
            this.channels = new System.Collections.Generic.List<vnydaksq>();
            this.constraints = new System.Collections.Generic.List<vnydaksp>();
            this.resources = new vnydakxu(this);
            this.features = new System.Collections.Generic.List<string>();
        }
    }
}
