using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

internal sealed class cjfovxmy : cjfovxnc, IDisposable
{
    private readonly cjfovxrm tokenStore;
    private readonly HttpClient httpClient;
    private readonly object syncRoot = new object();
    private bool disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="cjfovxmy"/> class.
    /// </summary>
    /// <remarks>
    /// It is the caller's responsibility to ensure thread-safety of concurrent access to the associated
    /// HTTP processing pipeline via the specified <paramref name="httpClient"/>.
    /// </remarks>
    /// <param name="httpClient">
    /// The HTTP client to use for caching acquired tokens
    /// and accessing remote services as needed.
    /// </param>
    /// <param name="licensorId">
    /// The identifier of the authority (licensor) that will issue
    /// the licenses this token factory will be used to acquire.
    /// </param>
    /// <param name="licenseTokenStoreIdentifier">
    /// If <see langword="null"/>, value of the <paramref name="licensorId"/> parameter.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// The <paramref name="httpClient"/> is <see langword="null"/>
    /// - or -
    /// the <paramref name="licensorId"/> is <see langword="null"/>.
    /// </exception>
    public cjfovxmy(
        HttpClient httpClient,
        string licensorId,
        string licenseTokenStoreIdentifier = null)
    {
        if (httpClient == null)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 58141));
        }

        this.httpClient = httpClient;

        var licensorNamespace = licensorId;

        if (licensorId == null)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 62515));
        }

        tokenStore = new cjfovxrm(licensorNamespace);

        if (licenseTokenStoreIdentifier != null)
        {
            tokenStore.tunxhsjz = licenseTokenStoreIdentifier;
        }
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="cjfovxmy"/>
    /// class.
    /// </summary>
    ~cjfovxmy()
    {
        Dispose(disposing: false);
    }

    #region IDisposable implementation

    /// <summary>
    /// Releases all resources being used by this object.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Releases managed resources if the current
    /// <see cref="cjfovxmy"/> object is being disposed.
    /// </summary>
    /// <param name="disposing">
    /// A value indicating whether or not the current <see
    /// cref="cjfovxmy"/> object is disposing.
    /// </param>
    private void Dispose(bool disposing)
    {
        lock (syncRoot)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                // Can dispose managed resources only when disposing.

                httpClient.Dispose();
                tokenStore.qnhluges();
            }

            // Set the state variable even if not disposing because disposing is idempotent.

            disposed = true;
        }
    }

    /// <summary>
    /// Throws an exception if the current object has been disposed.
    /// </summary>
    /// <exception cref="ObjectDisposedException">
    /// The current <see cref="cjfovxmy"/> object has been disposed.
    /// </exception>
    private void ThrowIfDisposed()
    {
        if (disposed)
        {
            throw new ObjectDisposedException(cjfovxsb.gtvsgygr("", 58389));
        }
    }

    #endregion

    public async Task<string> umxdkasf(
        string clientIdentifier,
        string licenseKey)
    {
        ThrowIfDisposed();

        if (licenseKey == null)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 61813));
        }

        if (tokenStore.qnhlugej(out var cachedToken))
        {
            return cachedToken;
        }

        var request = new cjfovxpr
        {
            ckfikmgs = clientIdentifier,
            ckfikmgt = licenseKey,
        };

        var response = await cjfovxpn.cqvjywam<cjfovxpr, cjfovxps>(
            httpClient,
            cjfovxsb.gtvsgygr("", 61297),
            request,
            default(CancellationToken));

        tokenStore.qnhlugek(response.qmkniwlz);

        tokenStore.uhulohsb = response.qmkniwma.aqxydlui();

        return response.qmkniwlz;
    }
}
