/*
 * Wraps a caller-supplied HttpClient and an lmsfghdd endpoint built from a base address, and
 * authenticates a user against the service. The constructor requires both the client and the base
 * endpoint. When a protocol string is given, it is stored on the endpoint's sfregwxs member.
 * AuthenticateAsync posts a username and password request, records whether the response status was
 * OK and returns the response token. Disposal follows the standard pattern, with both the
 * finalizer and Dispose routing into Dispose(bool).
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Threading.Tasks;
using Torsavex.Licensing.Service;
using Newtonsoft.Json;
using HttpMethod = System.Net.Http.HttpMethod;
using MediaTypeHeaderValue = System.Net.Http.Headers.MediaTypeHeaderValue;
using Version = Torsavex.Licensing.Version1.Version;

namespace Torsavex.Licensing
{
    internal sealed class LicenseServiceClient : lmsfghan, IDisposable
    {
        private readonly lmsfghdd endpoint;
        private readonly HttpClient httpClient;
        private bool authenticated;
        private readonly object syncLock = new object();


        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
        public LicenseServiceClient(HttpClient httpClient, string baseEndpoint, string protocol = null)
        {
            if (httpClient == null)
                throw new ArgumentNullException(nameof(httpClient));

            if (baseEndpoint == null)
            {
                throw new ArgumentNullException(nameof(baseEndpoint));
            }

            this.httpClient = httpClient;
            endpoint = new lmsfghdd(baseEndpoint);

            // A null protocol leaves the endpoint's sfregwxs as the constructor of lmsfghdd set
            // it.
            if (protocol != null)
                this.endpoint.sfregwxs = protocol;
        }

        /// <summary>
        /// Authenticates the user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="password">The password.</param>
        /// <returns>The token.</returns>
        [SuppressMessage("Usage", "AsyncifyVariable:Make method async", Justification = "<Pending>")]
        public async Task<string> AuthenticateAsync(string userId, string password)
        {
            AuthenticateRequest request = new AuthenticateRequest()
            {
                Username = userId,
                Password = password
            };

            // ConfigureAwait(false) avoids resuming on the caller's synchronization context, so a
            // caller that blocks on the returned task does not deadlock on it.
            AuthenticateResponse response = await endpoint.PostAsync<AuthenticateResponse>(LicenseServiceEndpoint.AuthenticateEndpoint, request, false).ConfigureAwait(false);

            // Reassigned on every call, so a failed attempt after a successful one clears the
            // flag; the token is returned whatever the status.
            authenticated = response.StatusCode == StatusCode.OK;

            return response.Token;
        }

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="LicenseServiceClient"/> is reclaimed by garbage collection.
        /// </summary>
        [SuppressMessage("Usage", "CA1816:Call GC.SuppressFinalize correctly", Justification = "<Pending>")]
        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
        ~LicenseServiceClient()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already run, so the finalizer is suppressed and Dispose(false)
            // will not run later for this instance.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
