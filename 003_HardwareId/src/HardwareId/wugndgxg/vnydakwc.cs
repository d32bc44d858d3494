/*
 * Base class that builds HttpClient instances from icdyntyp.adywevyk and keeps one vnydakwa per
 * name in a concurrent dictionary. pnjwxphz asks the cached vnydakwa for a token, then returns a
 * new client whose vnydakpn.ixd header holds the vnydaky.kykdwbwb prefix and that token. pnjwxpia
 * returns a new client with the vnydakpn.ad header removed. Both check for disposal first, and
 * disposing releases the cached vnydakwa entries but not the clients already returned.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;

namespace HardwareId.wugndgxg
{
    internal abstract class vnydakwc : vnydakwf, IDisposable
    {
        protected readonly vnydakvs icdyntyp;
        /// <summary>
        /// One entry per name, created on first use and disposed in Dispose(true).
        /// </summary>
        private readonly ConcurrentDictionary<string, vnydakwa> tokenClients;
        private bool disposed;
        private readonly object syncRoot = new object();

        protected vnydakwc(vnydakvs settings)
        {
            this.icdyntyp = settings;
            this.tokenClients = new ConcurrentDictionary<string, vnydakwa>();
        }
        
        private vnydakwa GetTokenClient(string name)
        {
            ThrowIfDisposed();
            var options = this.icdyntyp.adywevyk;
            return this.tokenClients.GetOrAdd(name, key =>
            {
                var httpClient = CreateHttpClient();
                // The token address joins tbphqukc with the name and the member name of
                // vnydakpn.iel, so a name of "x" yields "x.iel".
                var tokenUri = kbyzlemg.ntchtxzc(options.tbphqukc, $"{name}.{nameof(vnydakpn.iel)}");
                return new vnydakwa(httpClient, tokenUri, name);
            });
        }

        private HttpClient CreateHttpClient()
        {
            var options = icdyntyp.adywevyk;
            var clientOptions = new vnydakvt();
            // The optional callback may supply a handler and a timeout, and the defaults stay when
            // it sets neither.
            options.oawqbeoy?.Invoke(clientOptions);
            var handler = clientOptions.midaookf ?? new HttpClientHandler();
            var httpClient = new HttpClient(handler)
            {
                BaseAddress = new Uri(options.tbphqukb.ToCanonicalBase())
            };
            if (clientOptions.midaookg.HasValue)
                httpClient.Timeout = clientOptions.midaookg.Value;
            return httpClient;
        }

        protected async Task<HttpClient> pnjwxphz(string name)
        {
            ThrowIfDisposed();
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            // If the token request throws, the exception propagates and no client is built.
            var token = await this.GetTokenClient(name).unoipnwp(string.Empty, name);
            var httpClient = CreateHttpClient();
            // Removing before adding leaves exactly one value in this header.
            httpClient.DefaultRequestHeaders.Remove(vnydakpn.ixd);
            httpClient.DefaultRequestHeaders.Add(vnydakpn.ixd, $"{vnydaky.kykdwbwb} {token}");
            return httpClient;
        }

        protected HttpClient pnjwxpia()
        {
            ThrowIfDisposed();
            var httpClient = CreateHttpClient();
            httpClient.DefaultRequestHeaders.Remove(vnydakpn.ad);
            return httpClient;
        }
        
        /// <summary>
        /// The finalizer skips managed cleanup and only sets the disposed flag.
        /// </summary>
        ~vnydakwc()
            => Dispose(false);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            var obj = syncRoot;
            // The lock and flag make repeated or concurrent Dispose calls clean up once.
            lock (obj)
            {
                if (disposed) return;
                if (disposing)
                {
                    //dispose managed state (managed objects)
                    foreach (var v in tokenClients.Values) v.Dispose();
                    tokenClients.Clear();
                }

                disposed = true;
            }
        }

        private void ThrowIfDisposed()
        {
            if (disposed) throw new ObjectDisposedException(nameof(vnydakwc));
        }
    }
}
