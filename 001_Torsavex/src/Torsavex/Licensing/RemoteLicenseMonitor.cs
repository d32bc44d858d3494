using System;
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Keeps track of the remote licenses and the exceptions recorded for them.
    /// </summary>
    internal sealed class RemoteLicenseMonitor : gaohjelc, IObjectListener
    {
        /// <summary>
        /// The object used to synchronize access to the states.
        /// </summary>
        private object syncRoot;

        /// <summary>
        /// The remote license states by key.
        /// </summary>
        private Dictionary<string, RemoteLicenseState> states;

        /// <summary>
        /// Gets the remote license states.
        /// </summary>
        public IEnumerable<RemoteLicenseState> States
        {
            // The collection is produced by the gaohjexx.ioqrfqgq call. The getter never reads the
            // states dictionary directly.
            get
            {
                // The result is cast to IEnumerable<RemoteLicenseState>. If the call returns an
                // object of another type, the cast throws InvalidCastException, and a null result
                // passes through as null.
                return (IEnumerable<RemoteLicenseState>)gaohjexx.ioqrfqgq(4276495,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="RemoteLicenseMonitor"/> class.
        /// </summary>
        public RemoteLicenseMonitor()
        {
            // The lock object is created before the dictionary and is never reassigned in the
            // shown code. Code that locks on it therefore always sees the same instance for the
            // monitor's lifetime.
            this.syncRoot = new object();
            // The dictionary starts empty and uses default ordinal string comparison, so keys that
            // differ only in case map to separate states. A null key passed to Dictionary lookups
            // throws ArgumentNullException.
            this.states = new Dictionary<string, RemoteLicenseState>();
        }

        /// <summary>
        /// Sets the license associated with the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="license">The license.</param>
        public void SetLicense(string key, ILicense license)
        {
            // Arguments go into the object array in declaration order, key then license.
            // Reordering the parameters without matching the array changes what the call receives.
            gaohjexx.ioqrfqgq(4271724,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { key, license });
        }

        /// <summary>
        /// Sets the exception associated with the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="exception">The exception.</param>
        public void SetException(string key, Exception exception)
        {
            // This call passes null where SetLicense passes a resolved MethodBase. The two calls
            // are not interchangeable.
            gaohjexx.ioqrfqgq(4263213, null, this, new object[] { key, exception });
        }

        /// <summary>
        /// Called when an observed object changes.
        /// </summary>
        /// <param name="obj">The observed object.</param>
        /// <param name="fields">The fields being updated.</param>
        public void Update(IObservableObject obj, params object[] fields)
        {
            // The params array is passed as one element of the outer array rather than flattened.
            // Update(obj) with no extra fields still sends an empty object[], not null.
            gaohjexx.ioqrfqgq(4264123, null, this, new object[] { obj, fields });
        }

        /// <summary>
        /// Records a restriction entry.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="name">The name.</param>
        /// <param name="message">The message.</param>
        private void RecordRestriction(string key, string name, string message)
        {
            // The order key, name, message is shared by all three Record methods. Keep them
            // aligned so that restrictions, features and fields are recorded uniformly.
            gaohjexx.ioqrfqgq(4265475,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { key, name, message });
        }

        /// <summary>
        /// Records a feature entry.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="name">The name.</param>
        /// <param name="message">The message.</param>
        private void RecordFeature(string key, string name, string message)
        {
            gaohjexx.ioqrfqgq(4265451, null, this, new object[] { key, name, message });
        }

        /// <summary>
        /// Records a field entry.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="name">The name.</param>
        /// <param name="message">The message.</param>
        private void RecordField(string key, string name, string message)
        {
            gaohjexx.ioqrfqgq(4266930, null, this, new object[] { key, name, message });
        }

        /// <summary>
        /// Gets the state associated with the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The state.</returns>
        private RemoteLicenseState GetState(string key)
        {
            // The cast lets a null result through as null. Callers must not assume a state exists
            // for every key.
            return (RemoteLicenseState)gaohjexx.ioqrfqgq(4265988,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { key });
        }

        /// <summary>
        /// Gets a description for the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The description.</returns>
        public string Describe(string key)
        {
            // A null result surfaces as a null string, not an empty one.
            return (string)gaohjexx.ioqrfqgq(4267679, null, this, new object[] { key });
        }
    }
}
