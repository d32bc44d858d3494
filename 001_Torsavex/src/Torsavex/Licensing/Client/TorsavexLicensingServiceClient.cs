using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Torsavex.Licensing.Client.Http;
using Torsavex.Licensing.Service;

namespace Torsavex.Licensing.Client
{
    /// <summary>
    /// Represents an implementation of an HTTP protocol client for retrieving authentication configuration from a Torsavex Licensing Service.
    /// </summary>
    internal sealed class TorsavexLicensingServiceClient : ILicenseServiceClient, IDisposable
    {
        private readonly TorsavexHttpClient mTorsavexHttpClient;
        private readonly HttpClient mHttpClient;
        private readonly object mlock = new object();

        private bool mdisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="TorsavexLicensingServiceClient"/> class using the specified <see cref="HttpClient"/> instance and the service base address.
        /// </summary>
        /// <param name="httpClient">The HTTP client used to send requests.</param>
        /// <param name="licensingHttpServiceBaseAddress">The Torsavex Licensing Service HTTP base address.</param>
        /// <param name="token">The optional API access token.</param>
        public TorsavexLicensingServiceClient(HttpClient httpClient, string licensingHttpServiceBaseAddress, string token = null)
        {
            // Both arguments are checked before any field is set, so a failed construction leaves
            // nothing half-initialized.
            if (httpClient == null)
                throw new ArgumentNullException(nameof(httpClient));
            
            if (licensingHttpServiceBaseAddress == null)
                throw new ArgumentNullException(nameof(licensingHttpServiceBaseAddress));

            mHttpClient = httpClient;
            // The base address is passed through unvalidated beyond the null check; an empty or
            // malformed address surfaces only when a request is sent.
            mTorsavexHttpClient = new TorsavexHttpClient(licensingHttpServiceBaseAddress);

            // A null token keeps whatever access token TorsavexHttpClient starts with instead of
            // overwriting it.
            if (token != null)
                mTorsavexHttpClient.ApiAccessToken = token;
        }

        /// <summary>
        /// Acquires a license from the Torsavex Licensing Service.
        /// </summary>
        /// <param name="request">The license token to authenticate.</param>
        /// <returns>The license token issued by the Torsavex Licensing Service.</returns>
#pragma warning disable 1591
        public async Task<string> Acquire(string request, string authToken)
        {
            // The incoming license token is wrapped as the plugin license of an authentication
            // request; authToken is not used in building it.
            var r = new AuthenticateRequest()
            {
                Plugin = new License() {
                    Token = request
                }
            };

            // Any failure from Authenticate propagates to the caller; only the issued access token
            // is returned, not the full result.
            var authResult = await mTorsavexHttpClient.Authenticate(mHttpClient, r);
            return authResult.AccessToken;
        }

#pragma warning restore 1591
        ~TorsavexLicensingServiceClient() { Dispose(false); }

        public void Dispose() { Dispose(true); }

        /// <summary>
		/// Releases the unmanaged resources used by the <see cref="TorsavexLicensingServiceClient"/> and optionally releases the managed resources
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to releases only unmanaged resources.</param>
		/// <remarks>
		/// This method is called by the public <see cref="Dispose()"/> method and the finalizer. 
		/// Dispose invokes the private <see cref="Dispose(Boolean)"/> method with the disposing parameter set to true. 
		/// The finalizer invokes Dispose with disposing set to false.
		/// </remarks>
        private void Dispose(bool disposing)
        {
			// The HttpClient passed to the constructor is disposed here, so the caller must not
			// keep using it after this client is disposed.
			if (disposing)
			{
                if (mHttpClient != null)
                    mHttpClient.Dispose();
				// Finalization is suppressed only on explicit disposal, since the finalizer path
				// releases nothing.
				GC.SuppressFinalize(this);
			}
        }
    }
}
