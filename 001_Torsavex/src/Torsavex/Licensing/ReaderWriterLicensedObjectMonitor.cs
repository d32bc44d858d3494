/*
 * Collects license usage per license id behind a single lock. Read and ReadFailed register one
 * LicensedObject per id; the first call for an id wins and later ones are ignored. Update receives
 * notifications from observed fields, features and restrictions and, by the sender's type, counts
 * the name/value pair in the matching dictionary of that license's object. Notifications for
 * unregistered ids are dropped. Objects hands out a snapshot list of the registered objects, taken
 * under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class ReaderWriterLicensedObjectMonitor : LicensedObjectMonitor, IObjectListener
    {
        /// <summary>
        /// Guards _objects and every dictionary inside the stored LicensedObject instances.
        /// </summary>
        private object _syncContext;
        private Dictionary<string, LicensedObject> _objects;

        public ReaderWriterLicensedObjectMonitor()
        {
            _syncContext = new object();
            _objects = new Dictionary<string, LicensedObject>();
        }

        public IEnumerable<LicensedObject> Objects
        {
            // Copies the values into a new list so later registrations do not change what the
            // caller enumerates.
            get { lock (_syncContext) return new ReadOnlyCollection<LicensedObject>(new List<LicensedObject>(_objects.Values)); }
        }

        public void Read(string id, ILicense license)
        {
            // A null license is ignored rather than registered.
            if (license == null)
                return;

            lock (_syncContext)
            {
                // Keeps the first registration; a later Read or ReadFailed for the same id does
                // not replace it.
                if (_objects.ContainsKey(id))
                    return;

                LicensedObject licensedObject = new LicensedObject();
                licensedObject.License = license;
                _objects.Add(id, licensedObject);
            }
        }

        /// <summary>
        /// Registers the id with no license, so usage notifications for it are still counted.
        /// </summary>
        public void ReadFailed(string id, System.Exception exception)
        {
            if (exception == null)
                return;

            lock (_syncContext)
            {
                if (_objects.ContainsKey(id))
                    return;

                LicensedObject licensedObject = new LicensedObject();
                licensedObject.ReadException = exception;
                _objects.Add(id, licensedObject);
            }
        }

        public void Update(IObservableObject sender, params object[] args)
        {
            // Expects exactly three values: property name, property value and license id, in that
            // order; any other count is ignored. A non-string element makes the cast throw
            // InvalidCastException.
            if (args.Length != 3)
                return;

            string propertyName = (string) args[0];
            string propertyValue = (string) args[1];
            string licenseId = (string) args[2];

            // Senders of any other type are ignored; a sender matching more than one test is
            // handled by the first.
            if (sender is Field)
                ReadField(licenseId, propertyName, propertyValue);
            else if (sender is Feature)
                UpdateFeature(licenseId, propertyName, propertyValue);
            else if (sender is Restriction)
                UpdateRestriction(licenseId, propertyName, propertyValue);
        }

        private void ReadField(string licenseId, string propertyName, string propertyValue)
        {
            lock (_syncContext)
            {
                LicensedObject licensedObject = GetLicensedObject(licenseId);

                if (licensedObject == null)
                    return;

                // PropertyKey throws if the name or value is null, and that exception propagates
                // out of Update.
                PropertyKey key = new PropertyKey(propertyName, propertyValue);
                PropertyData data;

                // A key seen for the first time gets a new entry and repeats reuse it, so reading
                // the same pair three times leaves one entry with Uses 3.
                if (!licensedObject.ReadProperties.TryGetValue(key, out data))
                {
                    data = new PropertyData(key.Name, key.Value);
                    licensedObject.ReadProperties.Add(key, data);
                }

                data.Update();
            }
        }

        private void UpdateFeature(string licenseId, string propertyName, string propertyValue)
        {
            lock (_syncContext)
            {
                LicensedObject licensedObject = GetLicensedObject(licenseId);

                if (licensedObject == null)
                    return;
                
                PropertyKey key = new PropertyKey(propertyName, propertyValue);
                PropertyData data;

                if (!licensedObject.EnabledFeatures.TryGetValue(key, out data))
                {
                    data = new PropertyData(key.Name, key.Value);
                    licensedObject.EnabledFeatures.Add(key, data);
                }

                data.Update();
            }
        }

        private void UpdateRestriction(string licenseId, string propertyName, string propertyValue)
        {
            lock (_syncContext)
            {
                LicensedObject licensedObject = GetLicensedObject(licenseId);

                if (licensedObject == null)
                    return;

                PropertyKey key = new PropertyKey(propertyName, propertyValue);
                PropertyData data;

                if (!licensedObject.ViolatedRestrictions.TryGetValue(key, out data))
                {
                    data = new PropertyData(key.Name, key.Value);
                    licensedObject.ViolatedRestrictions.Add(key, data);
                }

                data.Update();
            }
        }

        /// <summary>
        /// Takes no lock itself, so callers must already hold _syncContext; a null or unknown id
        /// yields null.
        /// </summary>
        private LicensedObject GetLicensedObject(string id)
        {
            if (id == null)
                return null;

            if (!_objects.TryGetValue(id, out LicensedObject value))
                return null;

            return value;
        }

        /// <summary>
        /// Null or empty input returns an empty string; otherwise the UTF-8 bytes are fed to a
        /// HashDigest and its Hash is returned as Base64.
        /// </summary>
        public string ComputeHash(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            HashDigest digest = new HashDigest(0);
            digest.Update(Encoding.UTF8.GetBytes(value), 0, value.Length);
            return Convert.ToBase64String(digest.Hash);
        }
    }
}
