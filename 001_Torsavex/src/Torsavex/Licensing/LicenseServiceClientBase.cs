/*
 * Base for licensing-service clients that hold a TorsavexService and a concurrent cache of
 * xigutlwe entries keyed by address, from which HttpClient instances are handed out either
 * synchronously or through a Task. Method bodies pack their arguments into an object array and
 * pass it, with a numeric id, the instance and sometimes their own MethodBase, to
 * xigutmjg.qxuvogwr, then cast what it returns. The finalizer calls the virtual Dispose(bool), so
 * derived clients can release their own resources by overriding it.
 */
namespace Torsavex.Licensing
{
    using Torsavex;
    using Torsavex.Licensing;
    using Torsavex.Licensing.Service;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Concurrent;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;

    internal abstract class LicenseServiceClientBase : xigutlwl, IDisposable
    {
        protected readonly Torsavex.Licensing.TorsavexService service;
        /// <summary>
        /// ConcurrentDictionary allows concurrent lookups and adds without an outer lock; the key
        /// is the string handed to the entry factory.
        /// </summary>
        private readonly ConcurrentDictionary<string, xigutlwe> entries;
        private bool disposed;
        private readonly object syncRoot;

        protected LicenseServiceClientBase(Torsavex.Licensing.TorsavexService service)
        {
            this.syncRoot = new object();
            this.entries = new ConcurrentDictionary<string, xigutlwe>();
            this.service = service;
        }

        /// <summary>
        /// Takes an address and returns its cache entry; the MethodBase is resolved against the
        /// runtime type's handle, so a derived instance reports the method in its own type context.
        /// </summary>
        private xigutlwe GetOrCreateEntry(string address)
        {
            object[] objArray1 = new object[] { address };
            return (xigutlwe) xigutmjg.qxuvogwr(5680721, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        private HttpClient CreateHttpClient()
        {
            return (HttpClient) xigutmjg.qxuvogwr(5657918, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, null);
        }

        /// <summary>
        /// The attribute ties this method to GetHttpClientStateMachine below, whose fields carry
        /// the address, the owner and the intermediate values; the returned Task comes from the
        /// xigutmjg.qxuvogwr call.
        /// </summary>
        [AsyncStateMachine(typeof(GetHttpClientStateMachine))]
        protected Task<HttpClient> GetHttpClientAsync(string address)
        {
            object[] objArray1 = new object[] { address };
            return (Task<HttpClient>) xigutmjg.qxuvogwr(5654300, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        /// <summary>
        /// Synchronous variant that takes no address and passes no MethodBase, only the instance.
        /// </summary>
        protected HttpClient GetHttpClient()
        {
            return (HttpClient) xigutmjg.qxuvogwr(5653533, null, this, null);
        }

        /// <summary>
        /// Runs when the object is collected without an explicit Dispose, so overrides of
        /// Dispose(bool) also get a chance to run on that path.
        /// </summary>
        ~LicenseServiceClientBase()
        {
            this.Dispose(xigutmiw.qxuvogvx(1) != 0);
        }

        public void Dispose()
        {
            xigutmjg.qxuvogwr(5655305, null, this, null);
        }

        /// <summary>
        /// Virtual so that derived clients receive the disposing flag; the flag is boxed into the
        /// argument array together with the runtime-type MethodBase.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            object[] objArray1 = new object[] { disposing };
            xigutmjg.qxuvogwr(5654715, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        private void ReleaseEntries()
        {
            xigutmjg.qxuvogwr(5654774, null, this, null);
        }

        /// <summary>
        /// CreateEntry has the shape of a ConcurrentDictionary value factory, taking the key string
        /// and returning an xigutlwe; the closure also carries an address, a token and the owning
        /// client, so the key and the captured address are separate values.
        /// </summary>
        private sealed class EntryFactoryClosure
        {
            public string address;
            public string token;
            public LicenseServiceClientBase owner;

            internal xigutlwe CreateEntry(string key)
            {
                object[] objArray1 = new object[] { key };
                return (xigutlwe) xigutmjg.qxuvogwr(5656353, null, this, objArray1);
            }
        }

        /// <summary>
        /// IAsyncStateMachine holding the async method's state: state marks where MoveNext resumes,
        /// awaiter holds a pending Task&lt;string&gt;, builder completes the
        /// Task&lt;HttpClient&gt;, and entry, text, token and client keep values between steps.
        /// </summary>
        private sealed class GetHttpClientStateMachine : IAsyncStateMachine
        {
            public int state;
            public AsyncTaskMethodBuilder<HttpClient> builder;
            public string address;
            public LicenseServiceClientBase owner;
            private xigutlwe entry;
            private string text;
            private HttpClient client;
            private string token;
            private TaskAwaiter<string> awaiter;

            void IAsyncStateMachine.MoveNext()
            {
                xigutmjg.qxuvogwr(5657369, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, null);
            }

            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                object[] objArray1 = new object[] { stateMachine };
                xigutmjg.qxuvogwr(5286248, null, this, objArray1);
            }
        }
    }
}
