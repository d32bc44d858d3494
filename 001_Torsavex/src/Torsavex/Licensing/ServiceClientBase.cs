/*
 * Base for service clients that keeps the shared service, a thread-safe map from request path to
 * timeout suspender, and a lock and flag used during disposal.
 */
using System;
using System.Collections.Concurrent;

namespace Torsavex.Licensing
{
    internal abstract partial class ServiceClientBase : IServiceClient, IDisposable
    {
        protected readonly TorsavexService _torsavexService;
        private readonly ConcurrentDictionary<string, TimeoutSuspender> _suspendedRequestPaths;

        private readonly object _sync = new object();
        private bool _isDisposed;

        protected ServiceClientBase(TorsavexService torsavexService)
        {
            this._suspendedRequestPaths = new ConcurrentDictionary<string, TimeoutSuspender>();
            this._torsavexService = torsavexService;
        }

        /// <summary>
        /// Runs Dispose(false) when the garbage collector finalizes the object.
        /// </summary>
        ~ServiceClientBase()
        {
            this.Dispose(false);
        }
    }
}
