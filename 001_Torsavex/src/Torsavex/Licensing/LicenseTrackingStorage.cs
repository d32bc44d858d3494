using System;
using System.Collections.Generic;


namespace Torsavex.Licensing
{
    /// <summary>
    /// A feature or field from a license that has been accessed by an 
    /// application.
    /// </summary>
    sealed class LicenseTrackingStorage
        : ILicenseTrackingStorage
    {

        #region Properties


        /// <summary>
        /// Gets the features and fields for all licenses accessed so far.
        /// </summary>
        public IEnumerable<LicenseTrackingInfo> LicenseInfos
        {
            // The values view follows later changes to the dictionary and is read without taking
            // the lock, so enumerating it while a track is added can throw.
            get { return this.theLicenseInfos.Values; }
        }



        #endregion


        #region Methods


        /// <summary>
        /// Adds the specified license to the storage.
        /// </summary>
        /// <param name="license">The license being tracked.</param>
        /// <param name="tracker">The tracking record.</param>
        public void AddLicenseTrack(ILicense license, 
            LicenseTrackingInfo tracker)
        {
            // All changes to the dictionary happen under this one lock, so concurrent checks
            // cannot corrupt it.
            lock (this.theDictionaryLocker)
            {
                storeFeatureCheck(license, tracker);
            }
        }
        
        /// <summary>
        /// Adds the specified license to the storage.
        /// </summary>
        /// <param name="exception">The exception raised during the 
        /// validation.</param>
        /// <param name="license">The license being tracked.</param>
        /// <param name="tracker">The tracking record.</param>
        public void AddLicenseTrack(Exception exception, 
            ILicense license = null, 
            LicenseTrackingInfo tracker = null)
        {
            lock (this.theDictionaryLocker)
            {
                // With no license there is no key to store under, so only the exception is passed
                // in and nothing is recorded.
                if (license != null)
                    storeFeatureCheck(license, tracker);
            }
        }

        void storeFeatureCheck(ILicense license, 
            LicenseTrackingInfo tracker)
        {
            // Entries are keyed by the hardware id signature, so licenses with the same signature
            // share one tracking record.
            var sig = license.HardwareId.Signature;
            LicenseTrackingInfo info;
            if (this.theLicenseInfos.TryGetValue(sig, out info) == false)
            {
                info = new LicenseTrackingInfo();
                // The first license seen for a signature fills in the record; later licenses with
                // that signature do not change it.
                info.Initialize(license);
                this.theLicenseInfos.Add(sig, info);
            }
            if (tracker != null)
            {
                addTrackInfo(info, tracker);
            }
        }
        
        /// <summary>
        /// Copies only the feature records; field and restriction records in the tracker are not
        /// merged.
        /// </summary>
        void addTrackInfo(LicenseTrackingInfo info, 
            LicenseTrackingInfo tracker)
        {
            // Store the stats on the feature checks.
            foreach (var record in tracker.FeatureRecords)
                info.FeatureRecords[record.Key] = record.Value;
        }



        #endregion


        #region Fields


        readonly object theDictionaryLocker = new object();
        readonly Dictionary<string, LicenseTrackingInfo> 
            theLicenseInfos 
            = new Dictionary<string, LicenseTrackingInfo>();



        #endregion

    }
}
