/*
 * Client for a stream service that wraps a caller-supplied HttpClient and a StreamHandler built
 * from the base address. AuthenticateAsync sends the username and password through the handler and
 * returns the access token from the response. Disposal only sets a flag, guarded by syncObject,
 * that CheckDisposed tests before each call. It does not dispose the HttpClient, which the caller
 * still owns.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Torsavex.Licensing.Service;

namespace Torsavex.Licensing.StreamService
{
    internal sealed class StreamHttpClient : StreamClientBase, IDisposable
    {
        private readonly StreamHandler handler;
        private readonly HttpClient client;
        private readonly object syncObject = new object();
        private bool disposed;

        public StreamHttpClient(HttpClient client, string baseAddress, string xsrfCookieName = null)
        {
            if (client == null) throw new ArgumentNullException("client");
            if (baseAddress == null) throw new ArgumentNullException("baseAddress");

            this.client = client;
            this.handler = new StreamHandler(baseAddress);

            // When no cookie name is given, the handler keeps its own default XSRF cookie name.
            if (xsrfCookieName != null) this.handler.XsrfCookieName = xsrfCookieName;
        }

        ~StreamHttpClient()
        {
            this.Dispose(true);
        }

        public async Task<string> AuthenticateAsync(string username, string password)
        {
            // After Dispose, this throws ObjectDisposedException before any request is sent.
            this.CheckDisposed();

            var request = new AuthenticateRequest(username, password);
            var response = await this.handler.AuthenticateAsync(this.client, request);

            return response.AccessToken;
        }

        /// <summary>
        /// This only sets the flag, so calling Dispose more than once is harmless.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing) lock (this.syncObject)
            {
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        private void CheckDisposed()
        {
            if (this.disposed) throw new ObjectDisposedException(nameof(StreamHttpClient));
        }
    }
}
