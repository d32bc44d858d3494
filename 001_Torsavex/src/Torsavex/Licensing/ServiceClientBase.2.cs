/*
 * Shared base for licensing clients that builds HttpClient instances from the service
 * configuration and attaches per-user access tokens. Each user key gets one cached kqvrbsxl token
 * provider, made on first use with its own client and a token path built from the user key and
 * ClientId. CreateAuthorizedHttpClientAsync gets a token from that provider and returns a new
 * client with the token header, which the caller must dispose. Disposing the instance disposes
 * every cached provider, and later calls throw ObjectDisposedException.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Torsavex.Licensing
{
  internal abstract class ServiceClientBase : kqvrbsxs, IDisposable
  {
    protected readonly TorsavexService service;
    /// <summary>
    /// Keyed by user key. Entries stay until Dispose, so the ClientId is fixed when a key's
    /// provider is first created.
    /// </summary>
    private readonly ConcurrentDictionary<string, kqvrbsxl> accessTokenProviders;
    private bool disposed;
    private readonly object syncRoot = new object();

    protected ServiceClientBase(TorsavexService service)
    {
      this.service = service;
      this.accessTokenProviders = new ConcurrentDictionary<string, kqvrbsxl>();
    }

    private kqvrbsxl GetAccessTokenProvider(string userKey)
    {
      this.ThrowIfDisposed();
      TorsavexServiceConfiguration configuration = this.service.Configuration;
      string clientId = configuration.ClientId;
      return this.accessTokenProviders.GetOrAdd(userKey, (Func<string, kqvrbsxl>) (key =>
      {
        string requestUri = "/v2/licensing/access_tokens/" + userKey + "/" + clientId;
        return new kqvrbsxl(this.CreateHttpClient(), requestUri, userKey);
      }));
    }

    private HttpClient CreateHttpClient()
    {
      TorsavexServiceConfiguration configuration = this.service.Configuration;
      HttpClientOptions httpClientOptions = new HttpClientOptions();
      // The optional configuration callback may supply a handler and a timeout. Without them, a
      // default HttpClientHandler and the HttpClient default timeout are used.
      Action<HttpClientOptions> httpClientOptionsAction = configuration.mydmhloz;
      if (httpClientOptionsAction != null)
        httpClientOptionsAction(httpClientOptions);
      HttpClient httpClient = new HttpClient((HttpMessageHandler) (httpClientOptions.Handler ?? new HttpClientHandler()))
      {
        // The relative path starts with a slash, so any path in ServiceUrl is dropped and only its
        // scheme, host and port are kept.
        BaseAddress = new Uri(new Uri(configuration.ServiceUrl), "/v2/licensing/report/")
      };
      if (httpClientOptions.Timeout.HasValue)
        httpClient.Timeout = httpClientOptions.Timeout.Value;
      return httpClient;
    }

    protected async Task<HttpClient> CreateAuthorizedHttpClientAsync(string userKey)
    {
      this.ThrowIfDisposed();
      if (userKey == null)
        throw new ArgumentNullException("userKey");
      // The token is fetched before the client is created, so a failure here leaves no client
      // behind.
      string accessToken = await this.GetAccessTokenProvider(userKey).yluwnfbd(string.Empty, userKey);
      HttpClient httpClient1 = this.CreateHttpClient();
      httpClient1.DefaultRequestHeaders.Remove("Torsavex-Access-Token");
      httpClient1.DefaultRequestHeaders.Add("Torsavex-Access-Token", "Bearer " + accessToken);
      // Ownership of the client passes to the caller, which must dispose it.
      HttpClient httpClient2 = httpClient1;
      httpClient1 = (HttpClient) null;
      return httpClient2;
    }

    protected HttpClient CreateAnonymousHttpClient()
    {
      this.ThrowIfDisposed();
      HttpClient httpClient = this.CreateHttpClient();
      httpClient.DefaultRequestHeaders.Remove("Content_Type");
      return httpClient;
    }

    ~ServiceClientBase() => this.Dispose(false);

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }

    protected virtual void Dispose(bool disposing)
    {
      lock (this.syncRoot)
      {
        if (this.disposed)
          return;
        // On the finalizer path the providers are left alone and only the flag is set. Because of
        // the lock and the flag, a second call returns without doing anything.
        if (disposing)
        {
          foreach (kqvrbsxl provider in this.accessTokenProviders.Values)
            provider.Dispose();
          this.accessTokenProviders.Clear();
        }
        this.disposed = true;
      }
    }

    private void ThrowIfDisposed()
    {
      if (this.disposed)
        throw new ObjectDisposedException(this.GetType().FullName);
    }
  }
}
