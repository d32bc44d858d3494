/*
 * Builds HttpClient instances from the configured server settings, optionally with an
 * authorization header carrying a per-scope token. Token providers are created on first use of a
 * scope, cached in a concurrent dictionary and disposed together in Dispose. Both protected
 * creation methods check disposal first; the authorized path awaits a token from the cached
 * provider before building a fresh client. The disposed flag is set under a lock, so repeated
 * Dispose calls do nothing.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;

internal abstract class ServiceClientBase : IServiceClient, IDisposable
{
    protected readonly ServiceClientOptions options;

    /// <summary>
    /// Keyed by scope, so later calls for the same scope reuse one provider until Dispose clears
    /// it.
    /// </summary>
    private readonly ConcurrentDictionary<string, TokenProvider> tokenProviders;

    private bool disposed;

    private readonly object syncRoot = new object();

    protected ServiceClientBase(ServiceClientOptions flagArguments)
    {
        options = flagArguments;
        tokenProviders = new ConcurrentDictionary<string, TokenProvider>();
    }

    private TokenProvider GetTokenProvider(string scope)
    {
        ThrowIfDisposed();
        ServerSettings server = options.Server;
        string applicationId = server.ApplicationId;
        return tokenProviders.GetOrAdd(scope, key =>
        {
            // The provider name joins a Strings.Get prefix, the scope and the server's application
            // id, in that order.
            string name = string.Concat(Strings.Get("", 59811), scope, applicationId);
            return new TokenProvider(CreateHttpClient(), name, scope);
        });
    }

    private HttpClient CreateHttpClient()
    {
        ServerSettings server = options.Server;
        HttpClientSettings settings = new HttpClientSettings();
        server.ConfigureHttpClient?.Invoke(settings);
        // The configure callback may set a handler and a timeout; when it sets neither, a default
        // handler and HttpClient's default timeout apply.
        HttpClientHandler handler = settings.Handler ?? new HttpClientHandler();
        HttpClient client = new HttpClient(handler)
        {
            BaseAddress = new Uri(new Uri(server.BaseUrl), Strings.Get("", 62451))
        };
        if (settings.Timeout.HasValue)
        {
            client.Timeout = settings.Timeout.Value;
        }
        return client;
    }

    protected async Task<HttpClient> CreateAuthorizedHttpClientAsync(string scope)
    {
        ThrowIfDisposed();
        if (scope == null)
        {
            throw new ArgumentNullException(Strings.Get("", 63527));
        }
        // The token is awaited first, so a failure to get it throws before any client is built
        // here.
        string token = await GetTokenProvider(scope).GetTokenAsync(string.Empty, scope);
        HttpClient client = CreateHttpClient();
        client.DefaultRequestHeaders.Remove(Strings.Get("", 62783));
        client.DefaultRequestHeaders.Add(Strings.Get("", 62783), string.Concat(Strings.Get("", 63309), token));
        return client;
    }

    protected HttpClient CreateAnonymousHttpClient()
    {
        ThrowIfDisposed();
        HttpClient client = CreateHttpClient();
        client.DefaultRequestHeaders.Remove(Strings.Get("", 62515));
        return client;
    }

    ~ServiceClientBase()
    {
        Dispose(disposing: false);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        lock (syncRoot)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                // Skipped on the finalizer path, where only the disposed flag is set.
                foreach (TokenProvider provider in tokenProviders.Values)
                {
                    provider.Dispose();
                }
                tokenProviders.Clear();
            }
            disposed = true;
        }
    }

    private void ThrowIfDisposed()
    {
        if (disposed)
        {
            throw new ObjectDisposedException(Strings.Get("", 58393));
        }
    }
}
