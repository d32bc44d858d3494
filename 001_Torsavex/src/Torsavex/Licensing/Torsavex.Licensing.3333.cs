/*
 * Keeps one result record per license source ID, holding either the license or the error first
 * reported for that source, and lets observed fields, features and restrictions attach to those
 * records. SourceVisited creates records, while Update, arriving as a listener callback, routes by
 * the observed object's type to a helper that finds the record and creates or refreshes an
 * observable on it. All access to the record dictionary goes through syncRoot, and ResultRecords
 * hands out a snapshot. Updates for a source that has no record yet are dropped, so SourceVisited
 * must run first for that ID.
 */
namespace Torsavex.Licensing
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text;

    /// <summary>
    /// Holds state of <see cref="ILicense"/>s and captured errors on specified
    /// <see cref="ILicenseSource"/>.
    /// </summary>
    internal sealed class ResultRecordProvider : UniqueIDGeneratorBase, IObjectListener
    {
        /// <summary>
        /// Sync-root used while accessing <see cref="resultRecords"/>.
        /// </summary>
        private readonly object syncRoot = new object();

        /// <summary>
        /// Keyed by license source ID; this class adds each key once and never replaces or removes
        /// it.
        /// </summary>
        private readonly Dictionary<string, ResultRecord> resultRecords;

        /// <summary>
        /// Collection of <see cref="ResultRecord"/>s.
        /// </summary>
        public IEnumerable<ResultRecord> ResultRecords
        {
            get
            {
                lock (this.syncRoot)
                {
                    // Copies the values into a new list under the lock, so callers enumerate a
                    // snapshot that later SourceVisited calls don't change and can't race with.
                    return new ReadOnlyCollection<ResultRecord>(
                      new List<ResultRecord>(this.resultRecords.Values));
                }
            }
        }
        public ResultRecordProvider()
        {
            this.syncRoot = new object();
            this.resultRecords = new Dictionary<string, ResultRecord>();
        }

        /// <summary>
        /// Captures <see cref="ILicense"/> for specified <see cref="ILicenseSource"/>.
        /// </summary>
        /// <param name="licenseSourceID">Source of <see cref="License"/>.
        /// </param>
        /// <param name="license"><see cref="ILicense"/> for captured source.
        /// </param>
        public void SourceVisited(string licenseSourceID, ILicense license)
        {
            // A null license records nothing and leaves the ID free for a later call.
            if (license == null) return;

            lock (this.syncRoot)
            {
                // First report wins: once an ID has a record, from a license or an error, later
                // calls for it are ignored. A null licenseSourceID makes the dictionary throw
                // ArgumentNullException.
                if (this.resultRecords.ContainsKey(licenseSourceID)) return;
                ResultRecord resultRecord = new ResultRecord();
                this.resultRecords.Add(licenseSourceID, resultRecord);
                resultRecord.License = license;
            }
        }

        /// <summary>
        /// Captures <see cref="Exception"/> thrown on specified
        /// <see cref="ILicenseSource"/>.
        /// </summary>
        /// <param name="licenseSourceID">Source, which threw <paramref name="error"/>.
        /// </param>
        /// <param name="error"><see cref="Exception"/> thrown on 
        /// <paramref name="licenseSourceID"/>.</param>
        public void SourceVisited(string licenseSourceID, Exception error)
        {
            if (error == null) return;

            lock (this.syncRoot)
            {
                // Same first-report rule as the license overload, so this class sets only one of
                // License or Error on a record.
                if (this.resultRecords.ContainsKey(licenseSourceID)) return;
                ResultRecord resultRecord = new ResultRecord();
                this.resultRecords.Add(licenseSourceID, resultRecord);
                resultRecord.Error = error;
            }
        }

        /// <summary>
        /// Updates <see cref="Field"/>s on <see cref="ResultRecord"/>s.
        /// See <see cref="IObjectListener.Update"/>.
        /// </summary>
        public void Update(IObservableObject o, params object[] args)
        {
            // Any other argument count is ignored silently. The casts below throw
            // InvalidCastException if an argument isn't a string, though a null argument passes.
            if (args.Length != 3) return;
            string licenseID = (string)args[0];
            string ID = (string)args[1];
            string owner = (string)args[2];

            // The arguments are reordered: the third (owner) becomes the record key, the first
            // (licenseID) the owner ID and the second the item ID. An observed object of any other
            // type is ignored.
            if (o is Field)
            {
                this.Field(owner, licenseID, ID);
            }
            else if (o is Feature)
            {
                this.Feature(owner, licenseID, ID);
            }
            else if (o is Restriction)
            {
                this.Restriction(owner, licenseID, ID);
            }
            return;
        }

        /// <summary>
        /// Finds the record for recordID and returns if there is none. Otherwise it gets the
        /// observable stored under a FieldReference for ownerID and fieldID, or creates one from
        /// the reference's OwnerID and ID, and calls Update on it, all under syncRoot. Feature and
        /// Restriction below follow the same steps with their own reference types and dictionaries.
        /// </summary>
        private void Field(string recordID, string ownerID, string fieldID)
        {
            lock (this.syncRoot)
            {
                ResultRecord record = this.GetRecord(recordID);
                if (record == null) return;

                FieldReference reference = new FieldReference(ownerID, fieldID);
                ObservableObject o;
                if (record.FieldReferences.TryGetValue(reference, out o) == false)
                {
                    o = new ObservableObject(reference.OwnerID, reference.ID);
                    record.FieldReferences.Add(reference, o);
                }
                o.Update();
            }
        }

        private void Feature(string recordID, string ownerID, string featureID)
        {
            lock (this.syncRoot)
            {
                ResultRecord record = this.GetRecord(recordID);
                if (record == null) return;

                FeatureReference reference = new FeatureReference(ownerID, featureID);
                ObservableObject o;
                if (record.FeatureReferences.TryGetValue(reference, out o) == false)
                {
                    o = new ObservableObject(reference.OwnerID, reference.ID);
                    record.FeatureReferences.Add(reference, o);
                }
                o.Update();
            }
        }

        private void Restriction(string recordID, string ownerID, string restrictionID)
        {
            lock (this.syncRoot)
            {
                ResultRecord record = this.GetRecord(recordID);
                if (record == null) return;

                RestrictionReference reference = new RestrictionReference(ownerID, restrictionID);
                ObservableObject o;
                if (record.RestrictionReferences.TryGetValue(reference, out o) == false)
                {
                    o = new ObservableObject(reference.OwnerID, reference.ID);
                    record.RestrictionReferences.Add(reference, o);
                }
                o.Update();
            }
        }

        /// <summary>
        /// Callers already hold syncRoot. A null ID returns null here instead of letting
        /// TryGetValue throw.
        /// </summary>
        private ResultRecord GetRecord(string sourceID)
        {
            if (sourceID == null)
            {
                return null;
            }
            ResultRecord record;
            if (this.resultRecords.TryGetValue(sourceID, out record))
            {
                return record;
            }
            return null;
        }

        /// <summary>
        /// Creates MD5 hash from specified 
        /// <see cref="ILicenseSource.LicenseSourceID"/>.
        /// </summary>
        /// <param name="licenseSourceID">Unique ID of <see cref="ILicenseSource"/>.
        /// </param>
        /// <returns>Generated ID.</returns>
        public string GenerateResultRecordID(string licenseSourceID)
        {
            // Null or empty input yields an empty string rather than a hash.
            if (string.IsNullOrEmpty(licenseSourceID)) return string.Empty;

            // Hashes the UTF-8 bytes of the ID and Base64-encodes md5.Value. No lock is taken
            // because no dictionary state is read.
            MD5 md5 = new MD5(0);
            byte[] bytes = Encoding.UTF8.GetBytes(licenseSourceID);
            md5.Update(bytes, 0, bytes.Length);
            return Convert.ToBase64String(md5.Value);
        }
    }
}
