/*
 * Wraps an HttpClient to call a licensing endpoint. It posts a token, reads the reply as text, and
 * passes that text to LicensingProxy, which returns the security token. The service takes over the
 * client: disposing the service disposes the client, and calls made after disposal throw
 * ObjectDisposedException.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Torsavex.Licensing.Service;

namespace Torsavex.Licensing
{
    internal sealed class LicenseService : ServiceBase, IDisposable
    {
        private readonly LicensingProxy _proxy;
        private readonly HttpClient _client;

        private bool _disposed;
        private readonly object _disposeLocker = new object(); 

        /// <summary>
        /// The client is checked and stored before apiKey is checked. A null apiKey therefore still
        /// throws, but only after the client field is set. The token key is optional and is set on
        /// the proxy only when one is supplied.
        /// </summary>
        public LicenseService(HttpClient client, string apiKey, string tokenKey = null)
        {
            if (client == null)
                throw new ArgumentNullException("client");

            _client = client;

            if (apiKey == null)
                throw new ArgumentNullException("apiKey");

            _proxy = new LicensingProxy(apiKey);

            if (tokenKey != null)
                _proxy.TokenKey = tokenKey;
        }

        public async Task<string> AuthenticateAsync(string api, string tokenString)
        {
            if (tokenString == null)
                throw new ArgumentNullException("tokenString");

            this.ThrowIfDisposed();

            string value;

            // The using block disposes the response once its body has been read, and the text is
            // parsed only afterwards. A failed HTTP status is not checked here, so whatever body
            // comes back goes to TransformResponse.
            using (HttpResponseMessage result = await _client.PostAsync(_proxy.AuthenticateUri(api),
                                        _proxy.AuthenticatedRequestContent(tokenString)))
                value = await result.Content.ReadAsStringAsync();
            
            AuthenticateResponse response = _proxy.TransformResponse<AuthenticateResponse>(value);
            return response.SecurityToken;
        }

        ~LicenseService()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// The flag is checked again inside the lock so that concurrent Dispose calls release the
        /// client only once. On the finalizer path (disposing false), nothing is released and the
        /// flag stays unset.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            lock (_disposeLocker)
            {
                if (_disposed)
                    return;

                if (disposing)
                {
                    _client.Dispose();
                    _disposed = true;
                }
            }
        }

        /// <summary>
        /// Called after the tokenString null check, so a null token reports ArgumentNullException
        /// even on a disposed service.
        /// </summary>
        private void ThrowIfDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException("LicenseService");
        }
    }
}
