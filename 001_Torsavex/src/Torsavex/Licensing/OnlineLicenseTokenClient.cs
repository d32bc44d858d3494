namespace Torsavex.Licensing
{
    using System;
    using System.Collections.Concurrent;
    using System.Net.Http;
    using System.Security.Cryptography;

    /// <summary>
    /// The online license token client.
    /// </summary>
    internal abstract partial class OnlineLicenseTokenClient : OnlineService, IDisposable
    {
        /// <summary>
        /// The service licensing.
        /// </summary>
        protected readonly TorsavexService TorsavexService;

        /// <summary>
        /// The _http client.
        /// </summary>
        private readonly ConcurrentDictionary<string, HttpClient> httpClients;

        /// <summary>
        /// Indicates if the object is disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// An object for locking.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineLicenseTokenClient" /> class.
        /// </summary>
        protected OnlineLicenseTokenClient(TorsavexService torsavexService)
        {
            // Holds one client per application id, so keys that share their first four
            // dash-separated parts reuse the same client.
            this.httpClients = new ConcurrentDictionary<string, HttpClient>();
            this.TorsavexService = torsavexService;
        }

        /// <summary>
        /// Gets the HTTP client.
        /// </summary>
        /// <returns>The HTTP client.</returns>
        private HttpClient GetHttpClient(string userKey)
        {
            // The key must have at least four dash-separated parts, or the index below throws
            // IndexOutOfRangeException.
            var licenseKeyParts = userKey.Split('-');
            // Only the first four parts form the cache key, so any further parts of the key don't
            // create a new client.
            var appid = string.Join("-", new string[] { licenseKeyParts[0], licenseKeyParts[1], licenseKeyParts[2], licenseKeyParts[3] });
            // GetOrAdd may call CreateHttpClient more than once under a race, but only one result
            // is stored for each id.
            return this.httpClients.GetOrAdd(appid, CreateHttpClient);
        }

        /// <summary>
        /// Gets the unauthenticated Http Client
        /// </summary>
        /// <returns></returns>
        protected HttpClient GetUnauthenticatedHttpClient()
        {
            var httpClient = this.GetHttpClient();
            // Clearing the headers changes the shared instance, so any other caller holding this
            // client loses its headers too.
            httpClient.DefaultRequestHeaders.Clear();
            return httpClient;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="OnlineLicenseTokenClient"/> class.
        /// </summary>
        ~OnlineLicenseTokenClient()
        {
            // From the finalizer only the flag is set; the clients are managed objects and aren't
            // touched here.
            this.Dispose(false);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Dispose(true) already released everything, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing">Indicator if the managed resources are to be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            // The flag is read before the lock, so two callers racing can both get in; clients are
            // cleared inside the lock, so a second pass only loops over an empty set.
            lock (this.lockObject)
            {
                if (disposing)
                {
                    foreach (var httpClient in this.httpClients.Values)
                    {
                        httpClient.Dispose();
                    }

                    this.httpClients.Clear();
                }

                this.disposed = true;
            }
        }
    }
}
