using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Torsavex.Licensing.Contract;
using Torsavex.Licensing.LowLevel.Utils;
using Torsavex.Licensing.Service;

namespace Torsavex.Licensing.Client.Implementation
{
    /// <summary>
    /// Class implementing the <see cref="IAuthenticationProvider"/> interface.
    /// </summary>
    internal sealed class AuthenticationProvider : IAuthenticationProvider, IDisposable
    {
        #region Fields

        private readonly Cache _cache;
        private readonly HttpClient _httpClient;

        private bool _disposed;
        private readonly object _disposeLock = new object();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationProvider"/> class.
        /// </summary>
        /// <param name="httpClient">The HTTP client.</param>
        /// <param name="tokenCacheKey">The cache key for the licensing server token.</param>
        /// <param name="tokenPath">The local path to the file that caches the licensing server token from the local file system.</param>
        /// <exception cref="ArgumentNullException">Thrown if any argument is a <c>null</c> reference.</exception>
        public AuthenticationProvider(HttpClient httpClient, string tokenCacheKey, string tokenPath = null)
        {
            if (httpClient == null)
                throw new ArgumentNullException(nameof(httpClient));
            _httpClient = httpClient;

            if (tokenCacheKey == null)
                throw new ArgumentNullException(nameof(tokenCacheKey));
            _cache = new Cache(tokenCacheKey);

            if (tokenPath != null)
                _cache.Path = tokenPath;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="AuthenticationProvider"/> class.
        /// </summary>
        ~AuthenticationProvider()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by the <see cref="AuthenticationProvider"/> class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the managed and unmanaged resources used by the <see cref="AuthenticationProvider"/>.
        /// </summary>
        /// <param name="disposing">Indication whether the object is disposed explicitly or by the garbage collector.</param>
        private void Dispose(bool disposing)
        {
            lock (_disposeLock)
            {
                if (_disposed)
                    return;

                if (disposing)
                {
                    _httpClient.Dispose();
                    _cache.Delete();
                }

                _disposed = true;
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public async Task<string> Authenticate(string userName, string password)
        {
            ThrowIfDisposed();

            if (password == null)
                throw new ArgumentNullException(nameof(password));

            if (_cache.TryGetTokenFromCache(out var cachedToken))
                return cachedToken;

            var request = new AuthenticateRequest
            {
                Username = userName,
                Password = password
            };

            var response = await _httpClient.Post<AuthenticateRequest, AuthenticateResponse>("/api/authenticate", request);

            _cache.TimeToLive = response.ExpiresIn.ToTimeSpan();
            _cache.StoreToken(response.Token);

            return response.Token;
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(AuthenticationProvider));
        }

        #endregion
    }
}
