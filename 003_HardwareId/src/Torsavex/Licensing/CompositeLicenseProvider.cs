/*
 * Tries a list of license providers in the order they were added and returns the first license any
 * of them grants. Both the synchronous and the async lookup run through InternalGetLicenseAsync,
 * which awaits providers that offer an async method and calls the rest directly. Failures are
 * collected rather than stopping the search, and they surface only when no provider returned a
 * license. A field keeps the provider that granted the last license, and every lookup resets it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Threading;

namespace Torsavex.Licensing
{
    internal sealed class CompositeLicenseProvider : ILicenseProviderExtension, IExtendedLicenseProvider, ICollection <IExtendedLicenseProvider>
    {
        /// <summary>
        /// Insertion order is lookup order, and duplicates are allowed, so a provider added twice
        /// is tried twice.
        /// </summary>
        readonly List <IExtendedLicenseProvider> providers;
        IExtendedLicenseProvider resolvedProvider;

        public int Count {
            get { return providers.Count; }
        }

        public bool IsReadOnly {
            get { return false; }
        }

        public CompositeLicenseProvider ()
        {
            providers = new List <IExtendedLicenseProvider> ();
        }

        public void Add (IExtendedLicenseProvider provider)
        {
            if (provider == null)
                throw new ArgumentNullException (Resources.PRoviderCannotBeNull);
            providers.Add (provider);
        }

        public bool Remove (IExtendedLicenseProvider provider)
        {
            return providers.Remove (provider);
        }

        public void Clear ()
        {
            providers.Clear ();
        }

        public bool Contains (IExtendedLicenseProvider provider)
        {
            return providers.Contains (provider);
        }

        public void CopyTo (IExtendedLicenseProvider [] array, int arrayIndex)
        {
            providers.CopyTo (array, arrayIndex);
        }

        public IEnumerator <IExtendedLicenseProvider> GetEnumerator ()
        {
            return providers.GetEnumerator ();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
        {
            return GetEnumerator ();
        }

        public Task <License> GetLicenseAsync (LicenseContext context, Type type, object instance, CancellationToken cancellationToken = default)
        {
            return InternalGetLicenseAsync (context, type, instance, cancellationToken);
        }

        public License GetLicense (LicenseContext context, Type type, object instance)
        {
            // The async lookup runs on a thread-pool thread while this call blocks for it, and
            // GetAwaiter().GetResult() rethrows the lookup's exception as is instead of wrapping
            // it in an AggregateException. No cancellation token is passed, so this call cannot be
            // cancelled.
            return Task.Run (() => InternalGetLicenseAsync (context, type, instance)).GetAwaiter ().GetResult ();
        }

        async Task <License> InternalGetLicenseAsync (LicenseContext context, Type type, object instance, CancellationToken cancellationToken = default)
        {
            resolvedProvider = null;
            List <Exception> exs = new List <Exception> ();
            foreach (IExtendedLicenseProvider provider in providers) {
                // This check lies outside the try, so cancellation ends the loop at once instead
                // of being collected; a cancellation raised inside a provider's own async call is
                // caught and collected like any other failure.
                if (cancellationToken.IsCancellationRequested)
                    cancellationToken.ThrowIfCancellationRequested ();
                try {
                    License lic = null;
                    if (provider is ILicenseProviderExtension lp) {
                        lic = await lp.GetLicenseAsync (context, type, instance, cancellationToken);
                    } else {
                        lic = provider.GetLicense (context, type, instance);
                    }
                    // A null license means this provider declined and the loop moves on;
                    // exceptions from earlier providers are discarded once a later one succeeds.
                    if (lic != null) {
                        resolvedProvider = provider;
                        return lic;
                    }
                } catch (Exception exc) {
                    exs.Add (exc);
                }
            }

            // Reached only when no provider returned a license: one failure is rethrown alone, two
            // or more go out together in an AggregateException, and with no failures the result is
            // null.
            if (exs.Count > 0) {
                if (exs.Count == 1) 
					throw exs [0];
                else
                    throw new AggregateException (exs);
            }
            
            return null;
        }
    }
}
