/*
 * Builds HttpClient instances from the options' settings, either anonymous or carrying an
 * authorization header with a token for a given scope. Token providers are cached one per scope
 * and reused, while each request for a client yields a fresh HttpClient owned by the caller.
 * Dispose disposes and clears the cached providers once, under a lock, after which both
 * client-creating methods throw ObjectDisposedException.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;

internal abstract class ServiceClientBase
    : cjfovxnd,
        IDisposable
{
    protected readonly cjfovxmq options;

    /// <summary>
    /// Keyed by scope; each provider gets its own HttpClient when its scope is first requested.
    /// </summary>
    private readonly ConcurrentDictionary<string, cjfovxmy> tokenProviders;

    /// <summary>
    /// Set by Dispose under syncRoot, but read by ThrowIfDisposed without the lock.
    /// </summary>
    private bool disposed;

    private readonly object syncRoot = new object();

    protected ServiceClientBase(
        cjfovxmq clientOptions
    )
    {
        this.options = clientOptions;
        this.tokenProviders = new ConcurrentDictionary<string, cjfovxmy>();
    }

    private cjfovxmy GetTokenProvider(
        string scope
    )
    {
        this.ThrowIfDisposed();
        cjfovxms settings = this.options.hcsnhhbb;
        string clientKey = settings.ocanqtmj;
        // GetOrAdd may run the factory more than once under contention, yet only one provider is
        // stored per scope.
        return this.tokenProviders.GetOrAdd(
            scope,
            key => new cjfovxmy(
                this.CreateHttpClient(),
                cjfovxsb.gtvsgygr("", 62807) + scope + clientKey,
                scope
            )
        );
    }

    private HttpClient CreateHttpClient()
    {
        cjfovxms settings = this.options.hcsnhhbb;
        cjfovxmr configuration = new cjfovxmr();
        Action<cjfovxmr> configure = settings.dvimkmiv;
        // The configure callback is optional; left null, the defaults below apply.
        configure?.Invoke(configuration);
        HttpClientHandler handler = configuration.rutxlfeq;
        if (handler == null)
        {
            handler = new HttpClientHandler();
        }
        // The base address joins ocanqtmi with a relative path from cjfovxsb.gtvsgygr.
        HttpClient client = new HttpClient(handler) { BaseAddress = new Uri(new Uri(settings.ocanqtmi), cjfovxsb.gtvsgygr("", 59144)) };
        TimeSpan? timeout = configuration.rutxlfer;
        // Without a configured timeout, the client keeps HttpClient's own default.
        if (timeout.HasValue)
        {
            client.Timeout = timeout.Value;
        }
        return client;
    }

    protected async Task<HttpClient> CreateAuthorizedClientAsync(
        string scope
    )
    {
        this.ThrowIfDisposed();
        if (scope == null)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 58150));
        }
        // The token comes from the scope's cached provider, then goes onto a new client as a
        // default header.
        string token = await this.GetTokenProvider(scope).umxdkasf(string.Empty, scope);
        HttpClient client = this.CreateHttpClient();
        client.DefaultRequestHeaders.Remove(cjfovxsb.gtvsgygr("", 61143));
        client.DefaultRequestHeaders.Add(cjfovxsb.gtvsgygr("", 61143), cjfovxsb.gtvsgygr("", 58637) + token);
        return client;
    }

    protected HttpClient CreateAnonymousClient()
    {
        this.ThrowIfDisposed();
        HttpClient client = this.CreateHttpClient();
        client.DefaultRequestHeaders.Remove(cjfovxsb.gtvsgygr("", 61983));
        return client;
    }

    ~ServiceClientBase()
    {
        this.Dispose(disposing: false);
    }

    public void Dispose()
    {
        this.Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(
        bool disposing
    )
    {
        // The lock and flag make repeated Dispose calls no-ops; the finalizer path skips the
        // providers.
        lock (this.syncRoot)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    foreach (cjfovxmy provider in this.tokenProviders.Values)
                    {
                        provider.Dispose();
                    }
                    this.tokenProviders.Clear();
                }
                this.disposed = true;
            }
        }
    }

    private void ThrowIfDisposed()
    {
        if (this.disposed)
        {
            throw new ObjectDisposedException(cjfovxsb.gtvsgygr("", 62123));
        }
    }
}
