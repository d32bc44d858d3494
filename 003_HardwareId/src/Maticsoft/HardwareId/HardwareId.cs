/*
 * Wraps server responses, license records, activation and validation payloads in small internal
 * classes, converting their date and duration fields with dcdswefd and jaqxydlx.
 * ServerErrorClassifier sorts exceptions by the status code on xcjfowiu or by a timeout cause.
 * LicenseProviderBase answers license requests synchronously by running txxjnipv on the thread
 * pool and blocking for its result. It builds validators from its settings and keeps a per-key
 * record in the storage object returned by GetStorage. Its nested StoredLicenseContext reads and
 * writes that record, uses CacheDuration to decide soukpsxj, and forwards the remaining members to
 * an inner context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

#pragma warning disable  
namespace Maticsoft.HardwareId
{
    #region HardwareId Types
    /// <summary>
    /// Has two separate constructors: one copies code, count, timestamp and duration from a
    /// response, the other keeps only an exception. So exactly one of the two kinds of data is
    /// filled, and the other stays at its default values.
    /// </summary>
    internal sealed class ServerResult
    {
        private string _text;

        private string _details;

        private readonly Exception _error;

        private readonly TimeSpan _duration;

        private readonly DateTime _timestamp;

        private readonly int _code;

        private readonly int _count;

        internal string Text
        {
            set
            {
                _text = value;
            }
        }

        internal string Details
        {
            set
            {
                _details = value;
            }
        }

        public Exception Error
        {
            get
            {
                return _error;
            }
        }

        /// <summary>
        /// True only for an instance built with the exception constructor, because the response
        /// constructor never assigns _error.
        /// </summary>
        public bool HasError
        {
            get
            {
                return Error != null;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
        }

        public ServerResult(xcjfowif response)
        {
            _code = response.umvjuwyt;
            _count = response.umvjuwyu;
            _timestamp = response.umvjuwyv.dcdswefd();
            _duration = response.umvjuwyw.jaqxydlx();
        }

        public ServerResult(Exception error)
        {
            _error = error;
        }
    }
    /// <summary>
    /// Copies a license record. The three dates are optional and stay null when the source field is
    /// null.
    /// </summary>
    internal sealed class LicenseState
    {
        private readonly bool _active;

        private readonly string _key;

        private readonly string _owner;

        private readonly bool _flag;

        private readonly int _count;

        private readonly DateTime? _createdOn;

        private readonly DateTime? _activatedOn;

        private readonly DateTime? _expiresOn;

        public LicenseState(xcjfowip source)
        {
            _active = source.dmomimdu;
            _key = source.dmomimdv;
            _owner = source.dmomimdw;
            xcjfowit created = source.dmomimdz;
            // The null check is needed because dcdswefd is called on the source field itself, and
            // calling it on null would throw.
            _createdOn = created == null ? (DateTime?)null : created.dcdswefd();
            xcjfowit activated = source.dmomimea;
            _activatedOn = activated == null ? (DateTime?)null : activated.dcdswefd();
            xcjfowit expires = source.dmomimeb;
            _expiresOn = expires == null ? (DateTime?)null : expires.dcdswefd();
            _count = source.dmomimdy;
            bool? flag = source.dmomimdx;
            // A missing flag becomes false.
            _flag = flag.GetValueOrDefault();
        }
    }
    /// <summary>
    /// Copies a license record with its item list. Like LicenseState, it maps each absent date to
    /// null.
    /// </summary>
    internal sealed class LicenseDetails
    {
        private readonly string _key;

        private readonly DateTime? _createdOn;

        private readonly DateTime? _activatedOn;

        private readonly DateTime? _expiresOn;

        private readonly int _maxActivations;

        private readonly int _activations;

        private readonly int _quantity;

        private readonly bool _isTrial;

        private readonly IEnumerable<xcjfowiq> _items;

        private string _rawText;

        internal string RawText
        {
            set
            {
                _rawText = value;
            }
        }

        public LicenseDetails(xcjfowin source)
        {
            _key = source.fotdesoz;
            xcjfowit created = source.fotdespe;
            _createdOn = created == null ? (DateTime?)null : created.dcdswefd();
            xcjfowit activated = source.fotdespf;
            _activatedOn = activated == null ? (DateTime?)null : activated.dcdswefd();
            xcjfowit expires = source.fotdespg;
            _expiresOn = expires == null ? (DateTime?)null : expires.dcdswefd();
            _maxActivations = source.fotdespc;
            _activations = source.fotdespb;
            _quantity = source.fotdespa;
            _isTrial = source.fotdespd;
            // ToList enumerates the source items at once, so _items is a snapshot taken at
            // construction. A null fotdesoy makes the constructor throw ArgumentNullException.
            _items = source.fotdesoy.ToList<xcjfowiq>();
        }
    }
    internal sealed class ServerError
    {
        private readonly int _code;

        private readonly int _subCode;

        private readonly string _message;

        public ServerError(xcjfowid source)
        {
            _code = source.tvdbffux;
            _subCode = source.tvdbffuy;
            _message = source.tvdbffuw;
        }
    }
    /// <summary>
    /// Unlike the other records, both the date and the duration are converted without a null check,
    /// so the source must supply both.
    /// </summary>
    internal sealed class ActivationInfo
    {
        private readonly string _key;

        private readonly DateTime _activatedOn;

        private readonly TimeSpan _validFor;

        private readonly int _activations;

        private readonly int _maxActivations;

        private xcjfowbz _license;

        internal xcjfowbz License
        {
            set
            {
                _license = value;
            }
        }

        public ActivationInfo(xcjfowib source)
        {
            _key = source.koiljvyn;
            _activations = source.koiljvyo;
            _maxActivations = source.koiljvyp;
            _validFor = source.koiljvyr.jaqxydlx();
            _activatedOn = source.koiljvyq.dcdswefd();
        }
    }
    /// <summary>
    /// Copies a validation payload. The expiry date is optional, and the license is attached later
    /// through the internal setter.
    /// </summary>
    internal sealed class ValidationInfo
    {
        private readonly string _key;

        private readonly DateTime? _expiresOn;

        private readonly int _activations;

        private readonly int _maxActivations;

        private readonly int _status;

        private xcjfowbz _license;

        private string _rawText;

        public xcjfowbz License
        {
            get
            {
                return _license;
            }
            internal set
            {
                _license = value;
            }
        }

        internal string RawText
        {
            set
            {
                _rawText = value;
            }
        }

        public ValidationInfo(xcjfowil source)
        {
            _activations = source.mhjngipr;
            _maxActivations = source.mhjngips;
            _key = source.mhjngipp;
            xcjfowit expires = source.mhjngipq;
            _expiresOn = expires == null ? (DateTime?)null : expires.dcdswefd();
            // Reads the status through mhjngipt, so a null mhjngipt makes the constructor throw
            // NullReferenceException.
            _status = source.mhjngipt.nglefuap;
        }
    }
    internal static class ServerErrorClassifier
    {
        /// <summary>
        /// For xcjfowiu the answer depends only on ofnewkxd: 503 or 102 gives true, and 404 gives
        /// false. Otherwise, only a TaskCanceledException whose InnerException is a
        /// TimeoutException counts, which is how HttpClient reports a timed-out request. A plain
        /// cancellation gives false.
        /// </summary>
        public static bool IsTransient(Exception error)
        {
            xcjfowiu serverError = error as xcjfowiu;
            if (serverError != null)
            {
                return serverError.ofnewkxd == 503 || serverError.ofnewkxd == 102;
            }

            return error is TaskCanceledException && error.InnerException is TimeoutException;
        }

        /// <summary>
        /// Any exception that is not xcjfowiu gives false. For xcjfowiu, only the four listed
        /// ofnewkxd values give true.
        /// </summary>
        public static bool IsLicenseRejected(Exception error)
        {
            xcjfowiu serverError = error as xcjfowiu;
            if (serverError == null)
            {
                return false;
            }

            return serverError.ofnewkxd == 525
                || serverError.ofnewkxd == 527
                || serverError.ofnewkxd == 529
                || serverError.ofnewkxd == 401;
        }
    }
    internal abstract partial class LicenseProviderBase : xcjfowdt, xcjfowdu
    {
        /// <summary>
        /// Supplies the validator options read in CreateValidator. It must be set before the first
        /// validation, or that method throws NullReferenceException.
        /// </summary>
        private xcjfowes _settings;

        /// <summary>
        /// Reset to null when ClearStoredLicense removes the matching stored key.
        /// </summary>
        private string _cachedKey;

        private TimeSpan _cacheDuration;

        private bool _requireOnline;

        private int _maxOfflineUses;

        private bool _silentMode;

        /// <summary>
        /// Called again at several sites. StoredLicenseContext keeps the instance it got at
        /// construction, while vpuxkyne, vpuxkynf, ClearStoredLicense and ConsumeOfflineUse each
        /// fetch their own.
        /// </summary>
        protected abstract xcjfowcm GetStorage();

        public TimeSpan CacheDuration
        {
            get
            {
                return _cacheDuration;
            }
        }

        public bool RequireOnline
        {
            get
            {
                return _requireOnline;
            }
        }

        public int MaxOfflineUses
        {
            get
            {
                return _maxOfflineUses;
            }
        }

        public bool SilentMode
        {
            get
            {
                return _silentMode;
            }
        }

        protected xcjfowes Settings
        {
            get
            {
                return _settings;
            }
        }

        /// <summary>
        /// Runs txxjnipv on a thread-pool thread, so its continuations do not need the caller's
        /// synchronization context while the caller waits. GetAwaiter().GetResult() rethrows the
        /// original exception rather than an AggregateException. The default token means the call
        /// cannot be cancelled.
        /// </summary>
        xcjfowbz xcjfowdu.GetLicense(xcjfowcg context, Type type, object instance)
        {
            return Task.Run<xcjfowbz>(() => txxjnipv(context, type, instance, default(CancellationToken))).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Builds a new validator for every call, so option changes in settings apply from the next
        /// call on.
        /// </summary>
        protected virtual xcjfowbz ValidateKey(string key, xcjfowcg context, Type type, object instance)
        {
            return CreateValidator(key).lajvnvva(key, context, type, instance);
        }

        /// <summary>
        /// A null key returns at once. Otherwise storage is cleared and _cachedKey reset only when
        /// the key equals jnrsriin after oxuexbmq runs. So a key that is not the one held in
        /// storage leaves the record untouched. Any exception is swallowed.
        /// </summary>
        protected virtual void ClearStoredLicense(string key)
        {
            if (key == null)
            {
                return;
            }
            try
            {
                xcjfowcm storage = GetStorage();
                storage.oxuexbmq();
                if (key == storage.jnrsriin)
                {
                    storage.oxuexbms();
                    _cachedKey = null;
                }
            }
            catch (Exception)
            {
            }
        }

        protected virtual xcjfowcf CreateContext(xcjfowcg context)
        {
            return new StoredLicenseContext(this, context);
        }

        /// <summary>
        /// Copies the two option values qborcvpm and qborcvpn from _settings.nvwlltwl onto the
        /// validator created for this key.
        /// </summary>
        private xcjfowbk CreateValidator(string key)
        {
            xcjfowbk validator = xcjfowbk.gkiusbui(key);
            xcjfowet options = _settings.nvwlltwl;
            validator.lmbdrevk = options.qborcvpm;
            validator.lmbdrevl = options.qborcvpn;
            return validator;
        }

        /// <summary>
        /// Returns true only when the stored counter jnrsriis has already reached MaxOfflineUses.
        /// In that case it nulls jnrsriip and calls oxuexbmr. Every other path returns false,
        /// including MaxOfflineUses of zero or less, oxuexbmp returning false, an empty jnrsriio, a
        /// counted use, and any exception. With MaxOfflineUses 3 and counter 2, the counter becomes
        /// 3 and the result is false; the next call finds 3 &gt;= 3 and returns true.
        /// </summary>
        private bool ConsumeOfflineUse()
        {
            try
            {
                if (MaxOfflineUses <= 0)
                {
                    return false;
                }
                xcjfowcm storage = GetStorage();
                if (storage.oxuexbmp())
                {
                    storage.oxuexbmq();
                    if (string.IsNullOrEmpty(storage.jnrsriio))
                    {
                        return false;
                    }
                    if (storage.jnrsriis >= MaxOfflineUses)
                    {
                        storage.jnrsriip = null;
                        storage.oxuexbmr();
                        return true;
                    }
                    // Each counted use also sets qqnhlugj to the current CacheDuration before the
                    // counter rises and oxuexbmr is called.
                    storage.qqnhlugj = new TimeSpan?(CacheDuration);
                    storage.jnrsriis++;
                    storage.oxuexbmr();
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Holds the provider, an inner context and one storage instance taken from GetStorage when
        /// it is constructed.
        /// </summary>
        public class StoredLicenseContext : xcjfowcf, xcjfowcg, xcjfowcy
        {
            private LicenseProviderBase _provider;

            private xcjfowcg _inner;

            private xcjfowcm _storage;

            public StoredLicenseContext(LicenseProviderBase provider, xcjfowcg inner)
            {
                _provider = provider;
                _inner = inner;
                _storage = provider.GetStorage();
            }

            public virtual string teycnsgl
            {
                get
                {
                    return _inner.teycnsgl;
                }
            }

            /// <summary>
            /// Calls oxuexbmq only when jnrsriit is false, then returns jnrsriin. Any exception
            /// yields null, which then makes svbmeudf a no-op.
            /// </summary>
            public virtual string soukpsxi
            {
                get
                {
                    try
                    {
                        if (!_storage.jnrsriit)
                        {
                            _storage.oxuexbmq();
                        }

                        return _storage.jnrsriin;
                    }
                    catch (Exception)
                    {
                    }
                    return null;
                }
            }

            public xcjfowcg teycnsgj
            {
                get
                {
                    return _inner;
                }
                set
                {
                    _inner = value;
                }
            }

            public xcjfowce teycnsgk
            {
                get
                {
                    return _inner.teycnsgk;
                }
                set
                {
                    _inner.teycnsgk = value;
                }
            }

            /// <summary>
            /// TimeSpan.Zero always gives true and TimeSpan.MaxValue always gives false. Otherwise
            /// the result is true when qqnhlugk is older than CacheDuration, when qqnhlugl is set,
            /// or when storage throws. With a one-hour duration, a qqnhlugk 90 minutes old gives
            /// true; one 30 minutes old with qqnhlugl false gives false. A missing qqnhlugk skips
            /// the age test.
            /// </summary>
            public virtual bool soukpsxj
            {
                get
                {
                    TimeSpan cacheDuration = _provider.CacheDuration;
                    if (cacheDuration == TimeSpan.Zero)
                    {
                        return true;
                    }
                    if (cacheDuration == TimeSpan.MaxValue)
                    {
                        return false;
                    }
                    try
                    {
                        if (!_storage.jnrsriit)
                        {
                            _storage.oxuexbmq();
                        }

                        // The age is measured against UtcNow, so qqnhlugk is compared as a UTC
                        // time.
                        DateTime now = DateTime.UtcNow;
                        DateTime? lastCheck = _storage.qqnhlugk;
                        if (lastCheck.HasValue && now - lastCheck.Value > cacheDuration)
                        {
                            return true;
                        }
                        if (_storage.qqnhlugl)
                        {
                            return true;
                        }
                    }
                    catch (Exception)
                    {
                        return true;
                    }
                    return false;
                }
            }

            public virtual object vpuxkyng(Type type)
            {
                return _inner.vpuxkyng(type);
            }

            /// <summary>
            /// Ignores the type argument and decodes the stored jnrsriip bytes as UTF-8, the same
            /// encoding vpuxkynf writes with. It returns null when xcjfowhb.ujfhqgsa reports true
            /// for those bytes, or when any exception occurs.
            /// </summary>
            public virtual string vpuxkyne(Type type)
            {
                try
                {
                    xcjfowcm storage = _provider.GetStorage();
                    if (!storage.jnrsriit)
                    {
                        storage.oxuexbmq();
                    }

                    if (xcjfowhb.ujfhqgsa<byte>(storage.jnrsriip))
                    {
                        return null;
                    }

                    return Encoding.UTF8.GetString(storage.jnrsriip);
                }
                catch (Exception)
                {
                }
                return null;
            }

            /// <summary>
            /// Stores the value as UTF-8 bytes, calls oxuexbmr, then forwards to the inner context,
            /// in that order. A throw at any step skips the rest silently, so a null value is not
            /// stored and is not forwarded.
            /// </summary>
            public virtual void vpuxkynf(Type type, string value)
            {
                try
                {
                    xcjfowcm storage = _provider.GetStorage();
                    storage.oxuexbmq();
                    storage.jnrsriip = Encoding.UTF8.GetBytes(value);
                    storage.oxuexbmr();
                    _inner.vpuxkynf(type, value);
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Clears the stored record only for the key that soukpsxi currently reports.
            /// </summary>
            public virtual void svbmeudf()
            {
                _provider.ClearStoredLicense(soukpsxi);
            }
        }
    }
    #endregion
}
