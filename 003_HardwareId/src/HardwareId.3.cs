/*
 * Keeps a string fetched over HTTP in a cache and refreshes a key through a service on a timer.
 * xcjfowfc runs a timer whose period is two thirds of a lifetime; each tick sends the stored key
 * to the service and, on success, resets the period from the time left until the returned moment.
 * xcjfowfe returns a cached value when one is present; otherwise it sends the key and id, then
 * stores fields of the response in the cache. A SemaphoreSlim guards the timer, and a monitor
 * guards disposal.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;


#pragma warning disable 618

internal sealed class xcjfowfc {
    private readonly xcjfowes _service;
    private readonly SemaphoreSlim _lock = new SemaphoreSlim(1, 1);

    private Timer _timer;

    private string _key;
    private TimeSpan _lifetime;

    public string elbgsbmb { get => _key; set => _key = value; }
    public TimeSpan elbgsbmc { get => _lifetime; set => _lifetime = value; }

    public xcjfowfc(xcjfowes service) {
        if (service == null) {
            throw new ArgumentNullException(nameof(_service));
        }

        _service = service;
    }

    /// <summary>
    /// Uses elbgsbmc as the lifetime, so set it before calling; an existing timer only gets its
    /// period changed.
    /// </summary>
    public void jnlxfqim() => ScheduleRefresh(elbgsbmc, true);

    /// <summary>
    /// When no timer exists this returns without doing anything.
    /// </summary>
    public void jnlxfqin() {
        _lock.Wait();

        try {
            if (_timer == null) {
                return;
            }

            _timer.Dispose();
            _timer = null;
        } finally {
            _lock.Release();
        }
    }

    private void ScheduleRefresh(TimeSpan lifetime, bool create) {
        double milliseconds = lifetime.TotalMilliseconds;

        // A negative lifetime returns early, so an existing timer keeps its old period.
        if (milliseconds < 0.0) {
            return;
        }

        // The first tick and each later one come after two thirds of the lifetime, rounded up: 90
        // seconds gives 90000 ms and a period of 60000 ms.
        int period = (int)Math.Ceiling(2.0 * milliseconds / 3.0);

        _lock.Wait();

        try {
            if (_timer == null) {
                // Refreshes pass false, so a tick that races with jnlxfqin cannot recreate a
                // stopped timer.
                if (create) {
                    _timer = new Timer(OnTimer, null, period, period);
                }
            } else {
                _timer.Change(period, period);
            }
        } finally {
            _lock.Release();
        }
    }

    private async Task RefreshAsync(object state) {
        try {
            // The lock is released before the service call, so stopping is not blocked while a
            // request is running.
            await _lock.WaitAsync();

            try {
                if (_timer == null) {
                    return;
                }
            } finally {
                _lock.Release();
            }

            xcjfowfx result = await _service.ygybtleo().qebdqvnf(elbgsbmb);

            // On failure the period stays unchanged.
            if (!result.chrxeqys) {
                return;
            }

            // An expiry 30 minutes from now gives a next period of 20 minutes.
            TimeSpan remaining = result.chrxeqyt - DateTime.UtcNow;

            ScheduleRefresh(remaining, false);
        } catch (Exception) {
            // ignored
        }
    }

    /// <summary>
    /// async void fits the TimerCallback signature; RefreshAsync catches every exception, so none
    /// escapes the callback.
    /// </summary>
    private async void OnTimer(object state) => await RefreshAsync(state);
}

internal sealed class xcjfowfd : EventArgs {
    private readonly xcjfowfx _result;

    public xcjfowfd(xcjfowfx result) {
        if (result == null) {
            throw new ArgumentNullException(nameof(_result));
        }

        _result = result;
    }
}

internal sealed class xcjfowfe : xcjfowfi, IDisposable {
    #region Fields

    private readonly xcjfowjs _cache;
    private readonly HttpClient _httpClient;
    private bool _disposed;
    private readonly object _syncRoot = new object();

    #endregion

    #region Constructors

    // ReSharper disable once SuggestBaseTypeForParameter
    public xcjfowfe(HttpClient httpClient, string id, string value = null) {
        if (httpClient == null) {
            throw new ArgumentNullException(nameof(_httpClient));
        }

        _httpClient = httpClient;

        string cacheName = id;

        if (id == null) {
            throw new ArgumentNullException(nameof(cacheName));
        }

        _cache = new xcjfowjs(cacheName);

        if (value != null) {
            _cache.qqnhlugg = value;
        }
    }

    #endregion

    #region Methods

    public async Task<string> rbyyculi(string key, string id) {
        ThrowIfDisposed();

        if (id == null) {
            throw new ArgumentNullException(nameof(id));
        }

        // On a cache hit no request is sent and key is not checked.
        if (_cache.hvslwwpf(out string cached)) {
            return cached;
        }

        var request = new xcjfowhx {
            ruoxpcyo = key,
            ruoxpcyp = id
        };

        xcjfowhy response = await xcjfowht.lrbqrfog<xcjfowhx, xcjfowhy>(_httpClient, "", request);

        _cache.hvslwwpg(response.qqmkniwm);

        _cache.qqnhlugj = response.qqmkniwn.jaqxydlx();

        return response.qqmkniwm;
    }

    ~xcjfowfe() => Dispose(false);

    public void Dispose() {
        Dispose(true);

        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The finalizer passes false, so it only sets the flag; the HttpClient and cache are released
    /// only through Dispose().
    /// </summary>
    private void Dispose(bool disposing) {
        object syncRoot = _syncRoot;
        bool lockTaken = false;

        try {
            Monitor.Enter(syncRoot, ref lockTaken);

            if (_disposed) {
                return;
            }

            if (disposing) {
                _httpClient.Dispose();
                _cache.oxuexbms();
            }

            _disposed = true;
        } finally {
            if (lockTaken) {
                Monitor.Exit(syncRoot);
            }
        }
    }

    private void ThrowIfDisposed() {
        // Read without the monitor, so this check can race with a concurrent Dispose.
        if (_disposed) {
            throw new ObjectDisposedException(nameof(xcjfowfe));
        }
    }
    #endregion
}
