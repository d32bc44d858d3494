/*
 * Observer that tallies license and exception notifications by group and turns the tallies into
 * text. Update looks at args[0]. License messages go through OnLicense into Check, which counts
 * the license type's short name in the group named by the license's Component. Exception messages
 * go through OnException into CheckException, which counts the full exception type name in the
 * group named by the exception message. Every method that touches the group map holds syncRoot.
 * GetReport writes one "Value: Count" line per counter.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Torsavex.Licensing
{
    internal sealed class LicenseEventHandler : Licensing.EventHandler, IObjectListener
    {
        /// <summary>
        /// This is the single lock for the group map and for the dictionaries inside every
        /// GroupByObject.
        /// </summary>
        private object syncRoot;
        /// <summary>
        /// Maps a group name to its store. Groups are created on first use and never removed.
        /// </summary>
        private Dictionary<string, GroupByObject> objects;

        public IEnumerable<GroupByObject> Handlers => this.objects.Values;

        public LicenseEventHandler()
        {
            this.syncRoot = new object();
            this.objects = new Dictionary<string, GroupByObject>();
        }

        public void OnLicense(string message, ILicense license)
        {
            // A null license throws NullReferenceException at GetType. A null message makes the
            // dictionary lookup in GetObject throw.
            this.Check(message, LicenseEventTypes.OnLicense, license.GetType().Name);
        }

        public void OnException(string message, System.Exception exception)
        {
            // ToString gives the namespace-qualified name, such as
            // System.InvalidOperationException, whereas OnLicense records only the short Name.
            this.CheckException(message, LicenseEventTypes.OnException, exception.GetType().ToString());
        }

        public void Update(IObservableObject subject, params object[] args)
        {
            // An empty args array throws IndexOutOfRangeException here. A first argument that is
            // not a string, or a message other than the two handled, is ignored.
            var message = args[0] as string;

            if (message != null)
            {
                if (message == ObjectMessages.OnLicense)
                {
                    var license = subject as ILicense;
                    if (license != null)
                    {
                        this.OnLicense(license.Component, license);
                    }

                    // The return keeps a license message from falling through to the exception
                    // check.
                    return;
                }

                if (message == ObjectMessages.OnException)
                {
                    // Exception messages need a second argument. With only one, this line throws
                    // IndexOutOfRangeException.
                    var exception = args[1] as System.Exception;

                    if (exception != null)
                    {
                        this.OnException(exception.Message, exception);
                    }
                }
            }
        }

        /// <summary>
        /// Finds or creates the counter for (key, value) in the group's Hash dictionary and
        /// increments it. The first call for a pair leaves Count at 1 and the second at 2.
        /// </summary>
        private void Check(string group, string key, string value)
        {
            // Enter/try/finally releases the lock even when GroupByKey throws on a null key or
            // value.
            Monitor.Enter(this.syncRoot);
            try
            {
                GroupByObject store = this.GetObject(group);
                GroupByKey groupKey = new GroupByKey(key, value);

                GroupByHandler target;
                if (store.Hash.TryGetValue(groupKey, out target) == false)
                {
                    // The chained assignment stores the new handler and also keeps it in target
                    // for the increment below.
                    store.Hash[groupKey] = target = new GroupByHandler(key, value);
                }

                target.IncrementCount();
            }
            finally
            {
                Monitor.Exit(this.syncRoot);
            }
        }

        /// <summary>
        /// Works like Check but counts in the group's Exceptions dictionary.
        /// </summary>
        private void CheckException(string group, string key, string value)
        {
            Monitor.Enter(this.syncRoot);
            try
            {
                GroupByObject store = this.GetObject(group);
                GroupByKey groupKey = new GroupByKey(key, value);

                GroupByHandler target;
                if (store.Exceptions.TryGetValue(groupKey, out target) == false)
                {
                    store.Exceptions[groupKey] = target = new GroupByHandler(key, value);
                }

                target.IncrementCount();
            }
            finally
            {
                Monitor.Exit(this.syncRoot);
            }
        }

        /// <summary>
        /// Works like Check but counts in the group's Restrictions dictionary, which GetReport
        /// lists last.
        /// </summary>
        private void CheckRestriction(string group, string key, string value)
        {
            Monitor.Enter(this.syncRoot);
            try
            {
                GroupByObject store = this.GetObject(group);
                GroupByKey groupKey = new GroupByKey(key, value);

                GroupByHandler target;
                if (store.Restrictions.TryGetValue(groupKey, out target) == false)
                {
                    store.Restrictions[groupKey] = target = new GroupByHandler(key, value);
                }

                target.IncrementCount();
            }
            finally
            {
                Monitor.Exit(this.syncRoot);
            }
        }

        /// <summary>
        /// Callers must already hold syncRoot. A missing group is created, so the result is never
        /// null.
        /// </summary>
        private GroupByObject GetObject(string group)
        {
            GroupByObject store;
            if (this.objects.TryGetValue(group, out store) == false)
            {
                this.objects[group] = store = new GroupByObject();
            }

            return store;
        }

        /// <summary>
        /// Returns null for a null or unknown group, and an empty string for a group that has no
        /// counters. Only Value and Count are printed, so two keys that share a value produce lines
        /// with the same label.
        /// </summary>
        public string GetReport(string group)
        {
            Monitor.Enter(this.syncRoot);
            try
            {
                GroupByObject store;
                if (group == null || this.objects.TryGetValue(group, out store) == false) return null;

                var builder = new StringBuilder();

                // The sections appear in the order Hash, Exceptions, Restrictions. Order inside a
                // section follows Dictionary enumeration, which is not specified.
                foreach (GroupByHandler handler in store.Hash.Values)
                {
                    builder.AppendLine(handler.Value + ": " + handler.Count);
                }

                foreach (GroupByHandler handler in store.Exceptions.Values)
                {
                    builder.AppendLine(handler.Value + ": " + handler.Count);
                }

                foreach (GroupByHandler handler in store.Restrictions.Values)
                {
                    builder.AppendLine(handler.Value + ": " + handler.Count);
                }

                return builder.ToString();
            }
            finally
            {
                Monitor.Exit(this.syncRoot);
            }
        }
    }
}
