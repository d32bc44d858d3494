/*
 * Holds an HttpClient and an HttpClientWrapper built from a service URL and an optional access
 * key. Authentication and disposal are handed to VirtualMachine.Invoke. The constructor checks and
 * stores its inputs. AuthenticateAsync packs the license id and map into an argument array and
 * returns the task that the call yields.
 */
using System.Net.Http;
using System.Threading.Tasks;
using System;
using System.Reflection;

internal sealed class Authenticator : Disposable, IDisposable
{
    private readonly HttpClientWrapper _client;
    private readonly HttpClient _httpClient;
    private bool _disposed;
    private readonly object _syncRoot = new object();
    /// <summary>
    /// Throws ArgumentNullException for a null httpClient or serviceUrl. A null accessKey leaves
    /// the wrapper's AccessKey as the wrapper set it.
    /// </summary>
    public Authenticator(HttpClient httpClient, string serviceUrl, string accessKey = null)
    {
        if (httpClient == null)
            throw new ArgumentNullException("httpClient");
        _httpClient = httpClient;
        if (serviceUrl == null)
            throw new ArgumentNullException("serviceUrl");
        _client = new HttpClientWrapper(serviceUrl);
        if (accessKey != null)
            _client.AccessKey = accessKey;
    }
    public Task<string> AuthenticateAsync(string licenseId, string map)
    {
        MethodBase method = MethodBase.GetCurrentMethod();
        var args = new object[]{
            licenseId,
            map
        };
        // The result is cast to Task<string>, so any other return type fails with
        // InvalidCastException.
        return (Task<string>)VirtualMachine.Invoke(3235418, method, this, args);
    }
    /// <summary>
    /// The finalizer passes false to the private overload, while the public Dispose makes its call
    /// with no arguments at all.
    /// </summary>
    ~Authenticator()
    {
        Dispose(false);
    }
    public void Dispose()
    {
        VirtualMachine.Invoke(3252407, null, this, null);
    }
    private void Dispose(bool disposing)
    {
        var args = new object[]{ disposing };
        VirtualMachine.Invoke(3253590, null, this, args);
    }
    private void ReleaseClient()
    {
        VirtualMachine.Invoke(3253397, null, this, null);
    }
}
