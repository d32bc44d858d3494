/*
 * Holds an ordered list of license providers and asks each in turn for a license, returning the
 * first non-null result and recording in lastProvider which provider supplied it. Providers that
 * also implement xcjfowdt are awaited through txxjnipv, and the rest are called through the
 * synchronous GetLicense. Failures are collected rather than thrown, and they surface only when no
 * provider yields a license. The synchronous GetLicense blocks on the same asynchronous core.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace xcjfowca
{
    internal sealed class CompositeLicenseProvider : xcjfowdt, xcjfowdu, ICollection<xcjfowdu>, IEnumerable<xcjfowdu>, IEnumerable
    {
        private readonly List<xcjfowdu> providers;
        /// <summary>
        /// Reset to null at the start of every lookup and set only when a provider returns a
        /// license, so after a lookup that finds nothing it is null.
        /// </summary>
        private xcjfowdu lastProvider;
        public int Count => providers.Count;
        public bool IsReadOnly => false;
        public CompositeLicenseProvider()
        {
            providers = new List<xcjfowdu>();
        }
        public void Add(xcjfowdu item)
        {
            // Rejecting null here keeps the lookup loop from calling a member on a null entry.
            if (item == null)
            {
                throw new ArgumentNullException(xcjfowkc.mpsvpjxl("ItemCannotBeNull", 59087));
            }

            providers.Add(item);
        }

        public bool Remove(xcjfowdu item)
        {
            return providers.Remove(item);
        }

        public void Clear()
        {
            providers.Clear();
        }

        public bool Contains(xcjfowdu item)
        {
            return providers.Contains(item);
        }

        public void CopyTo(xcjfowdu[] array, int arrayIndex)
        {
            providers.CopyTo(array, arrayIndex);
        }

        public IEnumerator<xcjfowdu> GetEnumerator()
        {
            return providers.GetEnumerator();
        }


        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Task<xcjfowbz> txxjnipv(xcjfowcg context, Type type, object instance, CancellationToken cancellationToken = default(CancellationToken))
        {
            return GetLicenseCoreAsync(context, type, instance, cancellationToken);
        }
        public xcjfowbz GetLicense(xcjfowcg context, Type type, object instance)
        {
            // Runs the async core on a thread-pool thread and blocks the caller until it finishes;
            // no cancellation token can be passed this way.
            return Task.Run(() => GetLicenseCoreAsync(context, type, instance, default(CancellationToken))).GetAwaiter().GetResult();
        }
        private async Task<xcjfowbz> GetLicenseCoreAsync(xcjfowcg context, Type type, object instance, CancellationToken cancellationToken)
        {
            lastProvider = null;
            List<Exception> exCollection = new List<Exception>();

            foreach (var item in providers)
            {
                // Checked before each provider, and outside the try, so a cancelled token stops
                // the search instead of being collected as a provider failure. An
                // OperationCanceledException raised inside a provider's own call is caught below
                // like any other error.
                if (cancellationToken.IsCancellationRequested)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }

                try
                {
                    xcjfowbz license;
                    if (item is xcjfowdt asyncItem)
                    {
                        license = await asyncItem.txxjnipv(
                            context, type, instance, cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        license = item.GetLicense(context, type, instance);
                    }

                    // A null license means this provider has none, so the next one is asked.
                    if (license != null)
                    {
                        lastProvider = item;
                        return license;
                    }
                }
                catch (Exception ex)
                {
                    // One provider's failure does not stop the search. If a later provider returns
                    // a license, the collected errors are discarded.
                    exCollection.Add(ex);
                }
            }

            // Example: the first provider throws, the second returns null and the third throws,
            // giving an AggregateException with two inner exceptions. With exactly one failure,
            // that exception is thrown as is.
            if (exCollection.Count > 0)
            {
                if (exCollection.Count == 1)
                {
                    throw exCollection[0];
                }
                else
                {
                    throw new AggregateException(exCollection);
                }
            }

            // Reached when the list is empty, or when every provider returned null without
            // throwing.
            return null;
        }
    }
}
