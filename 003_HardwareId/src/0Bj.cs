/*
 * Chooses a license parser from the raw license text, parses it through a reader that can be
 * watched by an optional monitor, then checks the parsed license for expiry, licensed types and
 * restrictions. Each outcome becomes a ValidationResult whose status number maps to a
 * LicenseException error code when it is turned into an exception. The license is stored in the
 * exception's Data so a monitor can recover it after a failure. Restriction factories are looked
 * up by attribute and cached in static dictionaries keyed by type.
 */
using System;
using System.Collections.Generic;

#nullable enable

/// <summary>
/// Base for the two parsers: Keys and Storage are copied into each subclass's reader at Parse time,
/// and the static helpers hold the validation rules shared by both.
/// </summary>
internal abstract class LicenseParser {
    private KeyStore keys;
    private LicenseStorage storage;
    public abstract LicenseData Parse(string licenseText, LicenseRequestContext context, Type type, object instance);
    /// <summary>
    /// Null text throws; text containing the marker string gets a MarkedLicenseParser, anything
    /// else a StandardLicenseParser. Keys and Storage are null on the new parser, and Parse passes
    /// whatever they hold at call time to its reader.
    /// </summary>
    public static LicenseParser Create(string licenseText) {
        if ((licenseText == null ? 0 : 1) == 0) {
            throw new ArgumentNullException(EncodedStrings.Get("", 58997));
        }
        int branch;
        if (HasFormatMarker(licenseText)) {
            branch = 0;
        }
        else {
            branch = 1;
        }
        if (branch == 0) {
            return new MarkedLicenseParser();
        }
        return new StandardLicenseParser();
    }
    public KeyStore Keys {
        get { return keys; }
        set { keys = value; }
    }
    public LicenseStorage Storage {
        get { return storage; }
        set { storage = value; }
    }
    /// <summary>
    /// Null or empty text returns false before Contains runs, since string.Contains on a null
    /// receiver would throw; the match itself is ordinal and case-sensitive.
    /// </summary>
    public static bool HasFormatMarker(string licenseText) {
        int branch;
        if (string.IsNullOrEmpty(licenseText)) {
            branch = 0;
        }
        else {
            branch = 1;
        }
        if (branch == 0) {
            return false;
        }
        return licenseText.Contains(EncodedStrings.Get("", 57678));
    }
    /// <summary>
    /// Any exception from the checks, including a NullReferenceException from a null license,
    /// becomes a status 0 result carrying the exception and license, so callers get a result
    /// instead of a throw.
    /// </summary>
    public static ValidationResult Validate(LicenseData license, LicenseRequestContext context, Type type, object instance) {
        try {
            return ValidateCore(license, context, type, instance);
        }
        catch (Exception ex) {
            return ValidationResult.FromException(ex, license);
        }
    }
    /// <summary>
    /// Checks run in a fixed order: expiry, then licensed type, then each restriction, and the
    /// first failure is returned. Shared results from ValidationResults go through WithLicense,
    /// which returns a copy, so the shared instances never carry a license.
    /// </summary>
    private static ValidationResult ValidateCore(LicenseData license, LicenseRequestContext context, Type type, object instance) {
        // A null id becomes empty so ClockCheck always receives a string.
        string licenseId = license.LicenseId;
        if ((licenseId == null ? 0 : 1) == 0) {
            licenseId = string.Empty;
        }
        DateTime? expireDate = license.ExpireDate;
        if (expireDate.HasValue) {
            // Only a license with an expiry date is affected: while the runtime is active, a
            // registered ExpirationPolicy with RejectLicense yields Disallowed (status 13, error
            // code 1) before the clock is consulted.
            if (context.Runtime != null && context.Runtime.IsActive) {
                ExpirationPolicy policy = (ExpirationPolicy) context.GetService(typeof(ExpirationPolicy));
                if (policy != null && policy.RejectLicense) {
                    return ValidationResults.Disallowed.WithLicense(license);
                }
            }
            ClockCheck clock = new ClockCheck(licenseId);
            DateTime expiration = expireDate.Value;
            // Both instants are compared in UTC. A tampered clock, or a LastSeen later than the
            // expiration, yields Expired (status 9, error code 2).
            if (clock.IsTampered || clock.LastSeen.ToUniversalTime() > expiration.ToUniversalTime()) {
                return ValidationResults.Expired.WithLicense(license);
            }
        }
        if (type != null) {
            // A null or empty LicensedTypes list licenses every type. Otherwise an entry must
            // equal the fixed string from EncodedStrings or the type name exactly (ordinal,
            // case-sensitive), or TypeNotLicensed (status 6) is returned.
            if (license.LicensedTypes != null && license.LicensedTypes.Count > 0) {
                bool licensed = false;
                string typeName = GetTypeName(type);
                foreach (string licensedType in license.LicensedTypes) {
                    if (licensedType.Equals(EncodedStrings.Get("", 57496), StringComparison.Ordinal) || licensedType.Equals(typeName, StringComparison.Ordinal)) {
                        licensed = true;
                        break;
                    }
                }
                if (!licensed) {
                    return ValidationResults.TypeNotLicensed.WithLicense(license);
                }
            }
        }
        if (license.Restrictions != null) {
            foreach (Restriction restriction in license.Restrictions) {
                try {
                    // Restriction codes 0 to 3 are mapped by FromRestrictionCode; any other code
                    // throws ArgumentException, which the catch below turns into a status 7
                    // result. The trace is written before the validity check, so passing and
                    // failing restrictions are both traced.
                    int code = restriction.Validate(context, type, instance);
                    ValidationResult result = ValidationResult.FromRestrictionCode(restriction, code, license, null);
                    restriction.WriteTrace(new object[] {
                        restriction.Name,
                        EncodedStrings.Get("", 59794),
                        result
                    });
                    if (!result.IsValid()) {
                        return result;
                    }
                }
                catch (Exception ex) {
                    // Covers throws from Validate, FromRestrictionCode and WriteTrace alike; each
                    // becomes status 7, which ToException reports as error code 11.
                    return ValidationResult.FromRestrictionException(restriction, ex, license);
                }
            }
        }
        // Reached only when expiry, type and every restriction passed, or were absent.
        return ValidationResults.Valid.WithLicense(license);
    }
    /// <summary>
    /// The class name comes from the type's TypeDescriptor provider first, so a custom descriptor
    /// can change the name matched against LicensedTypes. When the provider, descriptor or name is
    /// missing or empty, Type.FullName is used instead, and that can itself be null for some types.
    /// </summary>
    public static string GetTypeName(Type type) {
        string name = null;
        System.ComponentModel.TypeDescriptionProvider provider = System.ComponentModel.TypeDescriptor.GetProvider(type);
        int hasProvider;
        if (provider != null) {
            hasProvider = 0;
        }
        else {
            hasProvider = 1;
        }
        if (hasProvider == 0) {
            System.ComponentModel.ICustomTypeDescriptor descriptor = provider.GetTypeDescriptor(type);
            int hasDescriptor;
            if (descriptor != null) {
                hasDescriptor = 0;
            }
            else {
                hasDescriptor = 1;
            }
            if (hasDescriptor == 0) {
                name = descriptor.GetClassName();
            }
        }
        int isEmpty;
        if (string.IsNullOrEmpty(name)) {
            isEmpty = 0;
        }
        else {
            isEmpty = 1;
        }
        if (isEmpty == 0) {
            name = type.FullName;
        }
        return name;
    }
    /// <summary>
    /// Each result is turned into a LicenseFailure through ToFailure, which builds one exception
    /// per result. An empty list gives an aggregate with no failures, and a null list throws.
    /// </summary>
    public static Exception CreateAggregateException(List<ValidationResult> results) {
        List<LicenseFailure> failures = new List<LicenseFailure>();
        using (List<ValidationResult>.Enumerator enumerator = results.GetEnumerator()) {
            while ((!enumerator.MoveNext() ? 0 : 1) != 0) {
                ValidationResult result = enumerator.Current;
                failures.Add(result.ToFailure());
            }
        }
        return new AggregateLicenseException(failures);
    }
    /// <summary>
    /// Only CheckedLicenseStorage is tested; any other storage, including null, returns without a
    /// check. An inaccessible checked storage throws the StorageUnavailable exception (status 10,
    /// error code 8).
    /// </summary>
    public static void EnsureStorageAccessible(LicenseStorage storage) {
        int isChecked;
        if (storage is CheckedLicenseStorage) {
            isChecked = 0;
        }
        else {
            isChecked = 1;
        }
        if (isChecked == 0) {
            if ((!((CheckedLicenseStorage) storage).IsAccessible ? 0 : 1) == 0) {
                throw ValidationResults.StorageUnavailable.ToException(null);
            }
        }
    }
    /// <summary>
    /// A null type, or a type with no key blob, returns null; otherwise the blob is turned into a
    /// PublicKey.
    /// </summary>
    public static PublicKey GetPublicKey(Type type) {
        int isNull;
        if (type == default(Type)) {
            isNull = 0;
        }
        else {
            isNull = 1;
        }
        if (isNull == 0) {
            return null;
        }
        byte[] blob = ReflectionHelper.GetKeyBlob(type);
        int hasBlob;
        if (blob == null) {
            hasBlob = 0;
        }
        else {
            hasBlob = 1;
        }
        if (hasBlob == 0) {
            return null;
        }
        return PublicKey.FromBlob(blob);
    }
}
/// <summary>
/// Carries a LicenseData inside Exception.Data so the license survives a throw; the parsers'
/// monitored path reads it back in their catch blocks.
/// </summary>
internal static class LicenseExceptionData {
    /// <summary>
    /// A null license stores nothing. An ArgumentException raised by the Data store is ignored so
    /// that attaching the license never replaces the error being built.
    /// </summary>
    public static void SetLicense(System.Exception exception, LicenseData license) {
        int hasLicense;
        if (license != null) {
            hasLicense = 0;
        }
        else {
            hasLicense = 1;
        }
        if (hasLicense == 0) {
            try {
                exception.Data[(object) EncodedStrings.Get("", 58224)] = (object) license;
            }
            catch (System.ArgumentException) {
            }
        }
    }
    /// <summary>
    /// A null exception, a missing entry or a value that is not LicenseData all give null through
    /// the as cast.
    /// </summary>
    public static LicenseData GetLicense(System.Exception exception) {
        return ((exception == null ? 0 : 1) != 0 ? exception.Data[(object) EncodedStrings.Get("", 63198)] : null) as LicenseData;
    }
}
/// <summary>
/// Holds one validation outcome; status 1 is the only valid status, and GetErrorCode translates
/// status numbers into the error code used by LicenseException.
/// </summary>
internal sealed class ValidationResult {
    private int status;
    private string restrictionId;
    private string restrictionName;
    private Exception error;
    private LicenseData license;
    public int Status {
        get { return status; }
    }
    public string RestrictionId {
        get { return restrictionId; }
        set { restrictionId = value; }
    }
    public string RestrictionName {
        get { return restrictionName; }
        set { restrictionName = value; }
    }
    public Exception Error {
        get { return error; }
        set { error = value; }
    }
    public LicenseData License {
        get { return license; }
        set { license = value; }
    }
    /// <summary>
    /// Status 7 is the restriction-failure status and reports as error code 11.
    /// </summary>
    public static ValidationResult FromRestrictionException(Restriction restriction, Exception error, LicenseData? license = null) {
        return new ValidationResult(7) {
            RestrictionId = restriction.Id,
            RestrictionName = restriction.Name,
            Error = error,
            License = license
        };
    }
    /// <summary>
    /// Code 0 gives a valid result (status 1) with no restriction fields set. Codes 1, 2 and 3 give
    /// statuses 5, 11 and 7 with the restriction's id and name; for example code 2 becomes status
    /// 11, error code 12, which ToException words using the restriction name.
    /// </summary>
    public static ValidationResult FromRestrictionCode(Restriction restriction, int code, LicenseData? license = null, Exception? error = null) {
        ValidationResult result;
        if ((code == 0 ? 0 : 1) == 0) {
            return new ValidationResult(1) {
                License = license
            };
        }
        result = null;
        switch (code) {
            case 1:
                result = new ValidationResult(5);
                break;
            case 2:
                result = new ValidationResult(11);
                break;
            case 3:
                result = new ValidationResult(7);
                break;
            default:
                throw new System.ArgumentException(EncodedStrings.Get("", 62013));
        }
        result.RestrictionId = restriction.Id;
        result.RestrictionName = restriction.Name;
        result.Error = error;
        result.License = license;
        return result;
    }
    public static ValidationResult FromException(Exception error, LicenseData? license = null) {
        return new ValidationResult(0) {
            Error = error,
            License = license
        };
    }
    public ValidationResult(int status) {
        this.status = status;
    }
    /// <summary>
    /// Status has no setter, so a new instance is built with the same status and fields and only
    /// the license replaced; the original is left unchanged.
    /// </summary>
    public ValidationResult WithLicense(LicenseData license) {
        return new ValidationResult(status) {
            RestrictionId = RestrictionId,
            RestrictionName = RestrictionName,
            Error = Error,
            License = license
        };
    }
    /// <summary>
    /// A null license or null id gives an empty id; the exception comes from ToException with no
    /// inner exception, so the name-based message rules apply.
    /// </summary>
    public LicenseFailure ToFailure() {
        LicenseData data = License;
        string licenseId;
        if ((data == null ? 0 : 1) == 0) {
            licenseId = null;
        }
        else {
            licenseId = data.LicenseId;
        }
        if ((licenseId == null ? 0 : 1) == 0) {
            licenseId = string.Empty;
        }
        return new LicenseFailure(licenseId, ToException(null)) {
            RestrictionName = RestrictionName
        };
    }
    internal bool IsValid() {
        return status == 1;
    }
    /// <summary>
    /// With an inner exception only the error code is used. Otherwise code 11 with a restriction
    /// name uses Error's message, or formatted text with the lowercased name; code 12 with a name
    /// always uses formatted text; other codes wrap Error or carry the code alone. For example,
    /// status 7 from a restriction named "Trial" with no Error gives code 11 and text built from
    /// "trial". The license is attached in every case.
    /// </summary>
    public Exception ToException(Exception? inner = null) {
        LicenseException exception;
        if (inner != null) {
            exception = new LicenseException(GetErrorCode(), inner);
        }
        else {
            int code = GetErrorCode();
            if (!string.IsNullOrEmpty(RestrictionName) && code == 11) {
                if (Error != null) {
                    exception = new LicenseException(code, Error.Message);
                }
                else {
                    exception = new LicenseException(code, string.Format(EncodedStrings.Get("", 60780), (object) RestrictionName.ToLowerInvariant()));
                }
            }
            else if (!string.IsNullOrEmpty(RestrictionName) && code == 12) {
                exception = new LicenseException(code, string.Format(EncodedStrings.Get("", 62759), (object) RestrictionName.ToLowerInvariant()));
            }
            else if (Error != null) {
                exception = new LicenseException(code, Error);
            }
            else {
                exception = new LicenseException(code);
            }
        }
        AttachLicense(exception);
        return exception;
    }
    private void AttachLicense(System.Exception? exception) {
        LicenseExceptionData.SetLicense(exception, License);
    }
    /// <summary>
    /// Statuses not listed, such as 0 and 1, give 0. For example, Expired has status 9 and reports
    /// as 2, and TypeNotLicensed has status 6 and reports as 6.
    /// </summary>
    private int GetErrorCode() {
        switch (status) {
            case 2:
                return 5;
            case 3:
                return 4;
            case 4:
                return 3;
            case 5:
                return 10;
            case 6:
                return 6;
            case 7:
                return 11;
            case 8:
                return 9;
            case 9:
                return 2;
            case 12:
                return 7;
            case 10:
                return 8;
            case 11:
                return 12;
            case 13:
                return 1;
        }
        return 0;
    }
}
/// <summary>
/// Shared result instances for fixed outcomes. Statuses 5, 7 and 11 are absent because they come
/// only from restriction results, and status 0 comes only from FromException.
/// </summary>
internal sealed class ValidationResults {
    public static ValidationResult Valid;
    public static ValidationResult Invalid;
    public static ValidationResult BadSignature;
    public static ValidationResult Malformed;
    public static ValidationResult TypeNotLicensed;
    public static ValidationResult NotFound;
    public static ValidationResult Expired;
    public static ValidationResult StorageUnavailable;
    public static ValidationResult Revoked;
    public static ValidationResult Disallowed;
    public ValidationResults() {
    }
    static ValidationResults() {
        Valid = new ValidationResult(1);
        Invalid = new ValidationResult(2);
        BadSignature = new ValidationResult(3);
        Malformed = new ValidationResult(4);
        TypeNotLicensed = new ValidationResult(6);
        NotFound = new ValidationResult(8);
        Expired = new ValidationResult(9);
        StorageUnavailable = new ValidationResult(10);
        Revoked = new ValidationResult(12);
        Disallowed = new ValidationResult(13);
    }
}
internal sealed class StandardLicenseParser : LicenseParser {
    /// <summary>
    /// Context and Storage are set on the reader first. If an ILicenseMonitor is registered,
    /// reading goes through the monitored path with wrapped keys; otherwise the reader gets Keys
    /// directly.
    /// </summary>
    public override LicenseData Parse(string licenseText, LicenseRequestContext context, Type type, object instance) {
        StandardLicenseReader reader = new StandardLicenseReader();
        reader.Context = context;
        reader.Storage = Storage;
        ILicenseMonitor monitor = (ILicenseMonitor) ServiceRegistry.Current.GetService(typeof(ILicenseMonitor));
        if (monitor != null) {
            return ParseMonitored(reader, monitor, licenseText, type, instance);
        }
        reader.Keys = Keys;
        return reader.Read(licenseText, type, instance);
    }
    /// <summary>
    /// Keys are wrapped in a RecordingKeyStore so the monitor receives its Records on success and
    /// on failure alike. A null result skips OnLicenseRead and is still returned. On a throw, the
    /// license is taken from the exception's Data when one was attached, the monitor is told, and
    /// the exception is rethrown with its stack trace kept.
    /// </summary>
    private LicenseData ParseMonitored(StandardLicenseReader reader, ILicenseMonitor monitor, string licenseText, Type type, object? instance) {
        RecordingKeyStore recordingKeys = new RecordingKeyStore(Keys);
        reader.Keys = recordingKeys;
        try {
            LicenseData license = reader.Read(licenseText, type, instance);
            int hasLicense;
            if (license != null) {
                hasLicense = 0;
            }
            else {
                hasLicense = 1;
            }
            if (hasLicense == 0) {
                monitor.OnLicenseRead(license, recordingKeys.Records);
            }
            return license;
        }
        catch (System.Exception ex) {
            LicenseData failedLicense = LicenseExceptionData.GetLicense(ex);
            monitor.OnLicenseError(ex, failedLicense, recordingKeys.Records);
            throw;
        }
    }
}
/// <summary>
/// Follows the same flow as StandardLicenseParser, using a MarkedLicenseReader instead.
/// </summary>
internal sealed class MarkedLicenseParser : LicenseParser {
    public override LicenseData Parse(string licenseText, LicenseRequestContext context, Type type, object instance) {
        MarkedLicenseReader reader = new MarkedLicenseReader();
        reader.Context = context;
        reader.Storage = Storage;
        ILicenseMonitor monitor = (ILicenseMonitor) ServiceRegistry.Current.GetService(typeof(ILicenseMonitor));
        if (monitor != null) {
            return ParseMonitored(reader, monitor, licenseText, type, instance);
        }
        reader.Keys = Keys;
        return reader.Read(licenseText, type, instance);
    }
    /// <summary>
    /// Same monitoring rules as the standard parser: Records go to the monitor on both outcomes,
    /// and the original exception is rethrown.
    /// </summary>
    private LicenseData ParseMonitored(MarkedLicenseReader reader, ILicenseMonitor monitor, string licenseText, Type type, object? instance) {
        RecordingKeyStore recordingKeys = new RecordingKeyStore(Keys);
        reader.Keys = recordingKeys;
        try {
            LicenseData license = reader.Read(licenseText, type, instance);
            int hasLicense;
            if (license != null) {
                hasLicense = 0;
            }
            else {
                hasLicense = 1;
            }
            if (hasLicense == 0) {
                monitor.OnLicenseRead(license, recordingKeys.Records);
            }
            return license;
        }
        catch (System.Exception ex) {
            LicenseData failedLicense = LicenseExceptionData.GetLicense(ex);
            monitor.OnLicenseError(ex, failedLicense, recordingKeys.Records);
            throw;
        }
    }
}
/// <summary>
/// factoriesByTarget maps a target type to its factory, or to null when none applies, so the
/// reflection lookup runs once per type. factoriesByType maps a factory's own runtime type to its
/// instance. Both dictionaries are created on first write.
/// </summary>
internal sealed class RestrictionFactoryCache {
    private static Dictionary<Type, object> factoriesByTarget;
    private static Dictionary<Type, RestrictionFactory> factoriesByType;
    /// <summary>
    /// Returns null when the type has no usable factory. Otherwise the factory builds the
    /// restriction from the name, type and instance; context is not used here.
    /// </summary>
    public static Restriction CreateRestriction(string name, LicenseRequestContext context, Type type, object instance) {
        RestrictionFactory factory = GetCachedFactory(type);
        // A null factory combined with IsCached true means a null was cached earlier, so the
        // attribute is not read again.
        if (factory == null && !IsCached(type)) {
            RestrictionFactoryAttribute attribute = (RestrictionFactoryAttribute) ReflectionHelper.GetAttribute(type, typeof(RestrictionFactoryAttribute), false);
            if (attribute != null) {
                _ = attribute.FactoryType;
                // The factoriesByType lookup is tried first, and a factory is created through
                // ReflectionHelper only when that lookup finds nothing.
                factory = GetFactoryByType(type);
                if (factory == null) {
                    factory = (RestrictionFactory) ReflectionHelper.CreateFactory(type);
                }
            }
            // Runs even when factory is null, which records the miss for later calls.
            CacheFactory(type, factory);
        }
        Restriction restriction = null;
        if (factory != null) {
            restriction = factory.Create(name, type, instance);
        }
        return restriction;
    }
    private static RestrictionFactory? GetCachedFactory(Type type) {
        int hasCache;
        if (factoriesByTarget != null) {
            hasCache = 0;
        }
        else {
            hasCache = 1;
        }
        if (hasCache == 0) {
            object cached;
            if (factoriesByTarget.TryGetValue(type, out cached)) {
                return (RestrictionFactory) cached;
            }
        }
        return null;
    }
    private static bool IsCached(Type type) {
        int hasCache;
        if (factoriesByTarget != null) {
            hasCache = 0;
        }
        else {
            hasCache = 1;
        }
        return hasCache == 0 && factoriesByTarget.ContainsKey(type);
    }
    private static RestrictionFactory? GetFactoryByType(Type type) {
        int hasCache;
        if (factoriesByType != null) {
            hasCache = 0;
        }
        else {
            hasCache = 1;
        }
        if (hasCache == 0) {
            RestrictionFactory cached;
            if (factoriesByType.TryGetValue(type, out cached)) {
                return cached;
            }
        }
        return null;
    }
    /// <summary>
    /// The target entry is always written, replacing any earlier value. A non-null factory is also
    /// indexed by its runtime type, so a later factory of the same runtime type replaces the
    /// earlier one there.
    /// </summary>
    private static void CacheFactory(Type type, RestrictionFactory factory) {
        if ((factoriesByTarget == null ? 0 : 1) == 0) {
            factoriesByTarget = new Dictionary<Type, object>();
        }
        factoriesByTarget[type] = factory;
        int hasFactory;
        if (factory != null) {
            hasFactory = 0;
        }
        else {
            hasFactory = 1;
        }
        if (hasFactory == 0) {
            if ((factoriesByType == null ? 0 : 1) == 0) {
                factoriesByType = new Dictionary<Type, RestrictionFactory>();
            }
            factoriesByType[factory.GetType()] = factory;
        }
    }
}
