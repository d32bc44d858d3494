/*
 * Turns request and response bodies into small read-only records, sorts failed validation
 * exceptions into retryable or rejected, and gives a base license provider that works over a
 * persistent license cache. The record constructors copy body members into private fields, and
 * each nullable DateValue is turned into a nullable DateTime. The provider's synchronous
 * GetLicense runs GetLicenseAsync on the thread pool and waits for it. ValidateLicense
 * deserializes the key into a Validation seeded from the options' KeyInfo dates.
 * CachedLicenseContext wraps an inner LicenseContext and adds cache-backed key lookup, value
 * storage and an expiry test driven by the provider's RetryTimeout. LicenseInfo is the license key
 * record, and its collections start empty.
 */
namespace HardwareId {
  
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading.Tasks;
    
    
    /// <summary>
    /// Each field takes a ClientBody member whose name differs from its own (fingerprintOptions
    /// comes from body.expirationDate, and so on), so trace a value through the constructor and not
    /// by its name.
    /// </summary>
    internal sealed class HardwareIdClient {
      
      private readonly bool fingerprintOptions;
      
      private readonly string forceOffline;
      
      private readonly string timeout;
      
      private readonly bool debugMode;
      
      private readonly int autoSaveIntervalInMinutes;
      
      private readonly System.DateTime? loginDate;
      
      private readonly System.DateTime? logoutDate;
      
      private readonly System.DateTime? lastLoginById;
      
      public HardwareIdClient(ClientBody body) {
        this.fingerprintOptions = body.expirationDate;
        this.forceOffline = body.scope;
        this.timeout = body.options;
        // Each of the three date members follows the same rule: a null DateValue gives a null
        // field, otherwise ToDateTime is called; the shared temporary a only carries the null.
        DateValue q = body.Version;
        System.DateTime? a;
        System.DateTime? s;
        if ((q == null)) {
          a = null;
          s = a;
        }
        else {
          s = new System.Nullable<System.DateTime>(q.ToDateTime());
        }
        this.loginDate = s;
        DateValue u = body.VmPlatformPresent;
        System.DateTime? w;
        if ((u == null)) {
          a = null;
          w = a;
        }
        else {
          w = new System.Nullable<System.DateTime>(u.ToDateTime());
        }
        this.logoutDate = w;
        DateValue y = body.listItems;
        System.DateTime? aa;
        if ((y == null)) {
          a = null;
          aa = a;
        }
        else {
          aa = new System.Nullable<System.DateTime>(y.ToDateTime());
        }
        this.lastLoginById = aa;
        // A null timeoutOptions becomes false through GetValueOrDefault, so debugMode is never
        // left unset.
        this.debugMode = body.timeoutOptions.GetValueOrDefault();
        this.autoSaveIntervalInMinutes = body.implicitPermissions;
    }
  }
    
    
    /// <summary>
    /// A read-only snapshot of an OfflineContextBody; its three date fields use the same
    /// null-to-null conversion as HardwareIdClient.
    /// </summary>
    internal sealed class HardwareIdOfflineContext {
      
      private readonly string jsonData;
      
      private readonly System.DateTime? expirationDate;
      
      private readonly System.DateTime? lastOnlineValidation;
      
      private readonly System.DateTime? lastOfflineValidation;
      
      private readonly int keyId;
      
      private readonly int validFor;
      
      private readonly int offlineGracePeriod;
      
      private readonly bool isActive;
      
      private readonly System.Collections.Generic.IEnumerable<LicenseId> dependencyIds;
      
      private string keyTypeName;
      
      /// <summary>
      /// Write-only: keyTypeName can be set inside the assembly, but this class exposes no way to
      /// read it back.
      /// </summary>
      internal string keyType {
        set {
          keyTypeName = value;
        }
      }
      
      public HardwareIdOfflineContext(OfflineContextBody body) {
        this.jsonData = body.code;
        DateValue r = body.perpetualTermQuote;
        System.DateTime? a;
        System.DateTime? u;
        if ((r == null)) {
          a = null;
          u = a;
        }
        else {
          u = new System.Nullable<System.DateTime>(r.ToDateTime());
        }
        this.expirationDate = u;
        DateValue v = body.requestData;
        System.DateTime? x;
        if ((v == null)) {
          a = null;
          x = a;
        }
        else {
          x = new System.Nullable<System.DateTime>(v.ToDateTime());
        }
        this.lastOnlineValidation = x;
        DateValue o = body.VmPlatformPresent;
        System.DateTime? p;
        if ((o == null)) {
          a = null;
          p = a;
        }
        else {
          p = new System.Nullable<System.DateTime>(o.ToDateTime());
        }
        this.lastOfflineValidation = p;
        this.isActive = body.timeoutOptions;
        this.offlineGracePeriod = body.displaySettings;
        this.validFor = body.requestBody;
        // ToList copies the sequence once at construction, so later changes to
        // body.implicitPermissions are not seen here; a null sequence makes Enumerable.ToList
        // throw ArgumentNullException.
        this.dependencyIds = System.Linq.Enumerable.ToList(body.implicitPermissions);
        this.keyId = body.Cart;
    }
  }
    
    
    internal sealed class HardwareIdLicenseGeneratorResponse {
      
      private readonly int licenseId;
      
      private readonly int offlineAttempts;
      
      private readonly string responseData;
      
      public HardwareIdLicenseGeneratorResponse(LicenseGeneratorBody body) {
        this.licenseId = body.LicenseData;
        this.offlineAttempts = body.cardVisa;
        this.responseData = body.ResponseData;
    }
  }
    
    
    /// <summary>
    /// Unlike the other records, the constructor does not null-check body.requestData or
    /// body.cardIdempotencyKeyRetry before converting them, so both must be present, and validUntil
    /// is a plain DateTime.
    /// </summary>
    internal sealed class HardwareIdLicenseRlm {
      
      private readonly string code;
      
      private readonly int validFor;
      
      private readonly System.DateTime validUntil;
      
      private readonly System.TimeSpan gracePeriod;
      
      private readonly int floatingTimeout;
      
      private HardwareIdKey license;
      
      /// <summary>
      /// Write-only: the key can be attached after construction, but this class has no getter for
      /// it.
      /// </summary>
      internal HardwareIdKey License {
        set {
          license = value;
        }
      }
      
      public HardwareIdLicenseRlm(RlmBody body) {
        this.code = body.WebhookData;
        this.floatingTimeout = body.bancontact;
        this.validFor = body.impliedEntitlements;
        this.validUntil = body.requestData.ToDateTime();
        this.gracePeriod = body.cardIdempotencyKeyRetry.ToTimeSpan();
    }
  }
    
    
    /// <summary>
    /// The single date member expiresAt is nullable and uses the same null-to-null conversion as
    /// the other records.
    /// </summary>
    internal sealed class HardwareIdLicense {
      
      private readonly string fingerprint;
      
      private readonly System.DateTime? expiresAt;
      
      private readonly int keyId;
      
      private readonly int activationCount;
      
      private readonly int offlineGracePeriod;
      
      private HardwareIdKey license;
      
      private string description;
      
      public HardwareIdKey License {
        get {
          return license;
        }
        internal set {
          license = value;
        }
      }
      
      /// <summary>
      /// Setting signature stores the value in the description field.
      /// </summary>
      internal string signature {
        set {
          description = value;
        }
      }
      
      public HardwareIdLicense(LicenseBody body) {
        this.keyId = body.RequestBody;
        this.activationCount = body.ActivationCount;
        this.fingerprint = body.deactivationDate;
        DateValue q = body.implicitPermissions;
        System.DateTime? s;
        if ((q == null)) {
          System.DateTime? a;
          a = null;
          s = a;
        }
        else {
          s = new System.Nullable<System.DateTime>(q.ToDateTime());
        }
        this.expiresAt = s;
        // offlineGracePeriod is read from the Denominator of body.id, not from a member of the
        // body itself.
        this.offlineGracePeriod = body.id.Denominator;
    }
  }
    
    
    internal static class LicenseExtensions {
      
      /// <summary>
      /// Returns true in only two cases: a HardwareIdValidateException with Code 503 or 102, or a
      /// TaskCanceledException whose InnerException is a TimeoutException. A validate exception
      /// with any other code returns false at once. A null e fails both type tests and returns
      /// false. For example, Code 503 gives true, and Code 401 gives false.
      /// </summary>
      public static bool IsRetryable(System.Exception e) {
        HardwareIdValidateException c = (e as HardwareIdValidateException);
        // The k, l and o flags use 0 for "condition matched" and 1 for "not matched"; each branch
        // tests the flag against 0.
        int k;
        if ((c != null)) {
          k = 0;
        }
        else {
          k = 1;
        }
        if ((k == 0)) {
          return ((c.Code == 503) 
                      || (c.Code == 102));
        }
        int l;
        if ((e is System.Threading.Tasks.TaskCanceledException)) {
          l = 0;
        }
        else {
          l = 1;
        }
        if ((l == 0)) {
          int o;
          if ((e.InnerException is TimeoutException)) {
            o = 0;
          }
          else {
            o = 1;
          }
          if ((o == 0)) {
            return true;
          }
        }
        return false;
      }
      
      /// <summary>
      /// True only for a HardwareIdValidateException with Code 525, 529, 527 or 401; any other
      /// exception, or null, gives false. These codes do not overlap the retryable set, so no
      /// exception counts as both retryable and rejected.
      /// </summary>
      public static bool IsLicenseRejected(System.Exception e) {
        HardwareIdValidateException c = (e as HardwareIdValidateException);
        int k;
        if ((c != null)) {
          k = 0;
        }
        else {
          k = 1;
        }
        if ((k == 0)) {
          return ((c.Code == 525)
                      || (c.Code == 529)
                      || (c.Code == 527)
                      || (c.Code == 401));
        }
        return false;
      }
    }
    
    internal abstract partial class BoundLicenseProvider : LicenseProvider, ILicenseProvider {
      
      /// <summary>
      /// Read by CreateValidation through KeyInfo and exposed to derived classes through Options.
      /// </summary>
      private HardwareIdOptions options;
      
      /// <summary>
      /// Set to null by ReleaseKey when the cached key is cleared.
      /// </summary>
      private string cacheKey;
      
      /// <summary>
      /// In CachedLicenseContext.IsExpired, TimeSpan.Zero means the cache is always expired and
      /// TimeSpan.MaxValue means it never is; CheckRetryLimit writes this value into the cache.
      /// </summary>
      private System.TimeSpan retryTimeout;
      
      private bool retryTimeoutIsGlobal;
      
      /// <summary>
      /// CheckRetryLimit does nothing when this is zero or negative.
      /// </summary>
      private int retryLimit;
      
      private bool retryLimitIsGlobal;
      
      /// <summary>
      /// Called afresh at each use here; CachedLicenseContext keeps the instance it got at
      /// construction for Key and IsExpired, but ReadValue and WriteValue call it again.
      /// </summary>
      protected abstract LicenseCache GetCache();
      
      public System.TimeSpan RetryTimeout {
        get {
          return retryTimeout;
        }
      }
      
      public bool RetryTimeoutIsGlobal {
        get {
          return retryTimeoutIsGlobal;
        }
      }
      
      public int RetryLimit {
        get {
          return retryLimit;
        }
      }
      
      public bool RetryLimitIsGlobal {
        get {
          return retryLimitIsGlobal;
        }
      }
      
      protected HardwareIdOptions Options {
        get {
          return options;
        }
      }
      
      /// <summary>
      /// Task.Run moves the async work off the caller's synchronization context, so blocking on
      /// GetResult does not deadlock waiting for that context. The default token means the call
      /// cannot be cancelled. GetAwaiter().GetResult() rethrows the original exception rather than
      /// an AggregateException.
      /// </summary>
      HardwareIdKey ILicenseProvider.GetLicense(LicenseContext context, Type type, object instance) {
        return System.Threading.Tasks.Task.Run(() => GetLicenseAsync(context, type, instance, default(System.Threading.CancellationToken))).GetAwaiter().GetResult();
      }
      
      /// <summary>
      /// The same key string is both deserialized into the Validation and passed to its Validate
      /// method.
      /// </summary>
      protected virtual HardwareIdKey ValidateLicense(string key, LicenseContext context, Type type, object instance) {
        return CreateValidation(key).Validate(key, context, type, instance);
      }
      
      /// <summary>
      /// A null key is a no-op. The cache is cleared only when its stored Key equals the key given,
      /// so releasing an older key leaves a newer cached one in place. Any exception from loading
      /// or clearing is swallowed, so releasing never throws.
      /// </summary>
      protected virtual void ReleaseKey(string key) {
        if ((key == null)) {
          return;
        }
        try {
          LicenseCache a = GetCache();
          a.Load();
          int c;
          if ((key == a.Key)) {
            c = 0;
          }
          else {
            c = 1;
          }
          if ((c == 0)) {
            a.Clear();
            cacheKey = null;
          }
        }
        catch (System.Exception) {
        }
      }
      
      protected virtual LicenseResult CreateContext(LicenseContext context) {
        return new CachedLicenseContext(this, context);
      }
      
      /// <summary>
      /// Copies KeyInfo.DateModified into activationToken and KeyInfo.DateExpiry into trialMode on
      /// the deserialized Validation before returning it.
      /// </summary>
      private Validation CreateValidation(string key) {
        Validation b = Validation.Deserialize(key);
        LicenseKeyInfo a = options.KeyInfo;
        b.activationToken = a.DateModified;
        b.trialMode = a.DateExpiry;
        return b;
      }
      
      /// <summary>
      /// Returns true only when RetryLimit is positive, isolated storage is available, the cache
      /// holds a LastError and RetryCount has already reached the limit; in that case the cached
      /// Data is cleared and saved. Otherwise it stores RetryTimeout, increments RetryCount and
      /// saves. For example, with RetryLimit 3 and RetryCount 2, the count becomes 3 and false is
      /// returned; on the next call 3 &gt;= 3, so the data is dropped and true is returned. Any
      /// exception gives false.
      /// </summary>
      private bool CheckRetryLimit() {
        try {
          if ((RetryLimit <= 0)) {
            return false;
          }
          LicenseCache a = GetCache();
          if (a.IsolatedStorageAvailable()) {
            a.Load();
            // With no recorded error the counter is left untouched, so only calls made after a
            // failure count toward the limit.
            if (string.IsNullOrEmpty(a.LastError)) {
              return false;
            }
            if ((a.RetryCount >= RetryLimit)) {
              a.Data = null;
              a.Save();
              return true;
            }
            a.RetryTimeout = new System.Nullable<System.TimeSpan>(RetryTimeout);
            a.RetryCount += 1;
            a.Save();
          }
        }
        catch (System.Exception ) {
        }
        return false;
      }
      
      /// <summary>
      /// CacheKey, Metadata and ReadContext pass straight to the inner context. Key, ReadValue,
      /// WriteValue and IsExpired work on the provider's LicenseCache.
      /// </summary>
      public class CachedLicenseContext : LicenseResult, LicenseContext, LicenseScope {
        
        private BoundLicenseProvider owner;
        
        private LicenseContext innerContext;
        
        private LicenseCache cache;
        
        public CachedLicenseContext(BoundLicenseProvider provider, LicenseContext context) {
          owner = provider;
          cache = provider.GetCache();
          innerContext = context;
      }
        
        public virtual string CacheKey {
          get {
            return innerContext.CacheKey;
          }
        }
        
        /// <summary>
        /// The cache is loaded lazily on first use; any failure while loading or reading gives null
        /// instead of an exception.
        /// </summary>
        public virtual string Key {
          get {
            try {
              // The expression is 0 exactly when the cache is not yet loaded, so Load runs only
              // once per cache instance here.
              if ((!cache.IsLoaded ? 0 : 1) == 0) {
                cache.Load();
              }
              return cache.Key;
            }
            catch (System.Exception ) {
            }
            return null;
          }
        }
        
        /// <summary>
        /// Replacing the inner context changes what CacheKey, Metadata, ReadContext and WriteValue
        /// pass their calls to from then on.
        /// </summary>
        public LicenseContext Store {
          get {
            return innerContext;
          }
          set {
            innerContext = value;
          }
        }
        
        public LicenseMetadata Metadata {
          get {
            return innerContext.Metadata;
          }
          set {
            innerContext.Metadata = value;
          }
        }
        
        /// <summary>
        /// Checks run in order: a zero RetryTimeout means expired, and MaxValue means not expired.
        /// Any other timeout counts as expired when the time since LastUpdate is longer than the
        /// timeout, or when the cache reports IsStale. If LastUpdate is missing, the time test is
        /// false and only IsStale decides. For example, with a 10-minute timeout and a last update
        /// 15 minutes ago, 15 &gt; 10 gives true; 5 minutes ago with a fresh cache gives false.
        /// </summary>
        public virtual bool IsExpired {
          get {
            System.TimeSpan a = owner.RetryTimeout;
            int s;
            if ((a == System.TimeSpan.Zero)) {
              s = 0;
            }
            else {
              s = 1;
            }
            if ((s == 0)) {
              return true;
            }
            int t;
            if ((a == System.TimeSpan.MaxValue)) {
              t = 0;
            }
            else {
              t = 1;
            }
            if ((t == 0)) {
              return false;
            }
            try {
              if ((!cache.IsLoaded ? 0 : 1) == 0) {
                cache.Load();
              }
              System.Nullable<System.TimeSpan> b;
              System.TimeSpan c;
              // The difference uses UtcNow, so it is meaningful only if LastUpdate is stored in
              // UTC; a LastUpdate in the future gives a negative span, which never exceeds the
              // timeout.
              System.DateTime o = System.DateTime.UtcNow;
              System.Nullable<System.DateTime> p = cache.LastUpdate;
              System.Nullable<System.TimeSpan> w;
              if ((!p.HasValue ? 0 : 1) == 0) {
                System.Nullable<System.TimeSpan> q;
                q = null;
                w = q;
              }
              else {
                w = new System.Nullable<System.TimeSpan>(o - p.GetValueOrDefault());
              }
              b = w;
              c = a;
              int z;
              if ((b.HasValue ? (b.GetValueOrDefault() > c) : false)) {
                z = 0;
              }
              else {
                z = 1;
              }
              if ((z == 0)) {
                return true;
              }
              int aa;
              if (cache.IsStale) {
                aa = 0;
              }
              else {
                aa = 1;
              }
              if ((aa == 0)) {
                return true;
              }
            }
            catch (System.Exception ) {
              // Failure to load or read the cache is reported as expired, not as valid.
              return true;
            }
            return false;
          }
        }
        
        public virtual object ReadContext(Type type) {
          return innerContext.ReadContext(type);
        }
        
        /// <summary>
        /// The type argument is ignored. Empty or missing cached Data, or any exception, gives
        /// null; otherwise the bytes are decoded as UTF-8.
        /// </summary>
        public virtual string ReadValue(Type type) {
          try {
            LicenseCache a = owner.GetCache();
            if ((!a.IsLoaded ? 0 : 1) == 0) {
              a.Load();
            }
            int o;
            if (ArrayHelper.IsNullOrEmpty<byte>(a.Data)) {
              o = 0;
            }
            else {
              o = 1;
            }
            if ((o == 0)) {
              return null;
            }
            return System.Text.Encoding.UTF8.GetString(a.Data);
          }
          catch (System.Exception ) {
          }
          return null;
        }
        
        /// <summary>
        /// The cache is loaded before Data is replaced, so the save starts from the stored state.
        /// The inner context is written only after the cache save succeeds, because both steps
        /// share one try block. A null value makes UTF8.GetBytes throw, which is swallowed, and
        /// nothing is written.
        /// </summary>
        public virtual void WriteValue(Type type, string value) {
          try {
            LicenseCache a = owner.GetCache();
            a.Load();
            a.Data = System.Text.Encoding.UTF8.GetBytes(value);
            a.Save();
            innerContext.WriteValue(type, value);
          }
          catch (System.Exception ) {
          }
        }
        
        /// <summary>
        /// If Key could not be read it is null, and ReleaseKey then returns without touching the
        /// cache.
        /// </summary>
        public virtual void Free() {
          owner.ReleaseKey(Key);
        }
      }
    }
    
    internal sealed class LicenseInfo : HardwareIdKey {
      
      /// <summary>
      /// A public mutable static, so one assignment changes the value seen by every LicenseInfo.
      /// </summary>
      public static int FormatVersion = 1;
      
      private string id;
      
      private string licenseKey;
      
      private Type type;
      
      private object instance;
      
      private System.Nullable<System.DateTime> issueDate;
      
      private System.Nullable<System.DateTime> expirationDate;
      
      private System.Nullable<System.DateTime> dateModified;
      
      private string signatureFingerprint;
      
      private System.Nullable<int> version;
      
      private LicenseeInfo licensee;
      
      private ProductInfo product;
      
      private System.Collections.Generic.List<string> components;
      
      private System.Collections.Generic.List<string> features;
      
      private System.Collections.Generic.ICollection<LicenseField> fields;
      
      private System.Collections.Generic.ICollection<LicenseRestriction> restrictions;
      
      private LicensePropertyCollection properties;
      
      /// <summary>
      /// Captured in UTC when the instance is created and never updated.
      /// </summary>
      private System.DateTime creationTime = System.DateTime.UtcNow;

      public string LicenseKey {
        get {
          return licenseKey;
        }
      }
      
      public string Id {
        get {
          return id;
        }
        set {
          id = value;
        }
      }
      
      public System.Nullable<System.DateTime> IssueDate {
        get {
          return issueDate;
        }
        set {
          issueDate = value;
        }
      }
      
      public System.Nullable<System.DateTime> ExpirationDate {
        get {
          return expirationDate;
        }
        set {
          expirationDate = value;
        }
      }
      
      public System.Nullable<System.DateTime> DateModified {
        get {
          return dateModified;
        }
        set {
          dateModified = value;
        }
      }
      
      public string SignatureFingerprint {
        get {
          return signatureFingerprint;
        }
        set {
          signatureFingerprint = value;
        }
      }
      
      public System.Nullable<int> Version {
        get {
          return version;
        }
        set {
          version = value;
        }
      }
      
      public LicenseeInfo Licensee {
        get {
          return licensee;
        }
        set {
          licensee = value;
        }
      }
      
      public ProductInfo Product {
        get {
          return product;
        }
        set {
          product = value;
        }
      }
      
      /// <summary>
      /// Features, Components, Fields and Restrictions return the internal lists themselves, so
      /// callers change this license's contents in place.
      /// </summary>
      public System.Collections.Generic.ICollection<string> Features {
        get {
          return features;
        }
      }
      
      public System.Collections.Generic.ICollection<string> Components {
        get {
          return components;
        }
      }
      
      public System.Collections.Generic.ICollection<LicenseField> Fields {
        get {
          return fields;
        }
      }
      
      public System.Collections.Generic.ICollection<LicenseRestriction> Restrictions {
        get {
          return restrictions;
        }
      }
      
      public System.Collections.Generic.ICollection<LicenseProperty> Properties {
        get {
          return properties;
        }
      }
      
      /// <summary>
      /// The parameterless form uses an empty key rather than null, so it passes the null check.
      /// </summary>
      public LicenseInfo() : this(string.Empty, null, null) {
      }
      
      internal LicenseInfo(string key) : this(key, null, null) {
      }
      
      /// <summary>
      /// Only a null key is rejected; an empty key is accepted. The exception message comes from
      /// StringResources.
      /// </summary>
      internal LicenseInfo(string key, Type type, object instance) {
        if ((key == null)) {
          throw new System.ArgumentNullException(StringResources.Get("", 60209));
        }
        Initialize(key, type, instance);
      }
      
      /// <summary>
      /// Release clears the key, instance and type references whatever the flag passed.
      /// </summary>
      ~LicenseInfo() {
        Release(false);
      }
      
      private void Release(bool disposing) {
        licenseKey = null;
        instance = null;
        type = null;
      }
      
      /// <summary>
      /// Every collection is created here, so the collection getters never return null on a
      /// constructed instance; the properties collection is bound to this license.
      /// </summary>
      private void Initialize(string key, Type type, object instance) {
        licenseKey = key;
        this.instance = instance;
        features = new System.Collections.Generic.List<string>();
        components = new System.Collections.Generic.List<string>();
        restrictions = new System.Collections.Generic.List<LicenseRestriction>();
        this.type = type;
        fields = new System.Collections.Generic.List<LicenseField>();
        properties = new LicensePropertyCollection(this);
      }
    }
}
