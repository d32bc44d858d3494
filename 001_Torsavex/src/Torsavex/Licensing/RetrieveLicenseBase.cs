/*
 * Provides authenticated HttpClient instances for license retrieval against a set of named license
 * server zones, and keeps a per-machine-key cache of retrieval results that is disposed with the
 * object. GetHttpClientAsync picks a zone in one of three ways. It uses the configured zone when
 * the caching option is Default and that zone is known. When caching is both zone and
 * client-access-key invariant, it uses the zone recorded in a cached result for the machine key.
 * Otherwise it falls back to GetAvailableHttpClient, which probes the zones and stores the first
 * responsive one in Service.LicenseServerZone.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Torsavex.Licensing
{
    internal abstract class RetrieveLicenseBase : IRetrieveLicense, IDisposable
    {
        #region Fields and properties
        protected readonly TorsavexService Service;

        /// <summary>
        /// Cached retrieval results keyed by machine key; remaining entries are disposed in
        /// Dispose(true).
        /// </summary>
        private readonly ConcurrentDictionary<string, RetrieveLicenseResult> LicensesByMachineKey;

        private bool _disposed;

        private readonly object _lockObj = new object();
        #endregion

        #region Initialize and dispose
        protected RetrieveLicenseBase(TorsavexService service)
        {
            Service = service;
            LicensesByMachineKey = new ConcurrentDictionary<string, RetrieveLicenseResult>();
        }
        #region Helpers
        /// <summary>
        /// Returns the cached result for the machine key, or null when no entry is stored.
        /// </summary>
        private RetrieveLicenseResult RetrieveCachedLicenseResult(string machineKey)
        {
            var result = LicensesByMachineKey.Keys.Contains(machineKey)
                ? LicensesByMachineKey[machineKey]
                : null;
            return result;
        }

        /// <summary>
        /// Builds a new handler and client on every call; a proxy is used only when Service.Proxy
        /// is non-null, and requests time out after 90 seconds. Callers add the bearer header.
        /// </summary>
        private HttpClient GetHttpClient()
        {
            var messageHandler = new HttpClientHandler
            {
                UseDefaultCredentials = true,
                Credentials = Service.Credentials,
                UseProxy = !(Service.Proxy is null),
                Proxy = Service.Proxy
            };
            var httpClient = new HttpClient(messageHandler)
            {
                Timeout = TimeSpan.FromSeconds(90)
            };
            return httpClient;
        }
        #endregion

        #region Async helpers
        protected async Task<HttpClient> GetHttpClientAsync(string machineKey)
        {
            // True only for exactly the Default option with a non-blank configured zone name that
            // exists in the zone map.
            bool IsZoneMatching(LicenseCachingOption option) =>
                option == LicenseCachingOption.Default && !string.IsNullOrWhiteSpace(Service.LicenseServerZone) &&
                Service.LicenseServerZones.Keys.Contains(Service.LicenseServerZone);

            if (IsZoneMatching(Service.CachingOption))
            {
                var zone = Service.LicenseServerZones[Service.LicenseServerZone];
                var token = await Service.GetTokenAsync(zone);
                var httpClient = GetHttpClient();
                httpClient.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", token);
                return httpClient;
            }
            else
            {
                // HasFlag requires both flags to be set; having only one of them skips the cache
                // and goes to probing.
                var options = LicenseCachingOption.ZoneInvariant |
                              LicenseCachingOption.ClientAccessKeyInvariant;
                if (Service.CachingOption.HasFlag(options))
                {
                    var licenseResult = RetrieveCachedLicenseResult(machineKey);
                    if (!(licenseResult is null))
                    {
                        // Uses the zone stored with the cached result, not
                        // Service.LicenseServerZone.
                        var zone = Service.LicenseServerZones[licenseResult.LicenseServerZone];
                        var token = await Service.GetTokenAsync(zone);
                        var httpClient = GetHttpClient();
                        httpClient.DefaultRequestHeaders.Authorization =
                            new AuthenticationHeaderValue("Bearer", token);
                        return httpClient;
                    }
                }

                // Reached when neither rule applies or no cached result exists for this machine
                // key.
                return GetAvailableHttpClient();
            }
        }

        protected HttpClient GetAvailableHttpClient()
        {
            // The lock lets only one caller at a time probe zones and update LicenseServerZone.
            lock (_lockObj)
            {
                // Zones are tried in dictionary enumeration order; the first whose Ping GET
                // returns a success status is kept and returned.
                foreach (var kv in Service.LicenseServerZones)
                {
                    var token = Service.GetToken(kv.Value);
                    var httpClient = GetHttpClient();
                    httpClient.DefaultRequestHeaders.Authorization =
                        new AuthenticationHeaderValue("Bearer", token);

                    var request = new HttpRequestMessage(HttpMethod.Get,
                        new Uri(httpClient.BaseAddress, ApiPath.Ping));
                    // Blocks the calling thread until the ping response arrives.
                    var response = httpClient.SendAsync(request).Result;

                    var isFound = response.IsSuccessStatusCode;
                    if (isFound)
                    {
                        Service.LicenseServerZone = kv.Key;
                        return httpClient;
                    }
                }
            }

            // Thrown when the zone map is empty or no zone answered with a success status.
            throw new TorsavexException(Resources.NoServerAvailable);
        }
        #endregion

        #region Dispose and destructor
        /// <summary>
        /// Releases the resources used.
        /// </summary>
        ~RetrieveLicenseBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the resources used.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cached results are disposed only when disposing is true; the finalizer passes false. The
        /// _disposed flag makes repeated calls no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing)
            {
                // TryRemove takes each entry out before disposing it, so an entry is disposed at
                // most once by this loop.
                foreach (var key in LicensesByMachineKey.Keys)
                    if (LicensesByMachineKey.TryRemove(key,
                        out var item))
                        item?.Dispose();
            }

            _disposed = true;
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException(GetType().FullName);
        }
        #endregion
        #endregion
    }
}
